/*
 * Builds a full-screen stage panel from a GUI layout file and lets the player switch between two
 * level lists, type 1 (normal) and type 2 (elite), with a cross-fade. The constructor loads the
 * layout and runs Init, which reads the FB system's cached list and award responses to build the
 * title, the star gauge, the award list and the level list for the cached type. Init then
 * subscribes to the system's response events and a Messenger message, and UnInit removes exactly
 * those subscriptions. Later responses rebuild the lists and gauge or open child pop-up panels.
 * Dispose runs UnInit, then tears down the list helpers and any open child panels.
 */
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;

/// <summary>
/// 副本界面
/// </summary>
public class MFUIFBPanel : MFUIFormBase
{
    #region 面板内控件名字
    /// <summary>
    /// Layout file loaded in LoadFile; the remaining constants are control names looked up under
    /// that root in FindCompment, so they must match names in this layout.
    /// </summary>
    private const string ROOTMFUIFBPANEL = "/ui_edit/xml/guanqia/ui_guanqia.gui.xml";
    private const string CANGUANQIANAME = "Cvs_guanqia";
    private const string CANELITENAME = "Cvs_jingying";
    private const string SCRELITEITEMNAME = "gq_scp_jingying";
    private const string CANELITEPAGENAME = "gq_cvs_jingying";
    private const string CANELITEITEMNAME = "J_guanqia";
    private const string BTNELITERIGHTNAME = "J_Btn_right";
    private const string BTNELITELEFTNAME = "J_Btn_left";
    private const string CANNORMALNAME = "Cvs_putong";
    private const string SCRNORMALITEMNAME = "gq_scp_putong";
    private const string CANNORMALPAGENAME = "gq_cvs_putong";
    private const string CANNORMALITEMNAME = "P_guanqia";
    private const string BTNNORMALRIGHTNAME = "P_Btn_right";
    private const string BTNNORMALLEFTNAME = "P_Btn_left";
    private const string CANAWARDNAME = "Cvs_award";
    private const string CANPATHNAME = "lujing";
    private const string TOGNORMALNAME = "putong";
    private const string TOGELITENAME = "jingying";
    private const string BTNCLOSENAME = "BtnClose";
    private const string CANAWARDITEMNAME = "awardItem";
    private const string UEGTOTALSTARNAME = "schedule";
    private const string LBLSTARNUMNAME = "star_number";
    private const string LBLTITLENAME = "biaotou";
    private const string LBLSTARNOWNUMNAME = "star_nownumber";
    private const string LBLSTARTOTALNUMNAME = "star_zongnumber";
    private const string IMGTITLENAME = "ImgTitle";
    private const string IMGEFFECT_JIESUONAME = "effect_jiesuo";
    private const string IMGEFFECT_CHESTNAME = "Img_baoxiang";
    private const string IMGEFFECT_BX = "EF_bx";
    #endregion

    #region 私有成员
    /// <summary>
    /// Child panels are created when a description or SD result response arrives and stay null
    /// otherwise; the Del methods dispose, detach and null them.
    /// </summary>
    MFUIFBPopUpPanel m_MFUIFBPopUpPanel = null;
    MFUIFBSDStartPanel m_MFUIFBSDStartPanel = null;
    /// <summary>
    /// One list helper per type, each bound to its own controls; a helper must be Init'd before
    /// SetCurrentPage or InitResult is called on it.
    /// </summary>
    MFUIFBNewLevelBigList m_MFUIFBNormalNewLevelBigList = new MFUIFBNewLevelBigList();
    MFUIFBNewLevelBigList m_MFUIFBEliteNewLevelBigList = new MFUIFBNewLevelBigList();
    MFUIFBAwardList m_MFUIFBAwardList = new MFUIFBAwardList();
    /// <summary>
    /// Set by FindCompment so that a repeated Init call skips the name lookups.
    /// </summary>
    bool m_bHasFindCompment = false;
    UERoot m_Root = null;
    UECanvas m_CanguanQian = null;
    UECanvas m_CanElite = null;
    UEScrollPan m_ScrEliteItem = null;
    UECanvas m_CanElitePage = null;
    UECanvas m_CanEliteItem = null;
    UETextButton m_BtnEliteRight = null;
    UETextButton m_BtnEliteLeft = null;
    UECanvas m_CanNormal = null;
    UEScrollPan m_ScrNormalItem = null;
    UECanvas m_CanNormalPage = null;
    UECanvas m_CanNormalItem = null;
    UETextButton m_BtnNormalRight = null;
    UETextButton m_BtnNormalLeft = null;
    UECanvas m_CanAward = null;
    UECanvas m_CanPath = null;
    UEToggleButton m_TogNormal = null;
    UEToggleButton m_TogElite = null;
    UETextButton m_BtnClose = null;
    UECanvas m_CanAwardItem = null;
    UEGauge m_UegTotalStar = null;
    UELabel m_LblTitle = null;
    UELabel m_LblStarNowNum = null;
    UEImageBox m_ImgTitle = null;
    UEImageBox m_ImgEffectJieSuo = null;

    UEImageBox m_ImgEffectChest = null;
    UEImageBox m_ImgEffectBX = null;
    /// <summary>
    /// True until that type's helper has been Init'd; Init clears the flag for the type it builds,
    /// so the first list response for the other type initializes the other helper.
    /// </summary>
    bool m_bIsEliteFirst = true;
    bool m_bIsNormalFirst = true;

    /// <summary>
    /// Animates the star gauge; PaintUegTotalStar configures it and Update advances it.
    /// </summary>
    MFUIValueAction m_MFUIValueAction = new MFUIValueAction();
    #endregion

    // 来源里记录上一次选择打开的副本类型，1普通 2精英
    private byte m_bPreFBType = 1;

    /// <summary>
    /// Currently shown type, 1 or 2; the toggle handlers compare against it to ignore a click on
    /// the type already shown.
    /// </summary>
    private byte m_Type = 1;
    #region 构造析构
    public MFUIFBPanel()
    {
        // LoadFile ends by calling Init, so controls are found and events subscribed as soon as
        // the panel is constructed.
        LoadFile();
    }
    #endregion

    #region 重载
    public override bool IsDynamicUI()
    {
        // 此界面加载完成产生一个动画，需要会持续Update
        return true;
    }

    public override bool IsFullScreen()
    {
        // 副本界面是全屏的
        return true;
    }

    public override uint GetID()
    {
        return 40130100u;
    }

    /// <summary>
    /// Casts use "as", so a control whose name is missing or whose type differs leaves its field
    /// null.
    /// </summary>
    protected override void FindCompment()
    {
        m_CanguanQian = m_Root.GetUI(CANGUANQIANAME) as UECanvas;
        m_CanElite = m_Root.GetUI(CANELITENAME) as UECanvas;
        m_ScrEliteItem = m_Root.GetUI(SCRELITEITEMNAME) as UEScrollPan;
        m_CanElitePage = m_Root.GetUI(CANELITEPAGENAME) as UECanvas;
        m_CanEliteItem = m_Root.GetUI(CANELITEITEMNAME) as UECanvas;
        m_BtnEliteRight = m_Root.GetUI(BTNELITERIGHTNAME) as UETextButton;
        m_BtnEliteLeft = m_Root.GetUI(BTNELITELEFTNAME) as UETextButton;
        m_CanNormal = m_Root.GetUI(CANNORMALNAME) as UECanvas;
        m_ScrNormalItem = m_Root.GetUI(SCRNORMALITEMNAME) as UEScrollPan;
        m_CanNormalPage = m_Root.GetUI(CANNORMALPAGENAME) as UECanvas;
        m_CanNormalItem = m_Root.GetUI(CANNORMALITEMNAME) as UECanvas;
        m_BtnNormalRight = m_Root.GetUI(BTNNORMALRIGHTNAME) as UETextButton;
        m_BtnNormalLeft = m_Root.GetUI(BTNNORMALLEFTNAME) as UETextButton;
        m_CanAward = m_Root.GetUI(CANAWARDNAME) as UECanvas;
        m_CanPath = m_Root.GetUI(CANPATHNAME) as UECanvas;
        m_TogNormal = m_Root.GetUI(TOGNORMALNAME) as UEToggleButton;
        m_TogElite = m_Root.GetUI(TOGELITENAME) as UEToggleButton;
        m_BtnClose = m_Root.GetUI(BTNCLOSENAME) as UETextButton;
        m_CanAwardItem = m_Root.GetUI(CANAWARDITEMNAME) as UECanvas;
        m_UegTotalStar = m_Root.GetUI(UEGTOTALSTARNAME) as UEGauge;
        m_LblStarNowNum = m_Root.GetUI(LBLSTARNOWNUMNAME) as UELabel;
        m_ImgTitle = m_Root.GetUI(IMGTITLENAME) as UEImageBox;
        m_ImgEffectJieSuo = m_Root.GetUI(IMGEFFECT_JIESUONAME) as UEImageBox;
        m_ImgEffectChest = m_Root.GetUI(IMGEFFECT_CHESTNAME) as UEImageBox;
        m_ImgEffectBX = m_Root.GetUI(IMGEFFECT_BX) as UEImageBox;
        m_bHasFindCompment = true;
    }

    public override void Dispose()
    {
        UnInit();
        Destory();
        base.Dispose();
    }

    /// <summary>
    /// Order matters: controls must be found before handlers are attached, and the title, gauge and
    /// lists are built from the cached responses before ClearFromPanelData runs at the end.
    /// </summary>
    public override void Init()
    {
        Debuger.Log("[MFUIFBPanel][Init]start");

        if (!m_bHasFindCompment)
        {
            FindCompment();
        }

        m_BtnClose.OnTouchClick = OnClick_Close;
        m_TogNormal.OnTouchBegin = OnClick_Normal;
        m_TogElite.OnTouchBegin = OnClick_Elite;
        m_BtnClose.SetSound("s_closezhicaidan", CommonUI.Node.DisplayStage.TouchType.TOUCH_CLICK);
        m_TogNormal.SetSound("s_biaoqian", CommonUI.Node.DisplayStage.TouchType.TOUCH_BEGIN);
        m_TogElite.SetSound("s_biaoqian", CommonUI.Node.DisplayStage.TouchType.TOUCH_BEGIN);
        // A showFlag of 1 shows the elite toggle; any other value hides it.
        if (GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo.showFlag != 1)
        {
            m_TogElite.Visible = false;
        }
        else
        {
            m_TogElite.Visible = true;
        }
        PanitTitle();
        PaintUegTotalStar();
        // Defaults to the normal view; the branch below may switch the toggles and fade to elite
        // instead.
        m_CanNormal.Visible = true;
        m_TogNormal.IsSelect = true;
        m_TogElite.IsSelect = false;
        // Type 1 builds the normal list; any other value builds the elite list and sets m_Type to
        // 2.
        if (GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo.type == 1)
        {
            m_MFUIFBNormalNewLevelBigList.Init(m_CanNormalItem, m_ScrNormalItem, m_CanNormalPage, m_BtnNormalRight, m_BtnNormalLeft, m_CanPath, m_ImgEffectJieSuo);
            m_MFUIFBNormalNewLevelBigList.InitResult();
            m_Type = 1;
            m_TogNormal.IsSelect = true;
            m_TogElite.IsSelect = false;
            ShowNormalUI();
            // Marks the normal helper as already Init'd so the next type 1 list response does not
            // Init it again.
            m_bIsNormalFirst = false;
        }
        else
        {
            m_MFUIFBEliteNewLevelBigList.Init(m_CanEliteItem, m_ScrEliteItem, m_CanElitePage, m_BtnEliteRight, m_BtnEliteLeft, m_CanPath, m_ImgEffectJieSuo);
            m_MFUIFBEliteNewLevelBigList.InitResult();
            m_Type = 2;
            m_TogNormal.IsSelect = false;
            m_TogElite.IsSelect = true;
            ShowEliteUI();
            m_bIsEliteFirst = false;
        }


        InitFBAwardList();
        FBSystem fbSys = GameSystem.GetInstance().GetFBSystem();

        // Each += here must match a -= in UnInit; delegates made from the same method and target
        // compare equal, so the removals there detach these handlers.
        fbSys.OnFBListResponse += new FBSystem.RecvOnFBListResponse(this.FBPanel_HandleFBListResponse);
        fbSys.OnFBAwardListResponse += new FBSystem.RecvOnFBAwardListResponse(this.FBPanel_HandleFBAwardListResponse);
        fbSys.OnFBDescriptionResponse += new FBSystem.RecvOnFBDescriptionResponse(this.FBPanel_HandleFBDescriptionResponse);
        fbSys.OnFBSDResultResponse += new FBSystem.RecvOnFBSDResultResponse(this.FBPanel_HandleFBSDResultResponse);
        fbSys.OnFBStarAwardResponse += new FBSystem.RecvOnFBStarAwardResponse(this.FBPanel_HandleFBStarAwardResponse);
        // This message takes the same path as a list response.
        Messenger.AddListener("MFUIFBNewLevelBigList", new Callback(FBPanel_HandleFBNewLevelBigList));

        // Called only after every read of the cached responses in this method.
        GameSystem.GetInstance().GetFBSystem().ClearFromPanelData();
        Debuger.Log("[MFUIFBPanel][Init]end");
    }

    /// <summary>
    /// Detaches touch handlers and the same event and message subscriptions added in Init; the list
    /// helpers and child panels are torn down separately in Destory.
    /// </summary>
    public override void UnInit()
    {
        Debuger.Log("[MFUIFBPanel][UnInit]start");
        m_BtnClose.OnTouchClick = null;
        m_TogNormal.OnTouchBegin = null;
        m_TogElite.OnTouchBegin = null;

        FBSystem fbSys = GameSystem.GetInstance().GetFBSystem();
        fbSys.OnFBListResponse -= new FBSystem.RecvOnFBListResponse(this.FBPanel_HandleFBListResponse);
        fbSys.OnFBAwardListResponse -= new FBSystem.RecvOnFBAwardListResponse(this.FBPanel_HandleFBAwardListResponse);
        fbSys.OnFBDescriptionResponse -= new FBSystem.RecvOnFBDescriptionResponse(this.FBPanel_HandleFBDescriptionResponse);
        fbSys.OnFBSDResultResponse -= new FBSystem.RecvOnFBSDResultResponse(this.FBPanel_HandleFBSDResultResponse);
        fbSys.OnFBStarAwardResponse -= new FBSystem.RecvOnFBStarAwardResponse(this.FBPanel_HandleFBStarAwardResponse);
        Messenger.RemoveListener("MFUIFBNewLevelBigList", new Callback(FBPanel_HandleFBNewLevelBigList));
        Debuger.Log("[MFUIFBPanel][UnInit]end");
    }

    protected override void Update(float delatTime)
    {
        base.Update(delatTime);
        // Advances the gauge animation by the frame time; the action's update and finish handlers
        // write the gauge percent.
        m_MFUIValueAction.onUpdate(delatTime);
    }
    #endregion

    #region 私有
    /// <summary>
    /// The root must be created and added before Init, because FindCompment looks controls up
    /// through m_Root.
    /// </summary>
    void LoadFile()
    {
        m_Root = (UERoot)UIEditor.Instance.CreateFromFile(ROOTMFUIFBPANEL);
        AddChild(m_Root);
        Init();
    }

    /// <summary>
    /// Releases the three list helpers first, then disposes and detaches any open child panels.
    /// </summary>
    void Destory()
    {
        m_MFUIFBNormalNewLevelBigList.UnInit();
        m_MFUIFBEliteNewLevelBigList.UnInit();
        m_MFUIFBAwardList.UnInit();

        DelMFUIFBPopUpPanel();
        DelMFUIFBSDStartPanel();
    }

    /// <summary>
    /// Both toggles stay disabled during the fade so a second switch cannot start mid-fade. Normal
    /// stays opaque underneath while elite fades from alpha 0 to 1 over 0.5 seconds, and the finish
    /// callback hides normal and re-enables the toggles.
    /// </summary>
    void ShowEliteUI()
    {
        m_TogElite.Enable = false;
        m_TogNormal.Enable = false;
        m_CanNormal.Visible = true;
        m_CanNormal.Alpha = 1.0f;
        m_CanElite.Visible = true;
        m_CanElite.Alpha = 0.0f;

        CommonUI.Action.FadeAction ecAction = new CommonUI.Action.FadeAction();
        ecAction.TargetAlpha = 1.0f;
        ecAction.ActionFinishCallBack = FadeInEliteNodeAnimationCallback;
        ecAction.Duration = 0.5f;

        // Add to UI
        m_CanElite.AddAction(ecAction);
    }

    /// <summary>
    /// Mirror of ShowEliteUI: elite stays opaque underneath while normal fades in from alpha 0, and
    /// FadeInNormalNodeAnimationCallback finishes the switch.
    /// </summary>
    void ShowNormalUI()
    {
        m_TogElite.Enable = false;
        m_TogNormal.Enable = false;
        m_CanElite.Visible = true;
        m_CanElite.Alpha = 1.0f;
        m_CanNormal.Alpha = 0.0f;
        m_CanNormal.Visible = true;

        CommonUI.Action.FadeAction ecAction = new CommonUI.Action.FadeAction();
        ecAction.TargetAlpha = 1.0f;
        ecAction.ActionFinishCallBack = FadeInNormalNodeAnimationCallback;
        ecAction.Duration = 0.5f;

        // Add to UI
        m_CanNormal.AddAction(ecAction);
    }

    /// <summary>
    /// Packs the big id, a small id of 0 and the type into a FromFBPanel and hands it to the FB
    /// system; the new list arrives later through OnFBListResponse and
    /// FBPanel_HandleFBListResponse.
    /// </summary>
    void BroadRequestFBlist(short fbBigId, byte type)
    {
        FromFBPanel fromPanelData = new FromFBPanel();
        fromPanelData.BigId = fbBigId;
        fromPanelData.SmallId = 0;
        fromPanelData.Fbtype = type;
        fromPanelData.FromPanel = FROMFBPANEL_TYPE.E_MIANCITYPANEL;
        //这块是广播一个消息去请求副本数据，先设置Fromfbdata，再广播处理
        GameSystem.GetInstance().GetFBSystem().HandleFromPanelOpenFB(fromPanelData);
    }

    /// <summary>
    /// Records the system's CurrentSDFBType before switching. Types 1 and 2 set the toggles, start
    /// the matching fade and, when isBroad is true, request that type's list; any other value
    /// changes nothing else.
    /// </summary>
    void SetFBBigItemType(byte type, bool isBroad)
    {
        m_bPreFBType = GameSystem.GetInstance().GetFBSystem().CurrentSDFBType;

        switch (type)
        {
            case 1:
                m_TogNormal.IsSelect = true;
                m_TogElite.IsSelect = false;
                ShowNormalUI();
                if (isBroad)
                {
                    // Uses pdid from the cached list response, so the request names the same big
                    // item under the newly chosen type.
                    BroadRequestFBlist(GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo.pdid, type);
                }
                break;
            case 2:
                m_TogNormal.IsSelect = false;
                m_TogElite.IsSelect = true;
                ShowEliteUI();
                if (isBroad)
                {
                    BroadRequestFBlist(GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo.pdid, type);
                }
                break;
        }
    }

    /// <summary>
    /// Loads the title image named by the cached response's pname from the title image folder with
    /// a png extension.
    /// </summary>
    void PanitTitle()
    {
        Image maintitle = MFUICommon.CreateImage(GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo.pname, "/dynamic/guanqia/biaotou/", ".png");
        m_ImgTitle.SetImage(maintitle, null);
    }

    /// <summary>
    /// The label always shows awardStar. A count of 0 sets the gauge empty. A needAnimShow other
    /// than 1 sets the ratio directly. Otherwise the gauge starts at oldTotalStar over totalStar
    /// and animates to awardStar over totalStar in 0.3 seconds; for example, 12, 18 and 30 animate
    /// from 0.4 to 0.6.
    /// </summary>
    void PaintUegTotalStar()
    {
        m_LblStarNowNum.Text = GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.awardStar.ToString();

        if (GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.count == 0)
        {
            m_UegTotalStar.Percent = 0.00f;
            return;
        }
        if (GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.needAnimShow != 1)
        {
            // Multiplying by 1.0f makes the division floating point, so 18 of 30 gives 0.6.
            m_UegTotalStar.Percent = GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.awardStar * 1.0f / GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.totalStar;
            return;
        }
        m_UegTotalStar.Percent = GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.oldTotalStar * 1.0f / GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.totalStar;
        m_MFUIValueAction.StartValue = m_UegTotalStar.Percent;
        m_MFUIValueAction.TargetValue = GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.awardStar * 1.0f / GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.totalStar;
        m_MFUIValueAction.Duration = 0.3f;
        m_MFUIValueAction.m_MFUIValueActionUpdateHandler = Handle_MFUIValueAction;
        m_MFUIValueAction.m_MFUIValueActionFinishHandler = Handle_MFUIFinishAction;
        m_MFUIValueAction.Init();
    }

    /// <summary>
    /// Clamps each animated value into 0 to 1 before it reaches the gauge; for example, 1.05 is
    /// drawn as 1.
    /// </summary>
    void Handle_MFUIValueAction(float deltaValue, int cirleNum)
    {
        if (deltaValue > 1.0F)
        {
            deltaValue = 1.0F;
        }
        else if (deltaValue < 0.0F)
        {
            deltaValue = 0.0F;
        }
        m_UegTotalStar.Percent = deltaValue;
    }

    /// <summary>
    /// Applies the same clamp to the final value, then releases the action through UnInit.
    /// </summary>
    void Handle_MFUIFinishAction(float deltaValue, int cirleNum)
    {
        if (deltaValue > 1.0F)
        {
            deltaValue = 1.0F;
        }
        else if (deltaValue < 0.0F)
        {
            deltaValue = 0.0F;
        }
        m_UegTotalStar.Percent = deltaValue;
        m_MFUIValueAction.UnInit();
    }
    #endregion

    #region 事件
    void OnClick_Close(CommonUI.Node.DisplayNode sender)
    {
        CloseSelf();
    }

    /// <summary>
    /// A click on the type already shown keeps its toggle selected and skips the fade and request.
    /// Otherwise m_Type is set before the switch.
    /// </summary>
    void OnClick_Normal(CommonUI.Node.DisplayNode sender)
    {
        if (m_Type == 1)
        {
            m_TogNormal.IsSelect = true;
            return;
        }
        m_Type = 1;
        SetFBBigItemType(1, true);
    }

    /// <summary>
    /// Same as OnClick_Normal, for type 2.
    /// </summary>
    void OnClick_Elite(CommonUI.Node.DisplayNode sender)
    {
        if (m_Type == 2)
        {
            m_TogElite.IsSelect = true;
            return;
        }

        m_Type = 2;
        SetFBBigItemType(2, true);
    }

    /// <summary>
    /// Runs when the elite fade ends: swaps the two canvases among m_CanguanQian's children, hides
    /// normal, and re-enables both toggles that ShowEliteUI disabled.
    /// </summary>
    void FadeInEliteNodeAnimationCallback(CommonUI.Action.IActionCompment sender)
    {
        m_CanguanQian.SwapChildren(m_CanElite, m_CanNormal);
        m_CanNormal.Visible = false;
        m_TogElite.Enable = true;
        m_TogNormal.Enable = true;
    }

    /// <summary>
    /// Mirror of the elite callback after normal has faded in.
    /// </summary>
    void FadeInNormalNodeAnimationCallback(CommonUI.Action.IActionCompment sender)
    {
        m_CanguanQian.SwapChildren(m_CanNormal, m_CanElite);
        m_CanElite.Visible = false;
        m_TogElite.Enable = true;
        m_TogNormal.Enable = true;
    }

    /// <summary>
    /// Branches on the system's CurrentSDFBType, not m_Type. Each helper is Init'd only on its
    /// first response, then SetCurrentPage and InitResult refresh it. Only the type 1 branch
    /// updates the elite toggle's visibility, and the title is repainted for any type.
    /// </summary>
    void FBPanel_HandleFBListResponse()
    {
        byte bSDFBtype = GameSystem.GetInstance().GetFBSystem().CurrentSDFBType;
        switch (bSDFBtype)
        {
            case 1:
                if (m_bIsNormalFirst)
                {
                    m_bIsNormalFirst = false;
                    m_MFUIFBNormalNewLevelBigList.Init(m_CanNormalItem, m_ScrNormalItem, m_CanNormalPage, m_BtnNormalRight, m_BtnNormalLeft, m_CanPath, m_ImgEffectJieSuo);
                }
                if (GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo.showFlag != 1)
                {
                    m_TogElite.Visible = false;
                }
                else
                {
                    m_TogElite.Visible = true;
                }
                m_MFUIFBNormalNewLevelBigList.SetCurrentPage();
                m_MFUIFBNormalNewLevelBigList.InitResult();
                break;
            case 2:
                if (m_bIsEliteFirst)
                {
                    m_bIsEliteFirst = false;
                    m_MFUIFBEliteNewLevelBigList.Init(m_CanEliteItem, m_ScrEliteItem, m_CanElitePage, m_BtnEliteRight, m_BtnEliteLeft, m_CanPath, m_ImgEffectJieSuo);
                }
                m_MFUIFBEliteNewLevelBigList.SetCurrentPage();
                m_MFUIFBEliteNewLevelBigList.InitResult();
                break;
        }

        PanitTitle();
    }

    /// <summary>
    /// The old award list is released before it is rebuilt, then the star gauge is repainted from
    /// the new response.
    /// </summary>
    void FBPanel_HandleFBAwardListResponse()
    {
        m_MFUIFBAwardList.UnInit();
        InitFBAwardList();
        PaintUegTotalStar();
    }

    /// <summary>
    /// Forwards the Messenger message to the list response handler.
    /// </summary>
    void FBPanel_HandleFBNewLevelBigList()
    {
        FBPanel_HandleFBListResponse();
    }

    /// <summary>
    /// Each description response opens a pop-up panel under the root.
    /// </summary>
    void FBPanel_HandleFBDescriptionResponse()
    {
        OpenMFUIFBPopUpPanel();
    }

    void FBPanel_HandleFBSDResultResponse()
    {
        OpenFBSDStartPanel();
    }

    /// <summary>
    /// Unlike the award list response, this rebuilds the award list without repainting the star
    /// gauge.
    /// </summary>
    void FBPanel_HandleFBStarAwardResponse()
    {
        //刷新挂节点
        m_MFUIFBAwardList.UnInit();
        InitFBAwardList();
    }

    /// <summary>
    /// A count of 0 hides the award canvas and leaves the helper un-Init'd. Otherwise the helper
    /// gets the award item canvas, the gauge, both chest effect images and the root.
    /// </summary>
    void InitFBAwardList()
    {
        bool bShowAward = GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.count != 0 ? true : false;
        if (bShowAward)
        {
            m_CanAward.Visible = true;
            m_MFUIFBAwardList.Init(m_CanAwardItem, m_UegTotalStar, m_ImgEffectChest, m_ImgEffectBX, m_Root);
            m_MFUIFBAwardList.InitResult();
        }
        else
        {
            m_CanAward.Visible = false;
        }
    }

    /// <summary>
    /// Creates the pop-up, adds it under the root, then runs InitUI before Show.
    /// </summary>
    void OpenMFUIFBPopUpPanel()
    {
        m_MFUIFBPopUpPanel = new MFUIFBPopUpPanel();
        m_Root.AddChild(m_MFUIFBPopUpPanel);
        m_MFUIFBPopUpPanel.InitUI();
        m_MFUIFBPopUpPanel.Show();
    }

    /// <summary>
    /// Dispose runs before RemoveFromParent(true). Resetting the field to null makes a later call,
    /// including the one in Destory, do nothing.
    /// </summary>
    void DelMFUIFBPopUpPanel()
    {
        if (m_MFUIFBPopUpPanel != null)
        {
            m_MFUIFBPopUpPanel.Dispose();
            m_MFUIFBPopUpPanel.RemoveFromParent(true);
            m_MFUIFBPopUpPanel = null;
        }
    }

    /// <summary>
    /// Creates the SD start panel the same way as the description pop-up: add under the root,
    /// InitUI, then Show.
    /// </summary>
    void OpenFBSDStartPanel()
    {
        m_MFUIFBSDStartPanel = new MFUIFBSDStartPanel();
        m_Root.AddChild(m_MFUIFBSDStartPanel);
        m_MFUIFBSDStartPanel.InitUI();
        m_MFUIFBSDStartPanel.Show();
    }

    /// <summary>
    /// Same teardown as DelMFUIFBPopUpPanel, for the SD start panel.
    /// </summary>
    void DelMFUIFBSDStartPanel()
    {
        if (m_MFUIFBSDStartPanel != null)
        {
            m_MFUIFBSDStartPanel.Dispose();
            m_MFUIFBSDStartPanel.RemoveFromParent(true);
            m_MFUIFBSDStartPanel = null;
        }
    }

    #endregion
}
