/*
 * Shows an entry popup for a team mode. Init subscribes to ActivitySystem's info and enter-success
 * callbacks and to PVPSystem's exit-match event, then requests the current info.
 * SetEudemonsAbyssInfo shows one of three buttons according to btnState and a count badge. Start
 * and continue send an enter request with 0; confirming the exit-match prompt sends one with 1. A
 * successful entry hides the popup, and Dispose releases every callback.
 */
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIEudemonsAbyssPanel : MaskScreenUI
{
    UERoot mRoot;

    UETextButton mDekaronStart;
    UETextButton mDekaronContinue;
    UETextButton mDekaronComplete;


    ActivitySystem mSystem;
    PVPSystem mPVPSystem;

    public MFUIEudemonsAbyssPanel()
    {
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/UI_shenyuan.gui.xml");
        mRoot.TouchPassHere = true;
        // These positions use Bounds before it is set to screen size on the next lines.
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;

        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        this.AddChild(mRoot);
        Init();
    }

    public override void Show()
    {

        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleBiggerAction = new ScaleAction()
        {
            ScaleX = 1,
            ScaleY = 1,
            Duration = 0.4f,
            ActionFinishCallBack = ShowCallBack,
            TransitionsType = (int)CommonUI.Action.TransitionsType.easeOutBack,
        };
        mRoot.AddAction(scaleBiggerAction);
    }

    public override void Hide()
    {
        isShow = false;
        ScaleX = ScaleY = 1.0f;
        ScaleAction scaleAction = new ScaleAction()
        {
            ScaleX = 0.1f,
            ScaleY = 0.1f,
            Duration = 0.3f,
            TransitionsType = (int)CommonUI.Action.TransitionsType.easeInBack,
            ActionFinishCallBack = HideCallBack,
        };
        mRoot.AddAction(scaleAction);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override uint GetID()
    {
        return 637992959u;
    }

    public override void Dispose()
    {
        mDekaronStart = null;
        mDekaronContinue = null;
        // Also clears OnMurlocsInfo, which Init does not set.
        mSystem.OnMurlocsInfo = null;
        mDekaronComplete = null;
        mSystem.OnEudemonsAbyssInfo = null;
        mSystem.OnEnterSuccess = null;

        // Matches the += in Init; without it PVPSystem would keep calling into a disposed panel.
        mPVPSystem.OnExitMatch -= ExitMatch;
        base.Dispose();
    }


    public override void Init()
    {
        UECanvas mCvs = mRoot.GetUI("Cvs_zudui") as UECanvas;
        mCvs.X = -mCvs.Width * 0.5f;
        mCvs.Y = -mCvs.Height * 0.5f;

        mRoot.GetUI("Btn_close").OnTouchClick = OnClickClose;
        mDekaronStart = mRoot.GetUI("Btn_tiaozahan") as UETextButton;
        mDekaronContinue = mRoot.GetUI("Btn_jixu") as UETextButton;
        mDekaronComplete = mRoot.GetUI("Btn_wancheng") as UETextButton;

        mDekaronStart.OnTouchClick = OnClickDekaron;
        mDekaronContinue.OnTouchClick = OnClickDekaron;

        RegionUISystem regionSystem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionSystem.GetCellByOpenFunTarget(41200006);

        mSystem = GameSystem.GetGameSystem<ActivitySystem>();
        // Handlers are assigned before the request below so the reply reaches this panel.
        mSystem.OnEudemonsAbyssInfo = SetEudemonsAbyssInfo;
        mSystem.OnEnterSuccess = EnterSuccess;

        mPVPSystem = GameSystem.GetGameSystem<PVPSystem>();
        mPVPSystem.OnExitMatch += ExitMatch;

        mSystem.EudemonsAbyssRequest();
        Show();
    }

    void ExitMatch(Message msg)
    {
        HerosPrompt.Prompt(msg, (MFUIAlertViewNew clickOk) =>
        {
            // Confirming the prompt sends an enter request with 1, where the start and continue
            // buttons send 0.
            mSystem.EudemonsAbyssEnterRequest((byte)0x01);
        }, null, false);
    }

    void EnterSuccess()
    {
        // activityOpen is cleared before hiding; OnClickEnter in the activity panel sets it.
        mSystem.activityOpen = false;
        Hide();
    }

    void OnClickClose(DisplayNode sender)
    {
        Hide();
        // OpenActivity is called after the hide animation has begun.
        mSystem.OpenActivity();
    }

    void OnClickDekaron(DisplayNode sender)
    {
        mSystem.EudemonsAbyssEnterRequest(0);
    }

    void SetEudemonsAbyssInfo(byte isOpen, byte btnState, byte num)
    {
        mDekaronStart.Visible = false;
        mDekaronContinue.Visible = false;
        mDekaronComplete.Visible = false;

        // btnState 0 shows start and 1 shows continue, each disabled when isOpen is 0. 2 shows
        // complete, always disabled. Any other value leaves all three hidden.
        switch (btnState)
        {
            case 0:
                {
                    mDekaronStart.Visible = true;
                    if (isOpen == 0)
                    {
                        mDekaronStart.Enable = false;
                        mDekaronStart.Disable = true;
                    }
                    break;
                }
            case 1:
                {
                    mDekaronContinue.Visible = true;
                    if (isOpen == 0)
                    {
                        mDekaronContinue.Enable = false;
                        mDekaronContinue.Disable = true;
                    }
                    break;
                }
            case 2:
                {
                    mDekaronComplete.Visible = true;
                    mDekaronComplete.Enable = false;
                    mDekaronComplete.Disable = true;
                    break;
                }
        }

        UELabel iconLb = mRoot.GetUI("Img_pipei") as UELabel;
        UELabel numLb = mRoot.GetUI("Txt_pipei") as UELabel;
        // A positive num shows the icon and count, e.g. 3 shows "3"; zero hides both.
        if (num > 0)
        {
            iconLb.Visible = true;
            numLb.Visible = true;
            numLb.Text = num.ToString();
        }
        else
        {
            numLb.Visible = false;
            iconLb.Visible = false;
        }
    }
}
