/*
 * Shows a ranking board: it loads a GUI layout, wires five rank-type toggle tabs and two range
 * buttons, asks RankingListSystem for ranking data, and shows the entries in a scroll pane that
 * reuses a small pool of cloned row canvases. A tab click goes through OpenTab to OnTabOpen, which
 * sets the column headers and sends a request. The answer comes back through
 * OnEnterRankListHandler and goes to InitPageContent and then CreateSrollPan, and rows are filled
 * as they scroll into view. Worship answers lower the remaining worship count and update the
 * selected row. Name clicks go through TeamSystem, which answers with a touch menu.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Loader;
using CommonUI.Node;
using CommonUI.UI;
using Assets.Scripts.Game.RankingList.Entity;
using Talnenia.Net;

public class MFUIRankingListPanel : MFUIFormBase
{
    private UERoot mRoot;
    private UEScrollPan scrollPan;
    /// <summary>
    /// Size of the row pool built in InInScrollPan, so at most this many rows can be bound to the
    /// scroll pane at once.
    /// </summary>
    private short PAGE_COUNT = 8;
    private List<UEToggleButton> btnTab = new List<UEToggleButton>();
    /// <summary>
    /// Original tab positions in btnTab order, taken in FindCompment; ResetButtonPosition uses them
    /// as slots to pack the visible tabs into.
    /// </summary>
    private List<Point2D> mTogPos = new List<Point2D>();
    private UELabel[] lbParam = new UELabel[5];
    private UECanvas rankSingletion;
    private UELabel lbRankLabel;
    private UELabel lbWeiShangBan;
    private UELabel lbRefershTime;
    private UETextButton btnClose;
    private UETextButton btnViewKF;
    private UETextButton btnViewBF;
    /// <summary>
    /// Column header texts, 5 by 5, where the row is the rank type minus one; filled in Init from
    /// the game dictionary.
    /// </summary>
    private string[,] menuTitle;
    private RankingListResponse mRankingListResponse;
    private List<RankingEntity> rankListData;
    /// <summary>
    /// Free rows not currently shown in the scroll pane; OnEnterBounds takes from the front and
    /// OnExitBounds puts rows back.
    /// </summary>
    private List<RankSingletion> rankSingletionList = new List<RankSingletion>();
    /// <summary>
    /// Every pooled row, shown or free; ChangeWorShip uses it to reach rows that are not on screen.
    /// </summary>
    private List<RankSingletion> mrankSingletionListAll = new List<RankSingletion>();
    private UECanvas effNoData;
    private UEImageBox effWaitImg;
    /// <summary>
    /// SetMenuTitle uses (int)currentTab - 1 as the row of menuTitle, so only tab values 1 to 5
    /// stay inside the 5-row table.
    /// </summary>
    public kRankType currentTab = kRankType.Level;
    public kRangeType currentRange = kRangeType.BF;
    public short myCurRank;
    public RankingListSystem mRankingListSystem;
    private RankSingletion mSelectedRankSing;
    private TeamSystem mTeamSystem;
    private string mRoleName = string.Empty;

    public MFUIRankingListPanel()
        : base()
    {
        // The layout must exist before FindCompment looks up its children, and FindCompment must
        // run before Init, which clones the row template and writes the header labels.
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/paihangbang/paihangbang.gui.xml") as UERoot;
        AddChild(mRoot);
        FindCompment();
        Init();
    }

    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        // A null tabSwitch keeps the current tab visibility and positions.
        if (tabSwitch != null)
        {
            for (int i = 0; i < tabSwitch.Length; i++)
            {
                // Indexes above 4 fall through SetBtnTag's switch and change nothing.
                SetBtnTag(i, tabSwitch[i]);
            }

            // Visibility may have changed, so visible tabs are packed into the saved slots again.
            ResetButtonPosition();
        }

        // Tab id 1 goes to OnTabOpen, which only loads data if 1 is a defined kRankType.
        OpenTab(1);
        base.OnPanelOpen(tabSwitch);
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_RankingListPanel;
    }

    protected override void CloseSelf()
    {
        MFUIMgr.CloseUIPanel(GetID());
    }

    private void addEventListener()
    {
        // removeEventListener detaches with new delegate instances; C# removes a handler by
        // matching target and method, so this works.
        mRankingListSystem.OnEnterRankListHandler += new RankingListSystem.OnEnterRankListEventHandler(OnEnterRankListHandler);
        mRankingListSystem.OnEnterWorshipHandler += new RankingListSystem.OnEnterWorshipEventHandler(OnReceiveWorShipHandler);
        // mTeamSystem is only set here, so removeEventListener and OnName_Click need this method
        // to have run first.
        mTeamSystem = GameSystem.GetGameSystem<TeamSystem>();
        mTeamSystem.OnTouchMenuHandler += new TeamSystem.TouchMenuEventHandler(TouchMenuHandler);
    }

    private void removeEventListener()
    {
        mRankingListSystem.OnEnterRankListHandler -= new RankingListSystem.OnEnterRankListEventHandler(OnEnterRankListHandler);
        mRankingListSystem.OnEnterWorshipHandler -= new RankingListSystem.OnEnterWorshipEventHandler(OnReceiveWorShipHandler);
        mTeamSystem.OnTouchMenuHandler -= new TeamSystem.TouchMenuEventHandler(TouchMenuHandler);
    }

    protected override void FindCompment()
    {
        UEToggleButton tbtn_jsdj = mRoot.GetUI("Tbtn_jsdj") as UEToggleButton;
        // UserData holds the rank type; onTabClick casts it to a tab id and OnTabOpen compares
        // each toggle's UserData with that id to pick the selected one.
        tbtn_jsdj.UserData = kRankType.Level;
        tbtn_jsdj.OnTouchBegin = onTabClick;
        btnTab.Add(tbtn_jsdj);
        Point2D tbtn_jsdj_Pos = new Point2D(tbtn_jsdj.X, tbtn_jsdj.Y);
        mTogPos.Add(tbtn_jsdj_Pos);

        UEToggleButton tbtn_jszl = mRoot.GetUI("Tbtn_jszl") as UEToggleButton;
        tbtn_jszl.UserData = kRankType.Battle;
        tbtn_jszl.OnTouchBegin = onTabClick;
        btnTab.Add(tbtn_jszl);
        Point2D tbtn_jszl_Pos = new Point2D(tbtn_jszl.X, tbtn_jszl.Y);
        mTogPos.Add(tbtn_jszl_Pos);

        UEToggleButton tbtn_jszj = mRoot.GetUI("Tbtn_jszj") as UEToggleButton;
        tbtn_jszj.UserData = kRankType.Standing;
        tbtn_jszj.OnTouchBegin = onTabClick;
        btnTab.Add(tbtn_jszj);
        Point2D tbtn_jszj_Pos = new Point2D(tbtn_jszj.X, tbtn_jszj.Y);
        mTogPos.Add(tbtn_jszj_Pos);

        UEToggleButton tbtn_ghdj = mRoot.GetUI("Tbtn_ghdj") as UEToggleButton;
        tbtn_ghdj.UserData = kRankType.GuildLevel;
        tbtn_ghdj.OnTouchBegin = onTabClick;
        btnTab.Add(tbtn_ghdj);
        Point2D tbtn_ghdj_Pos = new Point2D(tbtn_ghdj.X, tbtn_ghdj.Y);
        mTogPos.Add(tbtn_ghdj_Pos);

        UEToggleButton tbtn_ghzj = mRoot.GetUI("Tbtn_ghzj") as UEToggleButton;
        tbtn_ghzj.UserData = kRankType.GuildStanding;
        tbtn_ghzj.OnTouchBegin = onTabClick;
        btnTab.Add(tbtn_ghzj);
        Point2D tbtn_ghzj_Pos = new Point2D(tbtn_ghzj.X, tbtn_ghzj.Y);
        mTogPos.Add(tbtn_ghzj_Pos);

        string imgTitle = "Img_neirong";
        // Labels Img_neirong1 to Img_neirong5 are the five column headers that SetMenuTitle fills.
        for (int i = 0; i < 5; i++)
        {
            lbParam[i] = mRoot.GetUI(imgTitle + (i + 1)) as UELabel;
        }
        // Cvs_1st is the row template; it is hidden and cloned for the pool, and its size sets the
        // scroll pane cell size.
        rankSingletion = mRoot.GetUI("Cvs_1st") as UECanvas;
        lbRankLabel = mRoot.GetUI("Txt_wodemingci") as UELabel;
        lbWeiShangBan = mRoot.GetUI("Txt_weishangbang") as UELabel;
        // Stays hidden until updateCurrentRank reports rank 0.
        lbWeiShangBan.Visible = false;
        lbRefershTime = mRoot.GetUI("Txt_shuaxin") as UELabel;

        effNoData = mRoot.GetUI("Cvs_meishuju") as UECanvas;
        effWaitImg = mRoot.GetUI("Eff_wait") as UEImageBox;

        btnViewKF = mRoot.GetUI("Btn_kuafu") as UETextButton;
        btnViewBF = mRoot.GetUI("Btn_benfu") as UETextButton;
        btnViewKF.OnTouchClick = OnBtnViewKF;
        btnViewBF.OnTouchClick = OnBtnViewBF;

        btnClose = mRoot.GetUI("Btn_close") as UETextButton;
        btnClose.OnTouchClick = OnBtn_Close;
    }

    /// <summary>
    /// 初始化滚动条
    /// </summary>
    private void InInScrollPan()
    {
        // The template is hidden; only its clones are shown.
        rankSingletion.Visible = false;
        for (uint i = 0; i < PAGE_COUNT; i++)
        {
            RankSingletion rankSingletion2 = new RankSingletion((UECanvas)rankSingletion.Clone(), this);
            mrankSingletionListAll.Add(rankSingletion2);
        }
        // The free list and the full list start with the same row instances.
        mrankSingletionListAll.ForEach((RankSingletion i) =>
        {
            rankSingletionList.Add(i);
        });
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {       
        mRankingListSystem = GameSystem.GetGameSystem<RankingListSystem>();
        addEventListener();        
        InInScrollPan();

        // One row per rank type, and each entry is a dictionary index for one column header; for
        // example, row 1 column 2 is 4, so menuTitle[1,2] gets dictionary entry 4.
        int[,] rankParameter = new int[,]{
            {1,2,3,4,5},
            {1,2,4,3,5},
            {1,2,6,7,0},
            {1,8,9,10,11},
            {1,2,12,7,0}
        };

        menuTitle = new string[5, 5];

        for (int x = 0; x < 5; x++)
        {
            for (int j = 0; j < 5; j++)
            {
                int index = rankParameter[x, j];
                menuTitle[x, j] = ItemManager.getInstance.gameDictMap.getValue("rankParameter", "gameDictMap1").getValue(index, "gameDictMap2");
            }
        }
        
        //获取限制次数
        string cishu = ItemManager.getInstance.gameConfigMap.getValue("rankingsInteractTimes", "gameConfigMap").gameConfigValue;
        
        // Shows the headers for the default tab before any data arrives.
        SetMenuTitle();
    }

    public void updateCurrentRank(int rankValue, string refershTime)
    {
        // Rank 0 means the player is not on the list, so the "not ranked" label takes the place of
        // the number; rank 12 instead shows "12".
        if (rankValue == 0)
        {
            lbWeiShangBan.Visible = true;
            lbRankLabel.Visible = false;
        }
        else
        {
            lbWeiShangBan.Visible = false;
            lbRankLabel.Visible = true;
            lbRankLabel.Text = rankValue.ToString();
        }
        lbRefershTime.Text = refershTime;
    }

    private void onTabClick(DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;
        // Casting the rank type to uint gives the tab id that OnTabOpen matches against each
        // toggle's UserData.
        btn.IsSelect = true;
        kRankType i = (kRankType)btn.UserData;
        OpenTab((uint)i);
    }    

    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {
        foreach (UEToggleButton btn in btnTab)
        {
            // Exactly the toggles whose UserData equals tabId are selected; all others are
            // cleared.
            btn.IsSelect = (tabId == (uint)btn.UserData);
        }
        // Ids outside kRankType only update the toggles and send no request.
        if (Enum.IsDefined(typeof(kRankType), tabId))
        {
            currentTab = (kRankType)tabId;
            SetMenuTitle();
            doRefreshDate();
        }
    }

    private void SetMenuTitle()
    {
        // For example, a tab value of 3 reads row 2, the headers looked up from {1,2,6,7,0}.
        int x = (int)currentTab - 1;
        for (int j = 0; j < 5; j++)
        {
            string text = menuTitle[x, j];
            // A missing dictionary value shows as a blank header.
            if (string.IsNullOrEmpty(text))
            {
                text = string.Empty;
            }
            lbParam[j].Text = text;
        }
    }

    public void SetRankSingletion(RankSingletion selected)
    {
        mSelectedRankSing = selected;
    }

    private void ChangeWorShip(WorshipGodResponse response)
    {
        // The stored response is changed in place, so GetWorkshipTimes and GetWorkshipRoleIds show
        // the new count and role list at once; this needs a ranking response to have arrived
        // first.
        mRankingListResponse.workshipTimes--;
        mRankingListResponse.workshipRoleIds.Add(response.roleId);

        // At zero remaining, the worship buttons are hidden on every pooled row, including rows
        // that are off screen.
        if (mRankingListResponse.workshipTimes == 0)
        {
            foreach (RankSingletion rankSing in mrankSingletionListAll)
            {
                rankSing.HideButton();
            }
        }

        // The row set through SetRankSingletion is the one that gets the new popularity.
        if (mSelectedRankSing != null)
        {
            mSelectedRankSing.ChangeWorkShop(response.popularity);
        }
    }

    private void doRefreshDate()
    {
        // Both indicators are cleared while the request is pending; CreateSrollPan sets them again
        // when the answer arrives.
        effWaitImg.Visible = false;
        effNoData.Visible = false;
        mRankingListSystem.RequestRankingList((byte)currentTab, (byte)currentRange);
    }

    private void CreateSrollPan(RankingListResponse rankingListRes)
    {
        rankListData = rankingListRes.rankList;
        // The first answer sets up the pane with one column of template-sized cells; later answers
        // only reset the row count.
        if (scrollPan == null)
        {
            scrollPan = mRoot.GetUI("Scp_paihang") as UEScrollPan;
            scrollPan.OnChildEnterBounds = OnEnterBounds;
            scrollPan.OnChildExitBounds = OnExitBounds;
            scrollPan.Initialize(rankSingletion.Width, rankSingletion.Height, rankListData.Count, 1);
        }
        else
        {
            scrollPan.SetRows(rankListData.Count, true);
        }

        effWaitImg.Visible = false;
        effNoData.Visible = false;
        // completeType 1 shows the wait image; any other type with an empty list shows the no-data
        // canvas.
        if (rankingListRes.completeType == 1)
        {
            effWaitImg.Visible = true;
        }
        else if (rankingListRes.completeType != 1 && rankListData.Count == 0)
        {
            effNoData.Visible = true;
        }
        else
        {
            effNoData.Visible = false;
        }

        updateCurrentRank(rankingListRes.curRank, rankingListRes.refreshTime);
    }

    public int GetWorkshipTimes()
    {
        if (mRankingListResponse != null)
        {
            return mRankingListResponse.workshipTimes;
        }

        return 0;
    }

    public List<long> GetWorkshipRoleIds()
    {
        if (mRankingListResponse != null)
        {
            // This is the response's own list, so roles added by ChangeWorShip appear here; with
            // no response yet, a fresh empty list is returned.
            return mRankingListResponse.workshipRoleIds;
        }

        return new List<long>();
    }

    private DisplayNode OnEnterBounds(int gx, int gy)
    {
        // Takes the first free row and binds it to entry gy. It returns null when the pool is
        // empty or gy is past the data; for example, with 20 entries and a pool of 8, only 8 rows
        // are bound at any time.
        if (rankSingletionList.Count > 0 && gy < rankListData.Count)
        {
            RankSingletion item = rankSingletionList[0];
            rankSingletionList.RemoveAt(0);
            item.setData(rankListData[gy]);
            return item;
        }
        return null;
    }

    private void OnExitBounds(int gx, int gy, DisplayNode obj)
    {
        RankSingletion item = obj as RankSingletion;
        // A row leaving view goes back into the free pool for reuse.
        rankSingletionList.Add(item);
    }

    private void InitPageContent(RankingListResponse rankingData)
    {
        // The response is kept for the worship bookkeeping; CreateSrollPan works out the indicator
        // flags set below again.
        mRankingListResponse = rankingData;
        myCurRank = rankingData.curRank;
        if (rankingData.completeType == 1)
        {
            effWaitImg.Visible = true;
            effNoData.Visible = false;
        }
        else
        {
            effWaitImg.Visible = false;
            effNoData.Visible = false;
        }

        CreateSrollPan(rankingData);
    }

    public void OnEnterRankListHandler(RankingListResponse response)
    {
        // Only answers whose Opt() is 0 are shown; others are ignored.
        if (response.Opt() == 0)
        {
            InitPageContent(response);
        }
    }

    public void OnReceiveWorShipHandler(WorshipGodResponse response)
    {
        if (response.Opt() == 0)
        {
            ChangeWorShip(response);
        }
    }

    private void OnBtnViewKF(DisplayNode sender)
    {
        // Only the button for the other range stays visible, and then the list is requested again
        // for the new range.
        btnViewKF.Visible = false;
        btnViewBF.Visible = true;
        currentRange = kRangeType.KF;

        doRefreshDate();
    }

    private void OnBtnViewBF(DisplayNode sender)
    {
        btnViewKF.Visible = true;
        btnViewBF.Visible = false;
        currentRange = kRangeType.BF;

        doRefreshDate();
    }

    private void OnBtn_Close(DisplayNode sender)
    {
        CloseSelf();
        RegionAPI.DlgClose(null);
    }

    public Image GetImage(string name)
    {
        AbstractLoader loader = CommonUI.Editor.UIEditor.Instance.AddImage(name);
        // For example, the name "x" loads editor-root/dynamic/paihangbang/x.png.
        string image = CommonUI.Editor.UIEditor.Instance.GetRoot() + "/dynamic/paihangbang/" + name + ".png";
        Image img = loader.GetImage(image);
        return img;
    }

    public override void Dispose()
    {
        // Handlers are detached first so later server events do not reach the torn-down panel.
        removeEventListener();
        mRoot = null;
        menuTitle = null;

        if (btnClose != null)
        {
            btnClose.OnTouchClick = null;
            btnClose = null;
        }

        if (btnTab != null)
        {
            foreach (UEToggleButton btn in btnTab)
            {
                btn.OnTouchClick = null;
            }

            btnTab.Clear();
            btnTab = null;
        }

        mTogPos.Clear();

        if (scrollPan != null)
        {
            scrollPan.Dispose();
            scrollPan = null;
        }

        if (rankSingletion != null)
        {
            rankSingletion.RemoveFromParent(false);
            rankSingletion.Dispose();
            rankSingletion = null;
        }

        if (rankListData != null)
        {
            rankListData.Clear();
            rankListData = null;
        }

        if (rankSingletionList != null)
        {
            // Rows in the free list are detached from their parent and disposed.
            for (int i = 0; i < rankSingletionList.Count; i++)
            {
                rankSingletionList[i].RemoveFromParent(false);
                rankSingletionList[i].Dispose();
                rankSingletionList[i] = null;
            }

            rankSingletionList.Clear();
            rankSingletionList = null;
        }

        base.Dispose();
    }

    public void ResetButtonPosition()
    {
        // Visible tabs take the saved slots in order; if tab 0 is hidden, tab 1 moves to slot 0,
        // tab 2 to slot 1, and so on.
        int currentIndex = 0;

        for (int i = 0; i < btnTab.Count; i++)
        {
            var togBtn = btnTab[i];

            if (togBtn.Visible)
            {
                togBtn.SetLocation(mTogPos[currentIndex].x, mTogPos[currentIndex].y);
                currentIndex++;
            }
        }
    }

    public void SetBtnTag(int tag, bool isShow)
    {
        // The visibility set from isShow is then replaced by the overload's function-switch check,
        // so the tab finally shows only when that function is turned on.
        switch (tag)
        {
            case 0:
                btnTab[0].Visible = isShow;
                SetBtnTag(kRankFuncId.kLevelId);
                break;

            case 1:
                btnTab[1].Visible = isShow;
                SetBtnTag(kRankFuncId.kBattleId);
                break;

            case 2:
                btnTab[2].Visible = isShow;
                SetBtnTag(kRankFuncId.kStandingId);
                break;

            case 3:
                btnTab[3].Visible = isShow;
                SetBtnTag(kRankFuncId.kGuildLvId);
                break;

            case 4:
                btnTab[4].Visible = isShow;
                SetBtnTag(kRankFuncId.kGuildStId);
                break;
        }
    }

    private void SetBtnTag(kRankFuncId openFunId)
    {
        var sys = GameSystem.GetGameSystem<RegionUISystem>();
        // Asks RegionUISystem whether the function id tied to this tab is turned on, and uses the
        // answer as the tab's visibility.
        bool isVisible = sys.IsTurnOn((int)openFunId);

        switch (openFunId)
        {
            case kRankFuncId.kLevelId:
                btnTab[0].Visible = isVisible;
                break;
            case kRankFuncId.kBattleId:
                btnTab[1].Visible = isVisible;
                break;
            case kRankFuncId.kStandingId:
                btnTab[2].Visible = isVisible;
                break;
            case kRankFuncId.kGuildLvId:
                btnTab[3].Visible = isVisible;
                break;
            case kRankFuncId.kGuildStId:
                btnTab[4].Visible = isVisible;
                break;
        }
    }  

    public void TouchMenuHandler(TouchMenuResponse response)
    {
        // A touchFrom of 6 opens the menu with an empty name; any other value passes the name
        // stored by OnName_Click.
        if (response.touchFrom == 6)
        {
            MFPlayerMenu.ShowMFUIMenuPanelOnTouch(response, string.Empty);
        }
        else
        {
            MFPlayerMenu.ShowMFUIMenuPanelOnTouch(response, mRoleName);
        }
    }

    public void OnName_Click(long mRoleId, string roleName="")
    {
        // The name is kept until TouchMenuHandler receives the answer; the current range picks
        // kRankKF or kRank as the touch source.
        mRoleName = roleName;
        if (currentRange == kRangeType.KF)
        {
            mTeamSystem.RequetTouchMenu(kTouchFrom.kRankKF, mRoleId);
        }
        else
        {
            mTeamSystem.RequetTouchMenu(kTouchFrom.kRank, mRoleId);
        }
    }   
}
