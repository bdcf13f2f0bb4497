/*
 * Builds a full-screen popup from a GUI layout that shows how many friends have answered a
 * divination help request and lets the player send a one-key invite. The constructor loads and
 * centers the layout, then Init wires the controls, reads the count cap from interaction data,
 * registers response callbacks on the divine system, requests help info and plays the open
 * animation. The help-info response decides between an invite prompt, a waiting message and a
 * scrolling friend list. That list reuses a small pool of cloned row canvases as rows scroll in
 * and out. Dispose runs UnInit, which detaches the callbacks.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonAI;

public class MFUIDivineInviteFriend : MFUIFormBase
{
    private const string cRoothPathName = "/ui_edit/xml/zhanbu/TIPS_hudong.gui.xml";

    private UERoot mRoot = null;
    private DivineSystem mDivineSystem;
    /// <summary>
    /// Guards FindCompment so the controls are looked up and their handlers wired only once, even
    /// if Init runs again.
    /// </summary>
    private bool mHasFindCompment = false;

    private UELabel helpCountText;
    private UECanvas weiyaoqingCavans;
    private UETextBoxHtml invTextBox;
    private RichTextHtml invRthText;

    private UETextButton inviteButton;
    /// <summary>
    /// Denominator of the count text; it stays 0 when the interaction map has no entry for key
    /// 61000001.
    /// </summary>
    private int mMaxNum;

    /// <summary>
    /// Set by HandleDivineHelpInfo; the scroll callbacks index rows into it.
    /// </summary>
    public List<HelpFreindInfo> m_friendData;

    #region friend

    UECanvas mFriend;
    UEScrollPan mFriendScrollPan;
    /// <summary>
    /// Pool of idle row canvases: EnterFriendChild takes rows from the front and ExitFriendChild
    /// appends them back.
    /// </summary>
    List<UECanvas> m_ScrFriendList = new List<UECanvas>();

    #endregion

    public MFUIDivineInviteFriend()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        AddChild(mRoot);

        Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);

        mRoot.TouchPassHere = true;
        // The root sits at the screen center and the canvas is offset by half its size, so a
        // 400x300 canvas lands at (-200, -150) and is centered.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;

        UECanvas canvas = mRoot.GetUI("Cvs_hudong") as UECanvas;
        canvas.X = -canvas.Width * 0.5f;
        canvas.Y = -canvas.Height * 0.5f;
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_DivineFriendPanel;
    }

    public override bool IsDynamicUI()
    {
        return true;
    }
    public override bool IsFullScreen()
    {
        return true;
    }

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }
        // The cap is read before the request is sent, so the count text has its denominator when
        // the response is handled.
        var mapData = ItemManager.getInstance.interactMap;
        if (mapData.ContainsKey(61000001))
        {
            InteractCsv data1 = mapData[61000001];
            mMaxNum = data1.interactBackNum;
        }
        mDivineSystem = GameSystem.GetGameSystem<DivineSystem>();
        // Assignment replaces any earlier handler on the shared system; UnInit sets both back to
        // null.
        mDivineSystem.OnHelpInfoEnter = HandleDivineHelpInfo;
        mDivineSystem.OnHelpOneKey = HandleDivineHelpOneKey;
        mDivineSystem.RequestHelpInfo();
        CreateFriendList();
        Show();
    }

    protected override void FindCompment()
    {
        helpCountText = mRoot.GetUI("tXT_cishu") as UELabel;
        invTextBox = mRoot.GetUI("Txt_tishi") as UETextBoxHtml;
        invRthText = new RichTextHtml(invTextBox);

        mRoot.GetUI("Btn_close").OnTouchClick = OnClick_Close;
        inviteButton = mRoot.GetUI("Btn_yaoqing") as UETextButton;
        inviteButton.OnTouchClick = OnClick_OneKeyHelp;
        mHasFindCompment = true;
    }

    private void setInviteButton(bool isEnable)
    {
        // Both flags are set together so they never disagree.
        inviteButton.Enable = isEnable;
        inviteButton.Disable = !isEnable;
    }

    public void HandleDivineHelpInfo(DivineHelpInfoResponse response)
    {

        m_friendData = response.friendList;
        // For example, two friends with a cap of 5 shows "2/5".
        helpCountText.Text = response.friendList.Count + "/" + mMaxNum;
        if (response.friendList.Count == 0)
        {
            // isHelp 0 enables inviting and shows noInvStr; 1 disables it and shows invNoansw; any
            // other value leaves the button and text as they were.
            if (response.isHelp == 0)
            {
                setInviteButton(true);
                invRthText.SetHtmlRichText(mDivineSystem.noInvStr, string.Empty, string.Empty,
                                           string.Empty);
            }
            else if (response.isHelp == 1)
            {
                setInviteButton(false);
                invRthText.SetHtmlRichText(mDivineSystem.invNoansw, string.Empty, string.Empty,
                                           string.Empty);
            }
        }
        else
        {
            // Once any friend is listed, inviting is disabled and the text box gives way to the
            // scroll list.
            setInviteButton(false);
            invTextBox.Visible = false;
            InitFriendScrollPan();
        }
    }

    private void HandleDivineHelpOneKey(DivineHelpOneKeyResponse response)
    {
        // Only an Opt value of 0 closes the panel; any other value keeps it open.
        if (response.Opt() == 0)
        {
            closeSelf();
        }
    }

    #region friend

    private void CreateFriendList()
    {
        // The template row is found once and hidden; only its clones are shown.
        if (mFriend == null)
        {
            mFriend = mRoot.GetUI("Cvs_xinxi") as UECanvas;
            mFriend.Visible = false;
        }

        UECanvas model;
        // Each call adds five clones; if more rows than that are in view, EnterFriendChild returns
        // null for the extra rows.
        for (int i = 1; i <= 5; i++)
        {
            model = mFriend.Clone() as UECanvas;
            model.Visible = true;
            m_ScrFriendList.Add(model);
        }
    }

    private void InitFriendScrollPan()
    {
        // The first list response sets up the pane with one column sized to the template row;
        // later responses only reset the row count.
        if (mFriendScrollPan == null)
        {
            mFriendScrollPan = (UEScrollPan)mRoot.GetUI("Scp_youfankui");
            mFriendScrollPan.OnChildEnterBounds = EnterFriendChild;
            mFriendScrollPan.OnChildExitBounds = ExitFriendChild;
            mFriendScrollPan.Initialize(mFriend.Width, mFriend.Height,
                                        m_friendData.Count, 1);
        }
        else
        {
            mFriendScrollPan.SetRows(m_friendData.Count);
        }
    }

    void ExitFriendChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas canvas = obj as UECanvas;
        m_ScrFriendList.Add(canvas);
    }

    UECanvas EnterFriendChild(int gx, int gy)
    {
        // gy is the row index; the pool must be non-empty and the row must exist in m_friendData.
        if (m_ScrFriendList.Count > 0 && gy < m_friendData.Count)
        {
            // SetFriendInfo writes into the front pool entry, so it has to run before that entry
            // is removed.
            SetFriendInfo(gy);
            UECanvas model = m_ScrFriendList[0];
            m_ScrFriendList.RemoveAt(0);
            return model;
        }
        return null;
    }

    /// <summary>
    /// Fills the name, level and favour labels of the canvas at the front of the pool.
    /// </summary>
    void SetFriendInfo(int index)
    {
        (m_ScrFriendList[0].GetUI("Txt_name") as UELabel).Text = m_friendData[index].name;
        (m_ScrFriendList[0].GetUI("Txt_dengji") as UELabel).Text = m_friendData[index].shLevel.ToString();
        (m_ScrFriendList[0].GetUI("Txt_qinmi") as UELabel).Text = m_friendData[index].favourValue.ToString();
    }

    #endregion

    private void closeSelf()
    {
        RemoveFromParent(true);
    }

    private void OnClick_Close(DisplayNode sender)
    {
        closeSelf();
    }

    private void OnClick_OneKeyHelp(DisplayNode sender)
    {
        mDivineSystem.RequestOneKeyHelp();
    }

    #region tween
    public override void Hide()
    {
        // Input is turned off first so the panel cannot be clicked while it shrinks from 1 to 0.1
        // over 0.3 seconds; HideCallBack runs when the action ends.
        Enable = false;// 隐藏时关闭事件交互
        mRoot.ScaleX = mRoot.ScaleY = 1;
        ScaleAction InteractAction = new ScaleAction();
        InteractAction.ScaleX = 0.1f;
        InteractAction.ScaleY = 0.1f;
        InteractAction.Duration = 0.3f;
        InteractAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Back_EaseIn;
        InteractAction.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(InteractAction);
    }

    public override void Show()
    {
        Enable = true;
        // Starts at 0.1 scale and grows back to full size over showDuration with a back ease-out.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction InteractAction = new ScaleAction();
        InteractAction.ScaleX = 1;
        InteractAction.ScaleY = 1;
        InteractAction.Duration = showDuration;
        InteractAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Back_EaseOut;
        InteractAction.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(InteractAction);
    }
    #endregion

    public override void Dispose()
    {
        // Callbacks are detached before the base cleanup, so the divine system stops calling into
        // this panel.
        UnInit();
        base.Dispose();
    }

    public override void UnInit()
    {
        mDivineSystem.OnHelpInfoEnter = null;
        mDivineSystem.OnHelpOneKey = null;
    }
}
