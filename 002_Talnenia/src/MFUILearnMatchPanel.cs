/*
 * Loads a popup layout, centres it on screen and runs a countdown that ends by closing the panel.
 * The constructor calls LoadFile, which builds mRoot before calling Init, so Init relies on mRoot
 * already existing. Init wires the OK button, starts the wait and plays the grow-in animation.
 * Each frame Update calls TimeTick, which compares realtimeSinceStartup with mlastTime and steps
 * mWaitTime down once per mUpdateInterval. Reaching zero or pressing OK clears mStartWait and
 * calls Hide, whose shrink animation ends in HideCallBack and closes the panel.
 */
using UnityEngine;
using TALMERA;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Editor;
using CommonUI.Sound;

using CommonLang;
using UnityEngine;


public class MFUILearnMatchPanel : MaskScreenUI
{
    private UERoot mRoot;
    private UECanvas mWaitCanvas;
    private UELabel mWaitTimeText;
    private UETextButton mOKBtn;
    /// <summary>
    /// Real-time timestamp of the last counted step. It starts at 0, so the first step counts as
    /// soon as realtimeSinceStartup passes mUpdateInterval.
    /// </summary>
    private float mlastTime;
    private bool mStartWait;
    private PVPSystem mSystem;
    /// <summary>
    /// Seconds left in the countdown; UnInit restores it to 5.
    /// </summary>
    private int mWaitTime = 5;
    private float mUpdateInterval = 1;

    public MFUILearnMatchPanel()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_jinruzhanchang.gui.xml") as UERoot;
        AddChild(mRoot);
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_LearnMatchSuccessPanel;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Init()
    {
        UECanvas uiWaitBG = mRoot.GetUI("CVS_xinxikuang") as UECanvas;
        // Shifts the canvas by half its size so its centre lands on mRoot's origin, which LoadFile
        // placed at screen centre.
        uiWaitBG.X = -uiWaitBG.Width * 0.5f;
        uiWaitBG.Y = -uiWaitBG.Height * 0.5f;
        
        mSystem = GameSystem.GetGameSystem<PVPSystem>();

        mWaitCanvas = mRoot.GetUI("CVS_xinxikuang") as UECanvas;
        mOKBtn = mRoot.GetUI("queding") as UETextButton;
        mWaitTimeText = mRoot.GetUI("daojishi") as UELabel;
        UELabel uiTitle = mRoot.GetUI("wenzixinxi1") as UELabel;
        uiTitle.Text = TextConstant.GetValue(TextConstantName.LEARN_TITLE);
        mWaitCanvas.Visible = false;
        mOKBtn.OnTouchClick = OnClickOK;
        ShowWait();
        this.Show();
    }

    public override void Dispose()
    {
        mRoot = null;
        mWaitCanvas = null;
        mWaitTimeText = null;
        mOKBtn = null;
        base.Dispose();

    }

    public override void UnInit()
    {
        mWaitTime = 5;
    }

    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    private void TimeTick()
    {
        if (mStartWait)
        {
            float time = UnityEngine.Time.realtimeSinceStartup;
            // Example with interval 1 and a start of 5: ticks show 4, 3, 2 and 1, and the fifth
            // tick reaches 0 and calls EnterPVP instead of updating the label.
            if (time > mlastTime + mUpdateInterval)
            {
                mWaitTime--;
                if (mWaitTime <= 0)
                {
                    //进入PVP
                    EnterPVP();

                }
                else
                {
                    //更新界面
                    SetWaitTime(mWaitTime);
                    // mlastTime advances only here. The zero branch does not need to advance it
                    // because clearing mStartWait stops further ticks.
                    mlastTime = time;
                }
            }

        }
    }

    private void SetWaitTime(int time)
    {
        SoundManager.GetInstance().PlaySound("s_matchbegin");
        mWaitTimeText.Text = "" + time;
    }

    public void ShowWait()
    {
        mStartWait = true;
        mWaitCanvas.Visible = true;
    }

    private void OnClickOK(DisplayNode sneder)
    {
        mStartWait = false;
        Hide();
    }

    /// <summary>
    /// 进入pvp
    /// </summary>
    private void EnterPVP()
    {
        mStartWait = false;
        Hide();

    }

    public override void Show()
    {
        isShow = true;
        this.Enable = true;
        // Starts at one tenth scale and grows to full size over 0.2 s; Hide reverses this over 0.3
        // s.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction showAction = new ScaleAction();
        showAction.ScaleX = 1.0f;
        showAction.ScaleY = 1.0f;
        showAction.Duration = 0.2f;
        showAction.TransitionsType = (int)CommonUI.Action.TransitionsType.TT_QuinticEaseIn;
        mRoot.AddAction(showAction);
    }

    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction showAction = new ScaleAction();
        showAction.ScaleX = 0.1f;
        showAction.ScaleY = 0.1f;
        showAction.Duration = 0.3f;
        showAction.TransitionsType = (int)CommonUI.Action.TransitionsType.TT_QuinticEaseIn;
        // Closing waits for the shrink animation to finish through this callback.
        showAction.ActionFinishCallBack = this.HideCallBack;
        mRoot.AddAction(showAction);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }



}
