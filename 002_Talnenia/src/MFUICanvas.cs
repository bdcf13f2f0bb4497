/*
 * Connects the platform canvas to a UI display stage, passing update ticks, paint calls and
 * pointer input to it. Touches are turned into begin, move and end events on a single reused
 * TouchEvent object, and small drags are filtered out unless the stage is already moving. Errors
 * during update are logged, and errors during painting also show an alert.
 */
using System;
using CommonUI;
using CommonUI.Events;
using CommonUI.Layout;
using CommonUI.Display;
using CommonUI.Display.Text;
using UnityEngine;
using CommonUI.Node;

internal class MFUICanvas : CommonUI.Display.Canvas
{
    private DisplayStage stage = null;

    private float mLastX;
    private float mLastY;

    /// <summary>
    /// One instance is changed and sent for every touch, so the stage receives the same object each
    /// time.
    /// </summary>
    private TouchEvent touchData = new TouchEvent();

    /// <summary>
    /// The layout manager and editor are created but not stored here; the stage is placed at the
    /// origin.
    /// </summary>
    public MFUICanvas(MFUIStage s)
        : base()
    {
        UILayoutManager layout = new UILayoutManager();
        HeroUIEditor editor = new HeroUIEditor(ProjectSystem.GetRootPath());
        RichTextLayer.DefaultImageRoot = ProjectSystem.GetRootPath();
        stage = s;
        stage.X = 0;
        stage.Y = 0;
    }

    public override void onUpdate()
    {
        try
        {
            if (stage != null)
            {
                stage.OnUpdate(Driver.Instance.DeltaTimeSEC);
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }

    /// <summary>
    /// After logging a paint error, shows an alert whose button handler does nothing.
    /// </summary>
    public override void onPaint(CommonUI.Display.Graphics g)
    {
        try
        {
            if (stage != null)
            {
                stage.Visit(g);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            NGUIApi.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.MFUI_EEXCEPTION_RETURN_LOGIN), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), onPaintException);
        }
    }

    private void onPaintException(UIAlertViewNew sender)
    {
    }

    /// <summary>
    /// The press point becomes the reference point for the drag threshold.
    /// </summary>
    public override bool onPointerPressed(float x, float y)
    {
        touchData.GlobalX = x;
        touchData.GlobalY = y;
        touchData.TouchType = TouchEvent.TouchEnum.TOUCHBEGIN;
        stage.SendTouchEvent(touchData);

        mLastX = x;
        mLastY = y;

        return true;
    }

    public override bool onPointerReleased(float x, float y)
    {
        touchData.GlobalX = x;
        touchData.GlobalY = y;
        touchData.TouchType = TouchEvent.TouchEnum.TOUCHEND;
        stage.SendTouchEvent(touchData);

        mLastX = x;
        mLastY = y;

        return true;
    }

    /// <summary>
    /// While the stage is moving, every drag is sent. Otherwise a move goes out only once x or y is
    /// more than 8 away from the last point sent: from (100,100), (105,107) is ignored and returns
    /// false, but (109,100) is sent.
    /// </summary>
    public override bool onPointerDragged(float x, float y)
    {
        if (stage.IsInMove())
        {
            touchData.GlobalX = x;
            touchData.GlobalY = y;
            touchData.TouchType = TouchEvent.TouchEnum.TOUCHMOVE;
            stage.SendTouchEvent(touchData);

            mLastX = x;
            mLastY = y;

            return true;
        }
        if (Math.Abs(x - mLastX) > 8 || Math.Abs(y - mLastY) > 8)
        {
            touchData.GlobalX = x;
            touchData.GlobalY = y;
            touchData.TouchType = TouchEvent.TouchEnum.TOUCHMOVE;
            stage.SendTouchEvent(touchData);

            mLastX = x;
            mLastY = y;

            return true;
        }

        return false;
    }

    public override void onPauseApp()
    {
    }

    public override void onResumeApp()
    {
    }
}
