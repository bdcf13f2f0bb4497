/*
 * Full-screen HUD root that extends past the screen by the stage offset on every side. It holds
 * three layers cloned from a template canvas: the show layer, the tip layer, and the top layer,
 * which also carries the auto-routing tip. The constructor creates the layers in that order.
 * Dispose removes them in reverse: top, then tip, then show.
 */
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Events;
using CommonUI.Gemo;
using CommonUI.Node;
using UnityEngine;

public class RegionHUDController : DisplayNode
{

    /// <summary>
    /// 模板
    /// </summary>
    private UECanvas mTemplate = null;
    /// <summary>
    /// Created with the top layer and hidden until ShowNavigateTip shows it.
    /// </summary>
    private AutomaticRoutingTips mAutomaticRoutingTips = null;

    // 层
    /// <summary>
    /// 可显示层
    /// </summary>
    public UECanvas mCanShowLayer= null;
    /// <summary>
    /// 提示层
    /// </summary>
    public UECanvas mTipLayer = null;
    /// <summary>
    /// 顶层，显示开启功能的信息
    /// </summary>
    public UECanvas mTopLayer = null;

    public RegionHUDController(UECanvas canvas) : base(string.Empty)
	{
        mTemplate = canvas;
        TouchPassHere = true;
        // Bounds start at minus the offset and are twice the offset larger than the screen. For
        // example, offset 20 and width 960 give X -20 and width 1000.
        Bounds = new Rectangle2D(-MFUISystem.UIStage.StageOffsetX, -MFUISystem.UIStage.StageOffsetY, MFUISystem.UIStage.SCREEN_WIDTH + MFUISystem.UIStage.StageOffsetX * 2, MFUISystem.UIStage.SCREEN_HEIGHT + MFUISystem.UIStage.StageOffsetY * 2);
        Name = "RegionHUDController";
        SetColor(this);
        CreateShowLayer();
        CreateTipLayer();
        CreateTopLayer();
	}

    public override void Dispose()
    {
        // Top is removed first so that the routing tip is detached before its layer's children are
        // cleared.
        DestoryTopLayer();
        DestoryTipLayer();
        DestoryShowLayer();
        RemoveFromParent(true);
        base.Dispose();
    }

    public bool SetTopController(TipsBase node)
    {
        return true;
    }

    /// <summary>
    /// 操作层
    /// </summary>
    private void CreateShowLayer()
    {
        if (mCanShowLayer == null)
        {
            mCanShowLayer = GetNewLayer();
            mCanShowLayer.Name = "CanShowLayer"; ;
            AddChild(mCanShowLayer);
        }
    }

    private void DestoryShowLayer()
    {
        // Each create and destroy pair is guarded by a null check, so repeated calls do nothing
        // extra.
        if (mCanShowLayer != null)
        {
            mCanShowLayer.RemoveAllChildren(true);
            mCanShowLayer.RemoveFromParent(true);
            mCanShowLayer = null;
        }
    }

    public UECanvas GetShowLayer()
    {
        return mCanShowLayer;
    }

    /// <summary>
    /// 提示层
    /// </summary>
    private void CreateTipLayer()
    {
        if (mTipLayer == null)
        {
            mTipLayer = GetNewLayer();
            mTipLayer.Name = "TipLayer";;
            SetColor(mTipLayer);
            AddChild(mTipLayer);
        }
    }

    private void DestoryTipLayer()
    {
        if (mTipLayer != null)
        {
            mTipLayer.RemoveAllChildren(true);
            mTipLayer.RemoveFromParent(true);
            mTipLayer = null;
        }
    }

    public UECanvas GetTipLayer()
    {
        return mTipLayer;
    }

    /// <summary>
    /// 触屏层
    /// </summary>
    private void CreateTopLayer()
    {
        if (mTopLayer == null)
        {
            mTopLayer = GetNewLayer();
            mTopLayer.Name = "TopLayer";;
            AddChild(mTopLayer);
        }

        if (mAutomaticRoutingTips == null)
        {
            mAutomaticRoutingTips = new AutomaticRoutingTips();
            mAutomaticRoutingTips.X = MFUISystem.UIStage.StageOffsetX;
            mAutomaticRoutingTips.Y = MFUISystem.UIStage.StageOffsetY;
            mTopLayer.AddChild(mAutomaticRoutingTips);
            // Starts hidden, so the first ShowNavigateTip(true) passes the equality check and
            // calls Start.
            mAutomaticRoutingTips.Visible = false;
        }
    }

    private void DestoryTopLayer()
    {
        if (mAutomaticRoutingTips != null)
        {
            mAutomaticRoutingTips.RemoveFromParent(true);
            mAutomaticRoutingTips = null;
        }
        if (mTopLayer != null)
        {
            // The touch handler is cleared before the layer is removed.
            mTopLayer.OnTouchBegin = null;
            mTopLayer.RemoveAllChildren(true);
            mTopLayer.RemoveFromParent(true);
            mTopLayer = null;
        }
    }

    public void ShowNavigateTip(bool show)
    {
        // Start and End run only when the visibility actually changes. This needs the top layer's
        // tip, which Dispose sets to null.
        if (show == mAutomaticRoutingTips.Visible)
        {
            return;
        }
        mAutomaticRoutingTips.Visible = show;
        if (show)
        {
            mAutomaticRoutingTips.Start();
        }
        else
        {
            mAutomaticRoutingTips.End();
        }
    }

    private UECanvas GetNewLayer(bool TouchPassHere = true)
    {
        // The clone keeps the template's settings, and clearing its children makes each layer
        // start empty.
        UECanvas tmp = mTemplate.Clone() as UECanvas;
        tmp.RemoveAllChildren(true);
        tmp.TouchPassHere = TouchPassHere;
        // Each layer is the screen size plus the offset on both sides, matching the controller's
        // own bounds.
        tmp.Bounds = new Rectangle2D(MFUISystem.UIStage.SCREEN_WIDTH + MFUISystem.UIStage.StageOffsetX * 2, MFUISystem.UIStage.SCREEN_HEIGHT + MFUISystem.UIStage.StageOffsetY * 2);
        return tmp;
    }

    private void SetColor(DisplayNode tmp)
    {
    }
}
