/*
 * Shows a pop-up when a match is ready and counts down from six seconds, one step per real-time
 * second, playing a sound at each step. Init binds the layout's controls, gives PVPSystem SetTitle
 * as its title callback and starts the count through ShowWait, after which Update drives TimeTick.
 * The count ends at zero or when OK is pressed, which hands the remaining seconds to
 * PVPSystem.EnterCountdown. Both paths stop counting and call Hide, whose shrink animation closes
 * the panel when it ends.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Editor;
using CommonUI.Node;
using CommonUI.Action;

public class MFUIPVPEnterPanel : MaskScreenUI {

    UERoot mRoot;
    UECanvas mWaitCanvas;
    UELabel mWaitTimeText;
    UETextButton mOKBtn;
    int mWaitTime = 6;

    PVPSystem mSystem;

    bool mBeginCount = false;

    public MFUIPVPEnterPanel()
    {
        TouchStopHere = false;
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_jinruzhanchang.gui.xml") as UERoot;
        this.AddChild(mRoot);
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_PVPMatchSuccessPanel;
    }

    private float mUpdateInterval = 1.0f;

    private float mlastTime;

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Init()
    {
        var view = mRoot.GetUI("CVS_xinxikuang") as UECanvas;
        // Offsetting by half the size centres the canvas on the root, which LoadFile placed at
        // screen centre.
        view.X = -view.Width * 0.5f;
        view.Y = -view.Height * 0.5f;
        mSystem = GameSystem.GetGameSystem<PVPSystem>();

        mWaitCanvas = (mRoot.GetUI("CVS_xinxikuang") as UECanvas);
        mOKBtn = (mRoot.GetUI("queding") as UETextButton);

        mWaitTimeText = (mRoot.GetUI("daojishi") as UELabel);

        // This is a plain assignment, so it replaces any title handler set earlier on PVPSystem.
        mSystem.OnMatchTitle = SetTitle;
        mWaitCanvas.Visible = false;
        mOKBtn.OnTouchClick = OnClickOK;
        ShowWait();
        Show();
    }

    public override void Dispose()
    {
        mRoot = null;
        mWaitCanvas = null;
        mWaitTimeText = null;
        mOKBtn = null;
        base.Dispose ();
    }

    public override void UnInit()
    {
        mWaitTime = 6;
    }

    bool mStartWait = false;

    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    void TimeTick()
    {
        if (mStartWait) {
            // Real time is used, so Time.timeScale does not slow the count.
            float curTime = Time.realtimeSinceStartup;
            // From 6 the label shows 5, 4, 3, 2 and 1, and the pass that reaches 0 calls EnterPVP
            // instead of showing a number. mlastTime starts at 0, so the first step comes once
            // more than a second has passed since startup.
            if (curTime > mlastTime + mUpdateInterval) {
                mWaitTime--;
                if (mWaitTime <= 0) {
                    EnterPVP();
                } else {

                    SetWaitTime (mWaitTime);
                    mlastTime = curTime;
                }
            }

        }
    }

    void SetTitle(string title)
    {
        var nameText = mRoot.GetUI("wenzixinxi1") as UELabel;
        nameText.Text = title;
    }

    void SetWaitTime(int time)
    {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_matchbegin");
        mWaitTimeText.Text = string.Empty + time;
    }

    public void ShowWait()
    {
        mBeginCount = false;
        mStartWait = true;

        mWaitCanvas.Visible = true;
    }

    void OnClickOK(DisplayNode sneder)
    {
        // Stopping first means EnterCountdown gets the seconds left at the click, with no further
        // decrement.
        mStartWait = false;
        mSystem.EnterCountdown(mWaitTime);

        Hide();
    }

    void EnterPVP()
    {
        mStartWait = false;
        Hide();
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;

        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleAct = new ScaleAction();
        scaleAct.ScaleX = 1.0f;
        scaleAct.ScaleY = 1.0f;
        scaleAct.Duration = 0.2f;
        scaleAct.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_IN;
        mRoot.AddAction(scaleAct);
    }

    public override void Hide()
    {
        isShow = false;

        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction scaleAct = new ScaleAction();
        scaleAct.ScaleX = 0.1f;
        scaleAct.ScaleY = 0.1f;
        scaleAct.Duration = 0.3f;
        scaleAct.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_IN;
        // The panel closes only from this callback, after the 0.3-second shrink has run.
        scaleAct.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scaleAct);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
}
