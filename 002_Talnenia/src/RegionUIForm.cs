/*
 * Touch surface that forwards a single finger's presses to a FingerControlBase. While the finger
 * is held, it repeats the stationary callback roughly every 0.2 seconds. RUpdate drives the timer
 * and must be called every frame for the repeats to happen.
 */
using CommonUI.Events;
using UnityEngine;
using CommonUI.Node;

public class RegionUIForm :DisplayNode
{
    private FingerControlBase mFS = null;
    public bool isClicked = false;
    public int mFingetID = -1;

    /// <summary>
    /// Countdown in seconds. Below zero, the next long touch, move or touch-out may fire the
    /// stationary callback.
    /// </summary>
    private float bClickDelay = 1f;
    
    public RegionUIForm(FingerControlBase fs) : base(string.Empty)
    {
        mFS = fs;
    }

    public override void Dispose()
    {
        mFS = null;
        mFingetID = -1;
        isClicked = false;
        base.Dispose();
    }

    public override void TouchBegin(MFTouch touch)
    {
        // A touch index of -1 is ignored and starts nothing.
        mFingetID = touch.TouchIndex;
        if (mFingetID != -1)
        {
            mFS.OnBeginCallBack();
            isClicked = true;
            // The first stationary callback can fire about 0.2 seconds after the press.
            bClickDelay = 0.2f;
        }
    }

    public override void LongTouch(MFTouch node)
    {
        // Each firing resets the delay, so holding repeats about every 0.2 seconds.
        if (bClickDelay < 0)
        {
            mFS.OnStationaryCallBack();
            bClickDelay = 0.2f;
        }
    }

    public override void TouchClick(MFTouch touch)
    {
        mFS.OnClickCallBack();
        // Zero means the next RUpdate drops it below zero if the finger is still tracked.
        bClickDelay = 0f;
    }

    public override void TouchEnd(MFTouch touch)
    {
        // Only the finger that started the press ends it; other fingers leave the state alone.
        if (mFingetID == touch.TouchIndex)
        {
            mFingetID = -1;
            isClicked = false;
            bClickDelay = 0f;
        }
    }

    public override void TouchMove(MFTouch touch)
    {
        if (bClickDelay < 0)
        {
            mFS.OnStationaryCallBack();
            bClickDelay = 0.2f;
        }
    }

    public override void TouchOut(MFTouch touch)
    {
        if (this.isClicked && this.bClickDelay < 0)
        {
            mFS.OnStationaryCallBack();
        }
    }

    public void RUpdate( float delatTime )
    {
        if (this.isClicked)
        {
            if (bClickDelay >= 0)
            {
                // Counts down by Unity's frame time only while a press is tracked.
                bClickDelay -= Time.deltaTime;
            }
        }
        // While the tutorial system is active or the stage is disabled, the tracked finger is
        // dropped every frame.
        if (MFUISystem.UIStage.mUETutoialSystem || !MFUISystem.UIStage.Enable)
        {
            mFingetID = -1;
            isClicked = false;
        }
    }
}
