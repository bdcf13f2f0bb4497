using UnityEngine;

/// <summary>
/// Loading screen: shows one random background and a progress bar, and raises its camera above the
/// UI root while it is visible.
/// </summary>
public class UIGameLoading : BaseUI
{
    /// <summary>
    /// UI摄像机
    /// </summary>
    private Camera mCamera;

    /// <summary>
    /// 背景图片
    /// </summary>
    public UILoadingBg mLoadingBg;

    /// <summary>
    ///  背景图片名称
    /// </summary>
    public string mLoadingBgName;

    /// <summary>
    /// 进度条容器
    /// </summary>
    public UILoadingProgress mLoadingProgress;

    /// <summary>
    /// 提示信息的显示
    /// </summary>
    public UILabel m_tip;

    /// <summary>
    /// 显示利用百分比
    /// </summary>
    public UILabel m_pro;

    /// <summary>
    /// 原始和目标坐标点
    /// </summary>
    public Vector2 mBeginEndPos;

    /// <summary>
    /// 界面的深度
    /// </summary>
    private float m_MFUICameraDepth = 4f;

    /// <summary>
    /// UIRoot的深度
    /// </summary>
    private float m_UIRootCameraDepth = 1f;

    /// <summary>
    /// 进度条利用百分比
    /// </summary>
    private float m_Rate;

    /// <summary>
    /// 坐标当前值
    /// </summary>
    private Vector3 current = Vector3.zero;

    /// <summary>
    /// 坐标目标值
    /// </summary>
    private Vector3 target = Vector3.zero;

    public override uint GetID() { return UIConstant.UIRootGameLoading; }

    /// <summary>
    /// 界面打开事件
    /// </summary>
    protected override void ViewDidAppear()
    {
        // Raise the camera before the background and progress bar are set up, so the first frame
        // already draws on top.
        SetCameraDepth();

        // 坐标
        current = Vector3.zero;
        target = Vector3.zero;

        // 显示背景图片
        mLoadingBgName = mLoadingBg.RandomShowBg();

        // 初始化进度条
        mLoadingProgress.InitProgress();

    }

    /// <summary>
    /// UI隐藏时调用
    /// </summary>
    protected override void ViewWillDisappear()
    {
        // 释放变量
        mLoadingBg = null;
        // Once these are null, SetProgressPercentage will throw on a hidden screen, so callers
        // must stop feeding progress after HideLoading.
        mLoadingProgress = null;
        m_tip = null;
        m_pro = null;

        // Put the shared camera back to the UI root depth, otherwise other panels stay drawn under
        // its raised depth.
        ClearCameraDepth();
    }

    /// <summary>
    /// 释放相关资源
    /// </summary>
    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
        m_tip = null;
        m_pro = null;
        mLoadingProgress = null;
        mLoadingBg = null;
        
    }

    /// <summary>
    /// 进度设置
    /// </summary>
    /// <param name="rate"></param>
    /// <param name="immi"></param>
    /// <returns></returns>
    public bool SetProgressPercentage(float rate, bool immi)
    {
        // Rounds the percentage to two decimals, for example rate 0.12345 gives 12.35 and the
        // label shows "12.35%".
        mLoadingProgress.SetProgressPercentage(rate, float.Parse((rate * 100f).ToString("#0.00")).ToString() + "%", immi);
        // 此处特殊要求显示百分比效果
        if (m_pro != null)
        {
            // The percentage label on this screen is always cleared, and the number only shows
            // through the progress bar's own label.
            m_pro.text = string.Empty;
        }

        // When immediate, done means rate reached 1. Otherwise it waits until the animated bar has
        // actually moved all the way to 1.
        if (immi)
        {
            current.x = rate;
            if (rate >= 1f)
            {
                return true;
            }
        }
        else if (mLoadingProgress.current.x == 1f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置提示文本信息
    /// </summary>
    /// <param name="text"></param>
    public void SetProgressTip(string text)
    {
        // Skip the assignment when the text is unchanged, so the label is not rebuilt for the same
        // tip.
        if (m_tip != null && m_tip.text == text)
        {
            return;
        }

        if (m_tip != null)
        {
            m_tip.text = text;
        }
    }

    /// <summary>
    /// 设置摄像机深度
    /// </summary>
    private void SetCameraDepth()
    {
        // Expects the camera on the grandparent of this panel. A shallower hierarchy throws here
        // before the null check is reached.
        GameObject go = this.gameObject.transform.parent.parent.gameObject;
        if (go != null)
        {
            mCamera = go.GetComponent<Camera>();
            if (mCamera != null)
            {
                // With the default 4 this sets depth 3, and ClearCameraDepth later puts it back to
                // 1.
                mCamera.depth = m_MFUICameraDepth - 1;
            }
        }
    }

    /// <summary>
    /// 清理摄像机深度
    /// </summary>
    private void ClearCameraDepth()
    {
        if (mCamera != null)
        {
            mCamera.depth = m_UIRootCameraDepth;
        }
    }
}
