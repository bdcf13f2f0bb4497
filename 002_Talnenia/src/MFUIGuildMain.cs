/*
 * Full-screen guild panel with four tab buttons that switch between overview, member, activity and
 * shop sub-panels placed in one container. Each tab button stores its kGuildTab value in UserData;
 * a touch on a tab opens that tab id, and OnTabOpen turns the id back into a tab, updates the
 * toggle states and calls ShowChild. ShowChild creates each sub-panel on first use, hides the
 * previous one and shows the chosen one. OnPanelOpen can hide tabs and then packs the visible ones
 * into the original slot positions recorded in FindCompment. The panel closes itself on a quit
 * response or a fire notice with Opt() of 0.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Node;

using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Editor;



public class MFUIGuildMain: MFUIFormBase
{
    UERoot mRoot;
    UECanvas CvsContainer;

    UETextButton btnClose;

    MFUIGuildOverview mUIGuildOverview;
    MFUIGuildMember mUIGuildMember;
    MFUIGuildReplic mUIGuildReplic;
    MFUIGuildShop mUIGuildShop;

    GuildSystem mGuildSystem;

    /// <summary>
    /// The sub-panel now shown, which is hidden before the next one is shown.
    /// </summary>
    DisplayNode mSelectedMFUI = null;


    /// <summary>
    /// Tab buttons in layout order; list index i matches tab flag i in OnPanelOpen.
    /// </summary>
    private List<UEToggleButton> btnTab = new List<UEToggleButton>();

    /// <summary>
    /// Starting positions of the four tab buttons, in the same order, used as fixed slots by
    /// ResetButtonPosition.
    /// </summary>
    private List<Point2D> mTogPos = new List<Point2D>();  

    
    public MFUIGuildMain()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_main.gui.xml");
        AddChild(mRoot);

        // FindCompment calls Init, which opens a tab, so the container must be found before that.
        FindCompment();
        

    }

    public static void Play()
    {
        MFUIGuildMain mf = new MFUIGuildMain();
        MFUISystem.UIStage.LayerAddChild(mf, UILayer.GongGao);

    }

    protected override void FindCompment()
    {
        CvsContainer = mRoot.GetUI("Cvs_guideBanner") as UECanvas;
        btnClose = mRoot.GetUI("Btn_close") as UETextButton;
        btnClose.OnTouchClick = OnBtnClose;
        UEToggleButton tab;
        tab = mRoot.GetUI("Btn_1") as UEToggleButton;
        // UserData holds the tab's kGuildTab value, which later code turns back into a tab id.
        tab.UserData = kGuildTab.kOverview;
        tab.OnTouchBegin = onTabClick;
        btnTab.Add(tab);
        Point2D pos1 = new Point2D(tab.X, tab.Y);
        mTogPos.Add(pos1);
        

        tab = mRoot.GetUI("Btn_2") as UEToggleButton;
        tab.UserData = kGuildTab.kMembers;
        tab.OnTouchBegin = onTabClick;
        btnTab.Add(tab);
        Point2D pos2 = new Point2D(tab.X, tab.Y);
        mTogPos.Add(pos2);

        tab = mRoot.GetUI("Btn_3") as UEToggleButton;
        tab.UserData = kGuildTab.kActivity;
        tab.OnTouchBegin = onTabClick;
        btnTab.Add(tab);
        Point2D pos3 = new Point2D(tab.X, tab.Y);
        mTogPos.Add(pos3);

        tab = mRoot.GetUI("Btn_4") as UEToggleButton;
        tab.UserData = kGuildTab.kShop;
        tab.OnTouchBegin = onTabClick;
        btnTab.Add(tab);
        Point2D pos4 = new Point2D(tab.X, tab.Y);
        mTogPos.Add(pos4);

        Init();
    }

	public override void Init ()
	{

        mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
        mGuildSystem.OnRecvGuildQuitHandler += new GuildSystem.OnGuildQuitHandler(HandleGuildQuit);
        mGuildSystem.OnRecvGuildFireNotify += new GuildSystem.OnGuildFireNotify(NotifyGuildFire);
        mGuildSystem.OnRecvGuildOverViewHandler += new GuildSystem.OnGuildOverViewHandler(HandleGuildOverView);
        // Opens tab id 1 once the event subscriptions are in place.
        OpenTab(1);
	}

    void HandleGuildOverView(GuildOverViewResponse response){
        if (response.Opt() == 1){
        }
    }
    void NotifyGuildFire(GuildFireNotify response)
    {
        // Closes the panel when the player is removed from the guild.
        if (response.Opt() == 0)
        {
            CloseSelf();
        }
    }

    void HandleGuildQuit(GuildQuitResponse response)
    {
        if (response.Opt() == 0)
        {

            CloseSelf();
        }
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_GuildPanel;
    }

    protected override void BeginTutoial()
    {
    }



    public void ShowChild(kGuildTab type)
    {
        if (mSelectedMFUI != null)
        {
            mSelectedMFUI.Visible = false;
        }
        switch (type)
        {
            case kGuildTab.kOverview:
                // Sub-panels are built on first use and kept, so later visits reuse the same
                // instance.
                if (mUIGuildOverview == null)
                {
                    mUIGuildOverview = new MFUIGuildOverview();
                    CvsContainer.AddChild(mUIGuildOverview);
                }
                mUIGuildOverview.showInfo();
                mSelectedMFUI = mUIGuildOverview;
                mSelectedMFUI.Visible = true;
                break;
            case kGuildTab.kMembers:
                if (mUIGuildMember == null)
                {
                    mUIGuildMember = new MFUIGuildMember();
                    CvsContainer.AddChild(mUIGuildMember);
                }
                mUIGuildMember.showInfo();
                mSelectedMFUI = mUIGuildMember;
                mSelectedMFUI.Visible = true;
                break;
            case kGuildTab.kActivity:
                if (mUIGuildReplic == null)
                {
                    mUIGuildReplic = new MFUIGuildReplic();
                    CvsContainer.AddChild(mUIGuildReplic);

                }else{
                    // showInfo is called only on later visits, not right after the activity panel
                    // is created.
                    mUIGuildReplic.showInfo();
                }
                mSelectedMFUI = mUIGuildReplic;
                mSelectedMFUI.Visible = true;
                break;
            case kGuildTab.kShop:
                if (mUIGuildShop == null)
                {
                    mUIGuildShop = new MFUIGuildShop();
                    CvsContainer.AddChild(mUIGuildShop);
                }
                mUIGuildShop.showInfo();
                mSelectedMFUI = mUIGuildShop;
                mSelectedMFUI.Visible = true;
                break;
            

        }
    }
    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {

        foreach (UEToggleButton btn in btnTab)
        {
            // Exactly one toggle ends up selected: the one whose stored tab value equals tabId.
            btn.IsSelect = (tabId == (uint)btn.UserData);
        }
        // Ids that are not kGuildTab values still update the toggles but show no sub-panel.
        if (Enum.IsDefined(typeof(kGuildTab), tabId))
        {
            ShowChild((kGuildTab)tabId);
        }
    }

    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        // Applies each tab flag to its button, then packs the visible buttons and opens tab id 1.
        for (int i = 0; i < tabSwitch.Length; i++)
        {
            SetBtnTag(i, tabSwitch[i]);
        }
        ResetButtonPosition();
        OpenTab(1);
    }


    public void SetBtnTag(int tag, bool isShow)
    {
        // Indexes 0 to 3 match the four tab buttons; any other index is ignored, so extra flags
        // have no effect.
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
            default:
                break;

        }
    }

    public void ResetButtonPosition()
    {
        // Visible buttons take the saved slots in order; for example, if only the second tab is
        // hidden, the third and fourth move into slots 1 and 2. Hidden buttons keep their old
        // location.
        int pos = 0;
        for (int i = 0; i < btnTab.Count; i++)
        {
            UEToggleButton btn = btnTab[i];
            if (btn.Visible)
            {
                btn.SetLocation(mTogPos[pos].x, mTogPos[pos].y);
                pos++;
            }

        }
    }


    private void onTabClick(DisplayNode sender)
    {
        UEToggleButton click = sender as UEToggleButton;
        // This fires on touch begin, so the tab is marked selected before the tab opens.
        click.IsSelect = true;
        kGuildTab selectedTab = (kGuildTab)(uint)click.UserData;
        OpenTab((uint)selectedTab);
    }

    void OnBtnClose(DisplayNode sender)
    {
        CloseSelf();
    }

    /// <summary>
    /// Removes the three event handlers added in Init, using delegates that compare equal to the
    /// added ones.
    /// </summary>
    public override void Dispose()
    {
        mGuildSystem.OnRecvGuildQuitHandler -= new GuildSystem.OnGuildQuitHandler(HandleGuildQuit);
        mGuildSystem.OnRecvGuildFireNotify -= new GuildSystem.OnGuildFireNotify(NotifyGuildFire);
        mGuildSystem.OnRecvGuildOverViewHandler -= new GuildSystem.OnGuildOverViewHandler(HandleGuildOverView);
        mRoot = null;
        if (mUIGuildOverview != null)
        {
            mUIGuildOverview.RemoveFromParent(true);
            mUIGuildOverview = null;
        }

        if (mUIGuildMember != null)
        {
            mUIGuildMember.RemoveFromParent(true);
            mUIGuildMember = null;
        }

        // The activity and shop panels are also disposed explicitly after they are removed.
        if (mUIGuildReplic != null)
        {
            mUIGuildReplic.RemoveFromParent(true);
            mUIGuildReplic.Dispose();
            mUIGuildReplic = null;
        }

        if (mUIGuildShop != null)
        {
            mUIGuildShop.RemoveFromParent(false);
            mUIGuildShop.Dispose();
            mUIGuildShop = null;
        }
        base.Dispose();

    }
}
