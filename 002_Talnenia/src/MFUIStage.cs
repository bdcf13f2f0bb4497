/*
 * Hosts the game UI on a 960x640 design stage that is scaled uniformly to the real screen. The
 * constructor first computes a letterbox scale and a centering offset from the Screen size. It
 * then builds a root node that carries that offset and scale, with eight full-stage layers under
 * it, so children of any layer are laid out in design units. Callers place and remove UI by
 * UILayer value through GetLayer, LayerAddChild and LayerRemoveChild. Each frame updates the alert
 * manager and an optional HUD filter form, which also receives the stage's touch callbacks while
 * the stage is enabled.
 */
using System;
using CommonUI.Events;
using CommonUI.Gemo;
using CommonUI.Node;
using UnityEngine;
using CommonUI_Unity3D.Impl;
using CommonUI.UI;

// ********************************************
//  游戏UI搭载平台
//  游戏UI能够寄存于该平台之中，UI必须依赖此平台才能正常工做
// ********************************************
public class MFUIStage : DisplayStage
{
    // SCALEMODE
    //  showAll ：全屏模式
    public string SCALEMODE_SHOWALL = "showAll";
    /// <summary>
    /// ScreenFit compares its mode against these strings. showAll fits the whole design area inside
    /// the screen, max fills the screen using the larger axis ratio, and any other value, such as
    /// none, keeps a scale of 1.
    /// </summary>
    public string SCALEMODE_MAX = "max";
    public string SCALEMODE_NONE = "none";

    /// <summary>
    /// Design resolution. Layer bounds and the scale computation both read these values during
    /// construction, after field initializers have already set them.
    /// </summary>
    public int SCREEN_WIDTH = 960;
    public int SCREEN_HEIGHT = 640;

    /// <summary>
    /// Letterbox offset in design units, that is, screen pixels divided by mScale. It is exposed
    /// through StageOffsetX and StageOffsetY.
    /// </summary>
    private float mStageOffsetX;
    private float mStageOffsetY;
    private float mScale = 1f;
    /// <summary>
    /// The same offset in screen pixels, applied as the root node's position.
    /// </summary>
    private float mUIRootOffsetX;
    private float mUIRootOffsetY;
    /// <summary>
    /// Fill scale, plus an extra allowance on screens smaller than the design size; see
    /// GetMaxScale.
    /// </summary>
    private float mMaxScale = 1f;

    private HUDLayer mHUDLayer; //不可触摸笼罩层
    private DisplayNode mUILayer; //界面层
    private DisplayNode mFUNLayer;  //平台功能弹框
    private DisplayNode mRoot;//根节点
    private DisplayNode mTipLayer;//tip提示层
    private DisplayNode mAlertLayer;//报警层
    private GlobalClickListener mListenerLayer;//全局触屏监听层
    private DisplayNode mGongGaoLayer;//公告层
    private DisplayNode mLoadingLayer;//场景切换和loading场景界面层

    /// <summary>
    /// 开启HUD
    /// UI容器只会有一个HUD节点/只会刷新可视组件上的HUD
    /// </summary>
    private RegionUIForm mHUDFilter;
    /// <summary>
    /// MFUISystem reads this flag every frame and turns its back camera on or off when the value
    /// changes.
    /// </summary>
    public bool EnableCamera = false;//设置是否开启背影摄像机
    /// <summary>
    /// Holds the last answer returned by the tutorial system in OutputResponseNode.
    /// </summary>
    public bool mUETutoialSystem = false;

    /// <summary>
    /// 游戏UI舞台
    /// </summary>
    public MFUIStage()
    {
        //计算拉伸尺寸
        CalStageSize();

        // Must follow CalStageSize, because LayerInit copies mScale and the pixel offset onto the
        // root node.
        LayerInit();
    }

    /// <summary>
    /// 初始化UI最必须的
    /// </summary>
    private void LayerInit()
    {

        // The loading layer is built first because every other layer copies its 960x640 bounds.
        // Each layer sits at the origin in design units, and the root's scale maps it onto the
        // screen.
        if (mLoadingLayer == null)
        {
            mLoadingLayer = new DisplayNode(string.Empty);
            mLoadingLayer.Bounds = new Rectangle2D(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT);
            mLoadingLayer.TouchPassHere = true;
        }
        if (mGongGaoLayer == null)
        {
            mGongGaoLayer = new DisplayNode(string.Empty);
            mGongGaoLayer.Bounds = new Rectangle2D(mLoadingLayer.Bounds);
            mGongGaoLayer.TouchPassHere = true;
        }
        if (mListenerLayer == null)
        {
            // Unlike the other layers, the listener layer is not given TouchPassHere.
            mListenerLayer = new GlobalClickListener();
            mListenerLayer.Bounds = new Rectangle2D(mLoadingLayer.Bounds);
        }
        if (mAlertLayer == null)
        {
            mAlertLayer = new DisplayNode(string.Empty);
            mAlertLayer.Bounds = new Rectangle2D(mLoadingLayer.Bounds);
            mAlertLayer.TouchPassHere = true;
        }
        if (mTipLayer == null)
        {
            mTipLayer = new DisplayNode(string.Empty);
            mTipLayer.Bounds = new Rectangle2D(mLoadingLayer.Bounds);
            mTipLayer.TouchPassHere = true;
        }
        if (mHUDLayer == null)
        {
            mHUDLayer = new HUDLayer();
            mHUDLayer.Bounds = new Rectangle2D(mLoadingLayer.Bounds);//不阻止任何触摸事件
            mHUDLayer.TouchPassHere = true;
        }
        if (mFUNLayer == null)
        {
            mFUNLayer = new DisplayNode(string.Empty);
            mFUNLayer.Bounds = new Rectangle2D(mLoadingLayer.Bounds);
            mFUNLayer.TouchPassHere = true;
        }
        if (mUILayer == null)
        {
            mUILayer = new DisplayNode(string.Empty);
            mUILayer.Bounds = new Rectangle2D(mLoadingLayer.Bounds);
            mUILayer.TouchPassHere = true;
        }
        // Root节点
        if (mRoot == null)
        {
            // Children are added in a fixed order, from HUD first to Loading last, and this
            // becomes the root's child order.
            mRoot = new DisplayNode(string.Empty);

            mRoot.AddChild(mHUDLayer);
            mRoot.AddChild(mFUNLayer);
            mRoot.AddChild(mUILayer);
            mRoot.AddChild(mTipLayer);
            mRoot.AddChild(mAlertLayer);
            mRoot.AddChild(mListenerLayer);
            mRoot.AddChild(mGongGaoLayer);
            mRoot.AddChild(mLoadingLayer);

            // Only the root is attached to the stage, so its position and scale apply to every
            // layer at once.
            this.AddChild(mRoot);

            mRoot.X = mUIRootOffsetX;
            mRoot.Y = mUIRootOffsetY;
            mRoot.ScaleX = mScale;
            mRoot.ScaleY = mScale;
        }
    }

    public float StageOffsetX
    {
        get
        {
            return mStageOffsetX;
        }
    }

    public float StageOffsetY
    {
        get
        {
            return mStageOffsetY;
        }
    }

    public float StageScale
    {
        get { return mScale; }
    }

    public float GetMaxStageScale()
    {
        return mMaxScale;
    }

    /// <summary>
    /// 计算舞台参数
    /// </summary>
    private void CalStageSize()
    {
        // 窗口大小
        Rectangle2D target = new Rectangle2D(0, 0, Screen.width, Screen.height);
        // Example: on a 1280x720 screen, showAll gives scaleX 1.333 and scaleY 1.125 and picks
        // 1.125. The fitted area is then 1080x720, centered at (100, 0).
        Rectangle2D src = new Rectangle2D(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT);

        // 全屏
        Rectangle2D rect = ScreenFit(src, target, SCALEMODE_SHOWALL, out mScale);
        // Publishes the same uniform scale on both axes to the Unity driver instance.
        CommonUI_Unity3D.Impl.UnityDriver.UnityInstance.ScaleData = new Point2D(mScale, mScale);
        mStageOffsetX = rect.x;
        mStageOffsetY = rect.y;
        //UI根节点的偏移
        mUIRootOffsetX = mStageOffsetX;
        mUIRootOffsetY = mStageOffsetY;


        // Converts the pixel offset to design units. In the example above, 100 / 1.125 gives about
        // 88.9, while the root keeps the 100 pixel offset. GetMaxScale, called next, reads mScale,
        // so mScale must already be final.
        mStageOffsetX = (mStageOffsetX / mScale);
        mStageOffsetY = (mStageOffsetY / mScale);
        //获得最大缩放比
        this.GetMaxScale();
        Debuger.Log("------------------------ScreenFit Information------------------------------");
        Debuger.Log("StageScaleMode : " + SCALEMODE_SHOWALL);
        Debuger.Log("StageOffsetX : " + mStageOffsetX);
        Debuger.Log("StageOffsetY : " + mStageOffsetY);
        Debuger.Log("StageScale   : " + mScale);
        Debuger.Log("---------------------------------------------------------------------------");
    }

    /// <summary>
    /// 计算背景摄像机
    /// </summary>
    /// <param name="backcamera"></param>
    public void CalStageBackSize(Camera backcamera)
    {
        #region 23_28备份
        // mScale cancels out, so this is just the screen's width-to-height ratio. Ratios within
        // 0.1 of 3:2, 5:3 or 16:9 get an orthographic size of 1, and 4:3 gets 1.12. The tolerance
        // windows overlap, so the first matching branch wins.
        float ratio = Screen.width * mScale / (Screen.height * mScale);

        Debuger.Log("------------------------CalStageBackSize Information------------------------------");
        Debuger.Log("ratio : " + ratio);
        if (Mathf.Abs(ratio - 1.5f) < 0.1f)
        {
            backcamera.orthographicSize = 1;
        }
        else if (Mathf.Abs(ratio - 4f / 3f) < 0.1f)
        {
            backcamera.orthographicSize = 1.12f;
        }
        else if (Mathf.Abs(ratio - 5f / 3f) < 0.1f)
        {
            backcamera.orthographicSize = 1;
        }
        else if (Mathf.Abs(ratio - 16f / 9f) < 0.1f)
        {
            backcamera.orthographicSize = 1;
        }
        else
        {
            // Any other ratio is sized from the smaller excess over the 960x640 design size. For
            // example, 2436x1125 gives w=1476 and h=485, so h is used and the size is (242.5 +
            // 480) / 480, about 1.505.
            float w = Screen.width - 960f;
            float h = Screen.height - 640f;

            if (w > h)
            {
                backcamera.orthographicSize = ((h / 2f) + 480f) / 480f;
            }
            else
            {
                backcamera.orthographicSize = ((w / 2f) + 320f) / 320f;
            }
        }
        Debuger.Log("orthographicSize : " + backcamera.orthographicSize);
        Debuger.Log("---------------------------------------------------------------------------");
        #endregion
    }

    /// <summary>
    /// Takes the fill scale in max mode and, when the fit scale is below 1, adds the shortfall plus
    /// 0.2. Example: on 800x480 the fit scale is 0.75 and the fill scale is 0.833, so the result is
    /// 0.833 + 0.25 + 0.2 = 1.283.
    /// </summary>
    private void GetMaxScale()
    {
        Rectangle2D target = new Rectangle2D(0, 0, Screen.width, Screen.height);
        Rectangle2D src = new Rectangle2D(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT);
        Rectangle2D rect = ScreenFit(src, target, SCALEMODE_MAX, out mMaxScale);
        if (mScale < 1)
        {
            float offsetscale = 1 - mScale;
            offsetscale += 0.2f;

            this.mMaxScale += offsetscale;
        }
    }

    /// <summary>
    /// 按缩放模式将区域居中适配到目标区域
    /// </summary>
    private Rectangle2D ScreenFit(Rectangle2D rect, Rectangle2D into, string scallMode, out float scaleValue)
    {
        // Each axis factor is target size over source size. The scaled rectangle is centered in
        // the target: with showAll, the axis that decided the scale fills exactly and the other
        // gets half the leftover space, while with max the overflowing axis gets a negative
        // offset.
        float width = rect.width;
        float height = rect.height;
        float scaleX = into.width / rect.width;
        float scaleY = into.height / rect.height;
        float scale = 1f;
        if (scallMode == SCALEMODE_SHOWALL)
        {
            scale = scaleX < scaleY ? scaleX : scaleY;
        }
        else if (scallMode == SCALEMODE_MAX)
        {
            scale = scaleX < scaleY ? scaleY : scaleX;
        }
        width *= scale;
        height *= scale;
        Rectangle2D result = new Rectangle2D(into.x + (into.width - width) * 0.5f, into.y + (into.height - height) * 0.5f, width, height);
        scaleValue = scale;
        return result;
    }

    /// <summary>
    /// 清除所有层次上的界面
    /// </summary>
    public void CleanAllUILayer()
    {
        // Empties the HUD, FUN, UI, Tip, Alert, listener and loading layers, passing true to each
        // RemoveAllChildren call. The GongGao layer is left as it is, and the layer nodes
        // themselves stay attached to the root.
        if (mHUDLayer != null)
        {
            mHUDLayer.RemoveAllChildren(true);
        }
        if (mFUNLayer != null)
        {
            mFUNLayer.RemoveAllChildren(true);
        }
        if (mUILayer != null)
        {
            mUILayer.RemoveAllChildren(true);
        }
        if (mTipLayer != null)
        {
            mTipLayer.RemoveAllChildren(true);
        }
        if (mAlertLayer != null)
        {
            mAlertLayer.RemoveAllChildren(true);
        }
        if (mListenerLayer != null)
        {
            mListenerLayer.RemoveAllChildren(true);
        }
        if (mLoadingLayer != null)
        {
            mLoadingLayer.RemoveAllChildren(true);
        }
    }

    public DisplayNode GetUILoadingLayer()
    {
        return GetLayer(UILayer.Loading);
    }

    public DisplayNode GetUIAlertLayer()
    {
        return GetLayer(UILayer.Alert);
    }

    public HUDLayer GetHUDLayer()
    {
        return GetLayer(UILayer.HUD) as HUDLayer;
    }

    /// <summary>
    /// 获取指定层
    /// </summary>
    /// <param name="layer"></param>
    /// <returns></returns>
    public DisplayNode GetLayer(UILayer layer)
    {
        // Maps a UILayer value to its node. No case returns mListenerLayer, and any unmatched
        // value yields null.
        if (layer == UILayer.HUD)
        {
            return mHUDLayer;
        }
        else if (layer == UILayer.FUN)
        {
            return mFUNLayer;
        }
        else if (layer == UILayer.UI)
        {
            return mUILayer;
        }
        else if (layer == UILayer.Tip)
        {
            return mTipLayer;
        }
        else if (layer == UILayer.Alert)
        {
            return mAlertLayer;
        }
        else if (layer == UILayer.GongGao)
        {
            return mGongGaoLayer;
        }
        else if (layer == UILayer.Loading)
        {
            return mLoadingLayer;
        }

        return null;
    }

    /// <summary>
    /// 将UI添加到指定层上
    /// </summary>
    /// <param name="child"></param>
    /// <param name="layer"></param>
    public void LayerAddChild(DisplayNode child, UILayer layer)
    {
        // When the layer resolves to null, nothing happens and the child is simply not attached.
        DisplayNode ndlayer = GetLayer(layer);
        if (ndlayer != null)
        {
            ndlayer.AddChild(child);
        }
    }

    /// <summary>
    /// 把节点所有父节点中 与child值相等的节点清除
    /// </summary>
    /// <param name="child"></param>
    public void LayerRemoveChild(DisplayNode child, bool dispose)
    {
        // Tries every UILayer value instead of tracking where the child was added. Layers that
        // resolve to null are skipped, and each found layer is asked to remove the child with the
        // same dispose flag.
        foreach (UILayer layer in Enum.GetValues(typeof(UILayer)))
        {
            DisplayNode ndlayer = GetLayer(layer);

            if (ndlayer != null)
            {
                ndlayer.RemoveChild(child, dispose);
            }
        }
    }

    /// <summary>
    /// Each frame runs the alert manager first, then the HUD filter form if one is set, then the
    /// base stage update.
    /// </summary>
    protected override void Update(float delatTime)
    {
        //更新报警栏
        MFUIAlertManager.Instance.Update(delatTime);

        //HUD Update
        if (mHUDFilter != null)
        {
            mHUDFilter.RUpdate(delatTime);
        }
        base.Update(delatTime);

    }

    public override bool SendTouchEvent(TouchEvent touchData)
    {
        return base.SendTouchEvent(touchData);
    }

    protected override bool OutputResponseNode(DisplayNode node, DisplayStage.TouchType type, MFTouch data)
    {

        // The tutorial system decides the response for every touched node. Its answer is cached in
        // mUETutoialSystem and also returned to the base stage.
        this.mUETutoialSystem = UETutoialSystem.GetInstance().OnHandleTouchEvent(node, type, data);

        return this.mUETutoialSystem;
    }

    /// <summary>
    /// 将UI自身销毁
    /// </summary>
    public override void Dispose()
    {
        // Layers are emptied before their references are dropped, and the UnityDriver is disposed
        // before the base stage.
        CleanAllUILayer();

        mHUDLayer = null;
        mFUNLayer = null;
        mUILayer = null;
        mTipLayer = null;
        mAlertLayer = null;
        mListenerLayer = null;
        mGongGaoLayer = null;
        mLoadingLayer = null;
        mHUDFilter = null;

        UnityDriver.Dispose();

        base.Dispose();
    }

    /// <summary>
    /// Replaces any previous filter. Passing null stops both HUD updates and touch forwarding to
    /// it.
    /// </summary>
    public void SetHUDFilter(RegionUIForm nd)
    {
        this.mHUDFilter = nd;
    }

    #region 老uistage没有的
    /// <summary>
    /// All six touch overrides follow one pattern. They are ignored while Enable is false;
    /// otherwise they forward only to the HUD filter form and never call the base implementation.
    /// </summary>
    public override void TouchOut(MFTouch touch)
    {
        if (!Enable)
        {
            return;
        }
        if (mHUDFilter != null)
        {
            mHUDFilter.TouchOut(touch);
        }
    }
    public override void TouchClick(MFTouch touch)
    {
        if (!Enable)
        {
            return;
        }
        if (mHUDFilter != null)
        {
            mHUDFilter.TouchClick(touch);
        }

    }

    public override void TouchMove(MFTouch touch)
    {
        if (!Enable)
        {
            return;
        }
        if (mHUDFilter != null)
        {
            mHUDFilter.TouchMove(touch);
        }
    }

    public override void TouchEnd(MFTouch touch)
    {
        if (!Enable)
        {
            return;
        }
        if (mHUDFilter != null)
        {
            mHUDFilter.TouchEnd(touch);
        }
    }

    public override void TouchBegin(MFTouch touch)
    {
        if (!Enable)
        {
            return;
        }
        if (mHUDFilter != null)
        {
            mHUDFilter.TouchBegin(touch);
        }
    }

    public override void LongTouch(MFTouch touch)
    {
        if (!Enable)
        {
            return;
        }
        if (mHUDFilter != null)
        {
            mHUDFilter.LongTouch(touch);
        }
    }
    #endregion
}
