/*
 * Builds a full-screen mount panel from a GUI XML layout, wires its close, recharge and five tab
 * toggle buttons, and keeps the currency labels and per-tab red-dot hints current. The constructor
 * loads the layout, and Init then finds the controls and subscribes to currency and
 * map-button-hint events; UnInit, called from Dispose, removes those subscriptions. On open,
 * per-tab visibility flags show or hide the tabs, visible tabs are packed into the saved layout
 * positions, and tab id 1 is opened. Opening a tab selects the matching toggle, records the tab
 * type on the mounts system, and shows that type in one list child panel, which is created on
 * first use.
 */
using System.Collections.Generic;
using CommonUI;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUIMountsPanel:MFUIFormBase
{
    private UERoot mRoot;
    private UECanvas mShowLayer;
    private UETextButton mBtnClose;
    private UEToggleButton mTogDomes;
    private UEToggleButton mTogStar;
    private UELabel diamond;
    private UELabel bddiamond;
    private UELabel money;
    /// <summary>
    /// Parallel lists filled in the same order by FindCompment: btnTab holds the toggles, and
    /// mTogPos holds each toggle's original layout position, which serves as a slot for packing
    /// visible tabs.
    /// </summary>
    private List<UEToggleButton> btnTab = new List<UEToggleButton>();
    private List<Point2D> mTogPos = new List<Point2D>();

    private MFUIMountListPanel mMFUIMountListPanel;
    private MFUIMountDomesPanel mMFUIMountDomesPanel;
    private MFUIMountStarPanel mMFUIMountStarPanel;

    private MountsSystem mMountsSystem;
    private RegionUISystem mRegionUISystem;
    /// <summary>
    /// Red-dot images Img_tixing1 to Img_tixing5, indexed by a tab's position among the visible
    /// tabs, not by its tab type.
    /// </summary>
    private List<UEImageBox> xiaohongdians = new List<UEImageBox>();

    private string cRoothPathName = "/ui_edit/xml/mount/UI_mountmain.gui.xml";
    private string cShowLayerName = "Cvs_xianshiquyu";
    private string cBtnCloseName = "btn_close";
    private string cRideButtonName = "Btn_chengqi";
    private string cTogXunYangName = "Tbtn_xunyang";
    private string cTogXinJieName = "Tbtn_xingjie";

    /// <summary>
    /// Set on every OnTabOpen with a defined id and mirrored to the mounts system.
    /// </summary>
    public kMountTable mMountsPanelType = kMountTable.kMountDomes;

    public MFUIMountsPanel()
    {
        // Because the layout loads here, Init runs and subscribes to system events as soon as the
        // panel is constructed.
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        AddChild(mRoot);
        Init();
    }
    private void OnClickRecharge(DisplayNode sender)
    {
        uint vipformID = MFUIConstant.UI_ID_VIPPanel;
        MFUIMgr.OpenUIPanel(vipformID);
    }
    public override bool IsFullScreen()
    {
        return true;
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_MountsPanel;
    }

    protected override void BeginTutoial()
    {

    }

    #region Base
    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        // Flag i drives btnTab[i]; flags past index 4 fall to SetBtnTag's default and are ignored,
        // and tabs with no flag keep their current visibility.
        for (int index = 0; index < tabSwitch.Length; ++index)
        {
            SetBtnTag(index, tabSwitch[index]);
        }

        // Must follow the visibility pass so that only visible tabs take slots and red dots.
        ResetButtonPosition();
        OpenTab(1u);
    }

    public override void Init()
    {
        Debuger.Log("[MFUIMountsPanel][Init]start");
        FindCompment();

        CharacterSystem cs = GameSystem.GetGameSystem<CharacterSystem>();
        cs.OnCurrencyNotify += HandleChangeMoney;
        // Called once directly so the labels show current amounts before the first currency
        // notification arrives.
        HandleChangeMoney();

        mMountsSystem = GameSystem.GetGameSystem<MountsSystem>();
        mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        // The system reference is kept so UnInit can unsubscribe from the same instance.
        mRegionUISystem.OnUpdateMapButtonHint += UpdateMapButtonNotifyEvent;
    }

    protected override void FindCompment()
    { 
        money = mRoot.GetUI("Txt_jinbishuzhi") as UELabel;
        diamond = mRoot.GetUI("Txt_zuanshishuzhi") as UELabel;
        bddiamond = mRoot.GetUI("Txt_Bzuanshishuzhi") as UELabel;

        mRoot.GetUI("btn_recharge").OnTouchClick = OnClickRecharge;

        mBtnClose = mRoot.GetUI(cBtnCloseName) as UETextButton;
        mBtnClose.OnTouchClick = OnClick_Close;

        mShowLayer = mRoot.GetUI(cShowLayerName) as UECanvas;

        mTogDomes = mRoot.GetUI(cTogXunYangName) as UEToggleButton;
        mTogDomes.OnTouchBegin = onTabClick;
        // UserData carries the kMountTable value that onTabClick and OnTabOpen cast back, so every
        // tab must store one here.
        mTogDomes.UserData = kMountTable.kMountDomes;
        mTogDomes.IsSelect = false;
        // Add order (domes, skill, star, form, book) must match SetBtnTag's indexes 0 to 4 and the
        // order of the tabSwitch flags.
        btnTab.Add(mTogDomes);
        Point2D posDomes = new Point2D(mTogDomes.X, mTogDomes.Y);
        mTogPos.Add(posDomes);

        UEToggleButton mTogSkill = mRoot.GetUI("Tbtn_jineng") as UEToggleButton;
        mTogSkill.OnTouchBegin = onTabClick;
        mTogSkill.UserData = kMountTable.kMountSkill;
        mTogSkill.IsSelect = false;
        btnTab.Add(mTogSkill);
        Point2D posSkill = new Point2D(mTogSkill.X, mTogSkill.Y);
        mTogPos.Add(posSkill);
        
        mTogStar = mRoot.GetUI(cTogXinJieName) as UEToggleButton;
        mTogStar.OnTouchBegin = onTabClick;
        mTogStar.UserData = kMountTable.kMountStar;
        mTogStar.IsSelect = false;
        btnTab.Add(mTogStar);
        Point2D posStar = new Point2D(mTogStar.X, mTogStar.Y);
        mTogPos.Add(posStar);

        UEToggleButton mTogForm = mRoot.GetUI("Tbtn_huanzhen") as UEToggleButton;
        mTogForm.OnTouchBegin = onTabClick;
        mTogForm.UserData = kMountTable.kMountForm;
        mTogForm.IsSelect = false;
        btnTab.Add(mTogForm);
        Point2D posForm = new Point2D(mTogForm.X, mTogForm.Y);
        mTogPos.Add(posForm);

        UEToggleButton mTogBook = mRoot.GetUI("Tbtn_tujian") as UEToggleButton;
        mTogBook.OnTouchBegin = onTabClick;
        mTogBook.UserData = kMountTable.kMountBook;
        mTogBook.IsSelect = false;
        btnTab.Add(mTogBook);
        Point2D posBook = new Point2D(mTogBook.X, mTogBook.Y);
        mTogPos.Add(posBook);

        //按钮小红点
        xiaohongdians.Clear();
        // One red dot per slot, all hidden until ShowFuncTip decides.
        for (int index = 0; index < 5; ++index)
        {
            UEImageBox hdImageBox = mRoot.GetUI("Img_tixing" + (index + 1)) as UEImageBox;
            hdImageBox.Visible = false;

            xiaohongdians.Add(hdImageBox);
        }
    }

    private void HandleChangeMoney()
    {
        diamond.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));
        bddiamond.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
        money.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
    }

    private void OnClick_Close(DisplayNode sender)
    {
        CloseSelf();
    }

    private void onTabClick(DisplayNode sender)
    {
        UEToggleButton tab = sender as UEToggleButton;
        // OnTabOpen recomputes every toggle's selection from the tab id anyway, so this only gives
        // immediate feedback.
        tab.IsSelect = true;
        kMountTable panelType = (kMountTable)tab.UserData;
        OpenTab((uint)panelType);
    }

    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {
        for (int i = 0; i < btnTab.Count; ++i)
        {
            // Example: if tabId equals the star value, only the star toggle stays selected;
            // because this runs before the IsDefined check, an undefined id deselects every
            // toggle.
            btnTab[i].IsSelect = tabId == (uint)btnTab[i].UserData;
        }
        // An undefined id returns here, so the current tab type and the child panel stay as they
        // were.
        if (false == System.Enum.IsDefined(typeof(kMountTable), tabId))
        {
            return;
        }
        mMountsPanelType = (kMountTable)tabId;
        mMountsSystem.CurrentEnterMountsPanelType = mMountsPanelType;
        // A single list panel is reused for all tab types, so the mount list is requested only
        // when that panel is first created.
        if (null == mMFUIMountListPanel)
        {
            mMFUIMountListPanel = new MFUIMountListPanel();
            mMFUIMountListPanel.SetParent(this);
            mShowLayer.AddChild(mMFUIMountListPanel);
            mMountsSystem.RequestMountsList();
        }
        mMFUIMountListPanel.ShowChild(mMountsPanelType);
    }

    //通知
    public void UpdateMapButtonNotifyEvent()
    {
        UpdateMapButton();
    }
    //刷新界面相关按钮的红点提示
    private void UpdateMapButton()
    {
        int index = 0;
        // The index counts only visible buttons so that the hint for the nth visible tab lands on
        // the nth red dot; with skill hidden, the star hint goes to Img_tixing2.
        foreach (var btn in btnTab)
        {
            if (btn.Visible)
            {
                kMountTable panelType = (kMountTable)btn.UserData;
                ShowFuncTip(panelType, index);
                index++;
            }
            
        }
    }

    public void ResetButtonPosition()
    {
        int index = 0;
        for (int i = 0; i < btnTab.Count; ++i)
        {
            var btn = btnTab[i];
            if (btn.Visible)
            {
                // Example: with skill hidden, star moves to skill's original spot, form to star's,
                // and book to form's, which leaves the last slot empty.
                btn.SetLocation(mTogPos[index].x, mTogPos[index].y);
                kMountTable panelType = (kMountTable)btn.UserData;
                ShowFuncTip(panelType, index);

                ++index;
            }
        }
    }

    private void ShowFuncTip(kMountTable panelType, int index)
    {
        // Preset so that a type with no matching case still checks the domes hint.
        string funcName = "tab_mountDomes";
        switch (panelType)
        {
            case kMountTable.kMountDomes:
                funcName = "tab_mountDomes";
                break;
            case kMountTable.kMountSkill:
                funcName = "tab_mountSkill";
                break;
            case kMountTable.kMountStar:
                funcName = "tab_mountStar";
                break;
            case kMountTable.kMountForm:
                funcName = "tab_mountForm";
                break;
            case kMountTable.kMountBook:
                funcName = "tab_mountBook";
                break;
        }
        RegionUISystem regionSystem = GameSystem.GetGameSystem<RegionUISystem>();
        // The hint name is looked up by tab type, but the result is shown on the slot index passed
        // in.
        bool ishit = regionSystem.IsNormalHit(funcName);
        xiaohongdians[index].Visible = ishit;
    }

    public void SetBtnTag(int tag, bool isShow)
    {
        // Tags outside 0 to 4 change nothing.
        switch (tag)
        {
            case 0:  //训养
                btnTab[0].Visible = isShow;
                break;
            case 1:  //技能
                btnTab[1].Visible = isShow;
                break;
            case 2:  //星阶
                btnTab[2].Visible = isShow;
                break;
            case 3: //幻阵
                btnTab[3].Visible = isShow;
                break;
            case 4:  //图鉴
                btnTab[4].Visible = isShow;
                break;
            default:
                break;
        }
    }

    public override void Dispose()
    {
        // Subscriptions and the child panel are released before the base class tears down the
        // panel.
        UnInit();
        base.Dispose();
    }

    public override void UnInit()
    {
        Debuger.Log("[MFUIMountsPanel][UnInit]start");
        CharacterSystem cs = GameSystem.GetGameSystem<CharacterSystem>();
        // Mirrors the subscriptions made in Init so these systems stop calling into the disposed
        // panel.
        cs.OnCurrencyNotify -= HandleChangeMoney;
        if (null != mMFUIMountListPanel)
        {
            // Clearing the field means a later OnTabOpen would create a new list panel and request
            // the mount list again.
            mMFUIMountListPanel.RemoveFromParent(true);
            mMFUIMountListPanel = null;
        }

        mRegionUISystem.OnUpdateMapButtonHint -= UpdateMapButtonNotifyEvent;

        // Resets the tab type shared on the mounts system to its default, domes, while the panel
        // is closed.
        mMountsSystem.CurrentEnterMountsPanelType = kMountTable.kMountDomes;
        mMountsSystem = null;

        mTogDomes.IsSelect = false;
        mTogStar.IsSelect = false;
        mTogDomes.OnTouchBegin = null;
        mTogStar.OnTouchBegin = null;
        mBtnClose.OnTouchClick = null;
        // Emptying these lists means that FindCompment, when run again through Init, rebuilds them
        // from scratch instead of appending to them.
        btnTab.Clear();
        mTogPos.Clear();
        xiaohongdians.Clear();
    }
    #endregion
}
