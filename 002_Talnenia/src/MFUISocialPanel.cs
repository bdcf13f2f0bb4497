/*
 * Builds the social window from an XML layout with four tab buttons (mail, friends, friend
 * messages, blacklist). Each tab's sub-panel is created the first time its tab opens and is only
 * hidden or shown after that. Each tab button carries its kSocialType in UserData: a touch hands
 * that type to OpenTab, and OnTabOpen hides the previous tab's panel and shows the new one.
 * Opening with a tabSwitch array hides some buttons and packs the rest into the saved slot
 * positions, with one red-dot image per slot driven by RegionUISystem hints. Currency labels
 * refresh on CharacterSystem notifications, and Dispose removes both event subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Editor.UI;
using CommonUI;
using CommonUI.Editor;

public class MFUISocialPanel:MFUIFormBase
{
    private UERoot mRoot;

    private UIToggleButton m_MailBtn;
    private UIToggleButton m_FriendBtn;
    private UIToggleButton m_FriendMessageBtn;
    private UIToggleButton m_BlacklistBtn;

    private UEImageBox m_MailEffect;
    private UEImageBox m_FreindEffect;
    private UEImageBox m_BlacklistEffect;

    private UETextButton m_CloseBtn;
    /// <summary>
    /// initTopButton fills btnTab and mTogPos in the same order, so mTogPos[i] is the designed
    /// position of the i-th button; ResetButtonPosition relies on that pairing.
    /// </summary>
    private List<UIToggleButton> btnTab = new List<UIToggleButton>();
    private List<Point2D> mTogPos = new List<Point2D>();

    private MFUIBlacklistPanel mBlacklist;
    private MFUIFriendPanel mFriends;
    private MFUIFMessagePanel mMessages;
    private MFUIMailListPanel mMail; 
    private UELabel diamond;
    private UELabel money;
    private UELabel diamond1;

    /// <summary>
    /// One red-dot image per slot, indexed by packed slot position rather than by tab type, so a
    /// dot follows whichever button ends up in that slot.
    /// </summary>
    private List<UEImageBox> mXiaohongdians = new List<UEImageBox>();
    private RegionUISystem mRegionUISystem;
    /// <summary>
    /// The whole layout is loaded and wired during construction, so every field Init sets is ready
    /// as soon as the object exists.
    /// </summary>
    public MFUISocialPanel()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/shejiao/UI_jiaohu.gui.xml");

        this.AddChild(mRoot);

        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_SocialPanel;
    }

    public override void Init()
    {
        // The labels must be fetched before ShowMoney runs, because it writes to them directly.
        diamond = mRoot.GetUI("d_shuliang1") as UELabel;
        money = mRoot.GetUI("m_shuliang") as UELabel;
        diamond1 = mRoot.GetUI("d_shuliang2") as UELabel;

        mRoot.GetUI("close").OnTouchClick = OnClickClose;

        initTopButton();
        ShowMoney();
        // Both subscriptions are removed in Dispose; otherwise the systems would keep a reference
        // to this panel and call into it after disposal.
        CharacterSystem cs = GameSystem.GetGameSystem<CharacterSystem>();
        cs.OnCurrencyNotify += ShowMoney;
        mRoot.GetUI("cvs_zuanshi").OnTouchClick = OnClickMoney;
        mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        mRegionUISystem.OnUpdateMapButtonHint += UpdateMapButtonNotifyEvent;
    }
    
    private void initTopButton()
    {
        // Clearing first keeps a repeated call from appending duplicate entries; each button's X/Y
        // is recorded before any button is hidden or moved, so mTogPos holds the fixed slot
        // positions.
        btnTab.Clear();
        mTogPos.Clear();
        m_MailBtn = mRoot.GetUI("btnMail") as UIToggleButton;
        m_MailBtn.UserData = kSocialType.kMailList;
        m_MailBtn.OnTouchBegin = onTabClick;
        m_MailBtn.SetSound("s_biaoqian", DisplayStage.TouchType.TOUCH_BEGIN);
        btnTab.Add(m_MailBtn);
        Point2D p1 = new Point2D(m_MailBtn.X, m_MailBtn.Y);
        mTogPos.Add(p1);
        
        m_FriendBtn = mRoot.GetUI("btnFriend") as UIToggleButton;
        m_FriendBtn.UserData = kSocialType.kFriends;
        m_FriendBtn.OnTouchBegin = onTabClick;
        m_FriendBtn.SetSound("s_biaoqian", DisplayStage.TouchType.TOUCH_BEGIN);
        btnTab.Add(m_FriendBtn);
        Point2D p2 = new Point2D(m_FriendBtn.X, m_FriendBtn.Y);
        mTogPos.Add(p2);
        m_FriendMessageBtn = mRoot.GetUI("btnFriendNews") as UIToggleButton;
        m_FriendMessageBtn.UserData = kSocialType.kMessages;
        m_FriendMessageBtn.OnTouchBegin = onTabClick;
        m_FriendMessageBtn.SetSound("s_biaoqian", DisplayStage.TouchType.TOUCH_BEGIN);
        btnTab.Add(m_FriendMessageBtn);
        Point2D p3 = new Point2D(m_FriendMessageBtn.X, m_FriendMessageBtn.Y);
        mTogPos.Add(p3);
        m_BlacklistBtn = mRoot.GetUI("btnBlackList") as UIToggleButton;
        m_BlacklistBtn.UserData = kSocialType.kBlacklist;
        m_BlacklistBtn.OnTouchBegin = onTabClick;
        m_BlacklistBtn.SetSound("s_biaoqian", DisplayStage.TouchType.TOUCH_BEGIN);
        btnTab.Add(m_BlacklistBtn);
        Point2D p4 = new Point2D(m_BlacklistBtn.X, m_BlacklistBtn.Y);
        mTogPos.Add(p4);
        mXiaohongdians.Clear();
        // The layout names the dots Img_tixing1 to Img_tixing4, so i + 1 maps list indexes 0..3
        // onto them; all start hidden until ShowFuncTip sets them.
        for (int i = 0; i < 4; i++)
        {
            UEImageBox xiaohongdian = mRoot.GetUI("Img_tixing" + (i + 1)) as UEImageBox;
            xiaohongdian.Visible = false;
            mXiaohongdians.Add(xiaohongdian);
        }
    }

    /// <summary>
    /// Unsubscribes from the two systems, then detaches and disposes whichever sub-panels were
    /// created; panels never opened are still null and are skipped. base.Dispose runs last, after
    /// the children are gone.
    /// </summary>
    public override void Dispose()
    {
        CharacterSystem cs = GameSystem.GetGameSystem<CharacterSystem>();
        cs.OnCurrencyNotify -= ShowMoney;
        mRegionUISystem.OnUpdateMapButtonHint -= UpdateMapButtonNotifyEvent;
        m_MailBtn = null;
        m_FriendBtn = null;
        m_BlacklistBtn = null;

        m_MailEffect = null;
        m_FreindEffect = null;
        m_BlacklistEffect = null;

        m_CloseBtn = null;

        if (mBlacklist != null)
        {
            mBlacklist.RemoveFromParent(false);
            mBlacklist.Dispose();
            mBlacklist = null;
        }


        if (mFriends != null)
        {
            mFriends.RemoveFromParent(false);
            mFriends.Dispose();
            mFriends = null;
        }

        if (mMessages != null)
        {
            mMessages.RemoveFromParent(false);
            mMessages.Dispose();
            mMessages = null;
        }

        if (mMail != null)
        {
            mMail.RemoveFromParent(false);
            mMail.Dispose();
            mMail = null;
        }

        diamond = null;
        money = null;
        diamond1 = null;

        mXiaohongdians.Clear();
        btnTab.Clear();
        mTogPos.Clear();
        base.Dispose();
    }

    /// <summary>
    /// tabSwitch[i] sets the visibility of btnTab[i], and SetBtnTag ignores entries past index 3.
    /// Positions are repacked only when an array is given, and the mail tab is then opened first.
    /// </summary>
    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        if (tabSwitch != null)
        {
            for (int i = 0; i < tabSwitch.Length; i++)
            {
                SetBtnTag(i, tabSwitch[i]);
            }
            ResetButtonPosition();
        }
        OpenTab((uint)kSocialType.kMailList);
        
        base.OnPanelOpen(tabSwitch);
    }

    /// <summary>
    /// Ids outside kSocialType are skipped on both the closing and the opening side. The first open
    /// of a tab constructs its panel, calls Init and attaches it to mRoot; later opens only call
    /// Show1 on the kept instance.
    /// </summary>
    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {
        if (System.Enum.IsDefined(typeof(kSocialType), lastTabId))
        {
            ClosePanel((kSocialType)lastTabId);
        }
        if (System.Enum.IsDefined(typeof(kSocialType), tabId))
        {
            kSocialType type = (kSocialType)tabId;
            if (type == kSocialType.kMailList)
            {
                m_MailBtn.IsSelect = true;
                if (mMail == null)
                {
                    mMail = new MFUIMailListPanel();
                    mMail.Init();
                    mRoot.AddChild(mMail);
                }
                else
                {
                    mMail.Show1();
                }
            }
            else if (type == kSocialType.kFriends)
            {
                m_FriendBtn.IsSelect = true;
                if (mFriends == null)
                {
                    mFriends = new MFUIFriendPanel();
                    mFriends.Init();
                    mRoot.AddChild(mFriends);
                }
                else
                {
                    mFriends.Show1();
                }
            }
            else if (type == kSocialType.kMessages)
            {
                m_FriendMessageBtn.IsSelect = true;
                if (mMessages == null)
                {
                    mMessages = new MFUIFMessagePanel();
                    mMessages.Init();
                    mRoot.AddChild(mMessages);
                }
                else
                {

                    mMessages.Show1();
                }
            }
            else if (type == kSocialType.kBlacklist)
            {
                m_BlacklistBtn.IsSelect = true;
                if (mBlacklist == null)
                {
                    mBlacklist = new MFUIBlacklistPanel();
                    mBlacklist.Init();
                    mRoot.AddChild(mBlacklist);
                }
                else
                {
                    mBlacklist.Show1();
                }
            }
        }
    }

    private void onTabClick(DisplayNode sender)
    {
        // UserData holds a boxed kSocialType; it is unboxed as kSocialType, widened to uint, cast
        // back, and then passed on as the tab id.
        UEToggleButton tab = sender as UEToggleButton;
        tab.IsSelect = true;
        kSocialType type = (kSocialType)((uint)(kSocialType)tab.UserData);
        OpenTab((uint)type);
    }

    private void OnClickClose(DisplayNode sender)
    {
        CloseSelf();
    }

    /// <summary>
    /// Expects the panel for this type to exist, which holds when the tab was opened earlier
    /// through OnTabOpen. It deselects the button and hides the panel without disposing it.
    /// </summary>
    private void ClosePanel(kSocialType type)
    {
        switch (type)
        {
            case kSocialType.kMailList:
                m_MailBtn.IsSelect = false;
                mMail.Hide1();
                break;
            case kSocialType.kFriends:
                m_FriendBtn.IsSelect = false;
                mFriends.Hide1();
                break;
            case kSocialType.kMessages:
                m_FriendMessageBtn.IsSelect = false;
                mMessages.Hide1();
                break;
            case kSocialType.kBlacklist:
                m_BlacklistBtn.IsSelect = false;
                mBlacklist.Hide1();
                break;
        }
    }

    private void PlayEffect(UEImageBox starImageBox)
    {
  
    }

    /// <summary>
    /// Also serves as the CharacterSystem currency callback: diamond1 shows DIAMOND, diamond shows
    /// BINDDIAMOND and money shows COIN, each formatted by TextConstant.NumberToString.
    /// </summary>
    private void ShowMoney()
    {
        diamond1.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));

        diamond.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
        money.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
        
    }

    private void OnClickMoney(DisplayNode sender)
    {
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_VIPPanel);
    }

    /// <summary>
    /// Creates a fresh write-mail panel on every call and attaches it to mRoot before passing the
    /// text in; this panel keeps no reference to it.
    /// </summary>
    public void SetWriteMail(string str)
    {
        MFUIWriteMailPanel writeMsg =
            new MFUIWriteMailPanel();
        mRoot.AddChild(writeMsg);
        writeMsg.SetMailInfo(str);
    }

    /// <summary>
    /// Packs visible buttons into the leading slots in tab order. Example: with only the friend
    /// button hidden, mail stays in slot 0, messages moves to slot 1 and blacklist to slot 2, and
    /// the dots at indexes 0 to 2 are recomputed, while the dot at index 3 keeps its previous
    /// visibility.
    /// </summary>
    public void ResetButtonPosition()
    {
        int btnPosIndex = 0;
        for (int i = 0; i < btnTab.Count; i++)
        {
            UIToggleButton btn = btnTab[i];
            if (btn.Visible)
            {
                btn.SetLocation(mTogPos[btnPosIndex].x, mTogPos[btnPosIndex].y);
                ShowFuncTip((kSocialType)(uint)btn.UserData, btnPosIndex);
                btnPosIndex++;
            }
        }
    }
    /// <summary>
    /// Maps the tab type to its RegionUISystem hint key, defaulting to tab_mail, and shows the dot
    /// at the given slot index when IsNormalHit reports a hint for that key.
    /// </summary>
    private void ShowFuncTip(kSocialType panelType, int index)
    {
        string tipName = "tab_mail";
        switch (panelType)
        {
            case kSocialType.kMailList:
                tipName = "tab_mail";
                break;
            case kSocialType.kFriends:
                tipName = "tab_friend";
                break;
            case kSocialType.kMessages:
                tipName = "tab_reactMsg";
                break;
            case kSocialType.kBlacklist:
                tipName = "tab_enemy";
                break;
        }
      
        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        bool hasNormalHit = regionUISystem.IsNormalHit(tipName);
        mXiaohongdians[index].Visible = hasNormalHit;

    }
    /// <summary>
    /// Tags 0 to 3 address btnTab in the order mail, friends, messages, blacklist; any other tag
    /// does nothing.
    /// </summary>
    public void SetBtnTag(int tag, bool isShow)
    {
        switch (tag)
        {
            case 0:
                btnTab[0].Visible = isShow;
                break;
            case 1:
                btnTab[1].Visible = isShow;
                break;
            case 2:
                btnTab[2].Visible = isShow;
                break;
            case 3:
                btnTab[3].Visible = isShow;
                break;
        }
    }

    /// <summary>
    /// Handler for RegionUISystem.OnUpdateMapButtonHint, subscribed in Init.
    /// </summary>
    public void UpdateMapButtonNotifyEvent()
    {
        UpdateMapButton();
    }

    /// <summary>
    /// Walks the slots the same way as ResetButtonPosition but never moves buttons, so only the
    /// dots refresh when hints change.
    /// </summary>
    private void UpdateMapButton()
    {
        int btnPosIndex = 0;
        for (int i = 0; i < btnTab.Count; i++)
        {
            UIToggleButton btn = btnTab[i];
            if (btn.Visible)
            {
                ShowFuncTip((kSocialType)(uint)btn.UserData, btnPosIndex);
                btnPosIndex++;
            }
        }
       
    }
}
