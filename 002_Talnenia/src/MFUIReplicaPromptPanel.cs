/*
 * Shows a centered popup with an opening-time range and a countdown that the caller starts with
 * SetTime. The constructor loads the layout, centers it, wires the OK button and plays the open
 * animation straight away. Update then lowers the countdown once per second of real time until it
 * reaches zero. OK plays the closing scale animation.
 */
using UnityEngine;


public class MFUIReplicaPromptPanel : MaskLayerUI
{
    CommonUI.Editor.UI.UERoot mRoot;
    bool mStartTiming = false;
    /// <summary>
    /// Seconds left on the countdown. SetTime sets it and TimeTick lowers it by one on each tick.
    /// </summary>
    int mTime = 0;
    /// <summary>
    /// Real-time stamp of the last tick, which TimeTick compares against mUpdateInterval.
    /// </summary>
    float mlastTime = 0.0f;
    float mUpdateInterval = 1.0f;


    public MFUIReplicaPromptPanel()
    {
        this.TouchStopHere = false;
        LoadFile();      
    }

    void LoadFile()
    {
        mRoot = (CommonUI.Editor.UI.UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/" + "zuduifuben/" + "UI_opentime.gui.xml");
        this.AddChild(mRoot);
        // The root sits at screen center, and Init offsets the canvas by half its size, so the
        // scale animations grow and shrink around the panel's middle.
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        Init();

    }
    public void Init()
    {

        CommonUI.Editor.UI.UECanvas cvs = mRoot.GetUI("Cvs_time") as CommonUI.Editor.UI.UECanvas;
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;

        mRoot.GetUI("Btn_queding").OnTouchClick = this.OnClickOK;
        // Because Show is called here, the panel animates open as soon as it is constructed.
        Show();

    }

    public void UnInit()
    {
       
    }


    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Show()
    {
        isShow = true;
        this.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        CommonUI.Action.ScaleAction action = new CommonUI.Action.ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = 0.2f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_EASE_OUT;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        CommonUI.Action.ScaleAction action = new CommonUI.Action.ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_EASE_OUT;
        // The inherited HideCallBack runs only after the 0.3 s shrink finishes.
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    void OnClickOK(CommonUI.Node.DisplayNode sender)
    {
        Hide();
    }
    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    void TimeTick()
    {
        if (mStartTiming == true)
        {
            // realtimeSinceStartup ignores Time.timeScale, so the countdown keeps running while
            // game time is paused or scaled.
            float lastTime = Time.realtimeSinceStartup;
            if (lastTime > mlastTime + mUpdateInterval)
            {
                // For SetTime(3, ...) the label shows 2, then 1, then 0 on successive ticks. At 0
                // timing stops, and the label still gets that final value because SetDistanceTime
                // runs after the check.
                mTime -= 1;
                if (mTime <= 0)
                {
                    mStartTiming = false;
                }
                SetDistanceTime(mTime);
                mlastTime = lastTime;
            }
        }
    }


    /// <summary>
    /// Starts the countdown from time and writes start and end into Txt_time as "start~end".
    /// Calling it again restarts the countdown from the new value.
    /// </summary>
    public void SetTime(int time,string start,string end)
    {
        mTime = time;
        mStartTiming = true;
        SetOpenTime(start,end);
        
    }


    void SetDistanceTime(int time)
    {
        CommonUI.Editor.UI.UELabel lbl = mRoot.GetUI("Txt_daojishi") as CommonUI.Editor.UI.UELabel;
        lbl.Text = CommonLang.CUtils.FormatTime(time, "hh:mm:ss");
    }

    void SetOpenTime(string start,string end)
    {
        CommonUI.Editor.UI.UELabel lbl = mRoot.GetUI("Txt_time") as CommonUI.Editor.UI.UELabel;
        lbl.Text = string.Format("{0}~{1}", start, end);
    }
}
