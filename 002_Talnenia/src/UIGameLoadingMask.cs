/*
 * Plays a wipe transition across the loading screen, then destroys its own object. ViewDidAppear
 * records the panel's clip range, places the light object at half the logo's width, resets the
 * mask offset and subscribes to OnActive. When activation fires, the logo takes the texture named
 * BgName and the animation starts. Each frame slides the clip region left by the clip width per
 * mDuringTime seconds, advances the mask offset and moves the light object with it. Once the clip
 * x passes minus the clip width, the object is destroyed. For example, with a starting x of 0 the
 * wipe takes about mDuringTime seconds.
 */
using UnityEngine;

public class UIGameLoadingMask : BaseUI
{
    /// <summary>
    /// 是否启用
    /// </summary>
    private bool bEnable;

    /// <summary>
    /// 列表图片
    /// </summary>
    public UITexture[] srcList;

    /// <summary>
    /// 背景图片名称
    /// </summary>
    public string BgName;

    /// <summary>
    /// 总面板
    /// </summary>
    public UIPanel mPanel;

    /// <summary>
    /// 背景图片对象
    /// </summary>
    public UITexture mLogo;

    /// <summary>
    /// 游戏物体
    /// </summary>
    public GameObject mGuangZhu;

    /// <summary>
    /// 背景遮罩偏移量
    /// </summary>
    public Vector2 mLogoMaskOffset;

    /// <summary>
    /// 结束坐标
    /// </summary>
    private float endPos;

    /// <summary>
    /// 容器偏移量
    /// </summary>
    private Vector4 tmpRange;

    /// <summary>
    /// 光环的结尾坐标
    /// </summary>
    private Vector3 tmpGuangzhu;

    /// <summary>
    /// Wipe duration in seconds, used as a divisor. UIMgr sets it before firing the activation
    /// event.
    /// </summary>
    public float mDuringTime = 1f;

    public override uint GetID() { return UIConstant.UIRootGameLoadingMask; }

    protected override void MFAwake()
    {
        // 克隆主材质
        mLogo.material = new Material(mLogo.material);
        base.MFAwake();
        
    }

    /// <summary>
    /// 当前ui活动时调用
    /// </summary>
    protected override void ViewDidAppear()
    {
        // The wipe ends once the clip x has moved one full clip width to the left.
        endPos = -mPanel.clipRange.z;

        tmpRange = mPanel.clipRange;

        mGuangZhu.transform.localPosition = new Vector3(mLogo.transform.localScale.x / 2, 0f, 0f);
        tmpGuangzhu = mGuangZhu.transform.localPosition;

        mLogoMaskOffset = Vector2.zero;
        mLogo.material.SetTextureOffset("_Mask", mLogoMaskOffset);

        // Removed again in ViewWillDisappear.
        OnActive += UIGameLoadingMask_OnActive;
    }

    /// <summary>
    /// 激活时调用
    /// </summary>
    /// <param name="sender"></param>
    private void UIGameLoadingMask_OnActive(BaseUI sender)
    {
        // The animation is enabled even if no texture name matches; the first match wins.
        bEnable = true;
        // 根据名称查找
        for (int i = 0; i < srcList.Length; i++)  
        {
            if (srcList[i].name == BgName)
            {
                mLogo.material.mainTexture = srcList[i].mainTexture;
                return;
            }
        }
    }

    /// <summary>
    /// 当UI隐藏时调用
    /// </summary>
    protected override void ViewWillDisappear()
    {
        OnActive -= this.UIGameLoadingMask_OnActive;
    }
    
    /// <summary>
    /// 释放资源
    /// </summary>
    protected override void MFOnDestroy()
    {
        bEnable = false;
        mPanel = null;
        mLogo = null;
        mGuangZhu = null;
        if (srcList != null)
        {
            for (int i = 0; i < srcList.Length; i++)
            {
                srcList[i] = null;
            }
        }
        srcList = null;

        base.MFOnDestroy();
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        if (!bEnable)
        {
            return;
        }

        // Destroying the object ends the transition, so Update does no more work for it.
        if (tmpRange.x < endPos)
        {
            Destroy(gameObject);
            return;
        }
        {
            // Moves deltaTime / mDuringTime of a clip width per frame; with width 800 and
            // mDuringTime 2 that is 400 units per second.
            tmpRange.x -= Time.deltaTime / mDuringTime * mPanel.clipRange.z;
            mPanel.clipRange = tmpRange;
            // The mask offset grows by one unit over the whole duration, in step with the clip
            // movement.
            mLogoMaskOffset.x += Time.deltaTime / mDuringTime;
            mLogoMaskOffset.y += Time.deltaTime / mDuringTime;
            mLogo.material.SetTextureOffset("_Mask", mLogoMaskOffset);
            tmpGuangzhu.x -= Time.deltaTime / mDuringTime * mPanel.clipRange.z;
            mGuangZhu.transform.localPosition = tmpGuangzhu; 
        }    
    }
}
