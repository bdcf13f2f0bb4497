/*
 * Runs an options panel whose four tab buttons switch between setting pages, each created on first
 * use inside the box canvas. The pages edit the shared working data mOptionData directly and then
 * call Refresh. Refresh passes that data to the options system's Save with (false, true), while
 * the save button passes (true, true). Before the first unsaved edit, Refresh snapshots the
 * current options in mOldOptionData, and Dispose hands that snapshot back to Save. The constructor
 * must run LoadFile, findComponent and Init in that order. OnPanelOpen then subscribes to option
 * updates and opens the Game tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CommonUI.Gemo;

using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Action;

using Talnenia.Net;

public class MFUIOptions : MaskScreenUI
{
    /// <summary>
    /// Values start at 1, so Push is 3 and Tip is 4. GetData matches these numbers against
    /// SettingsCsv.settingTabEnum, and OnTabOpen accepts them as tab ids.
    /// </summary>
    public enum MFUIOptionsTab : uint
    {
        Game = 1,
        Interact = 2,
        Push,
        Tip,
    }
    UERoot mRoot;
    OptionsSystem mOptionsSystem = null;

    MFUISettingPageGame mMFUISettingPageGame = null;
    MFUISettingPageInteract mMFUISettingPageInteract = null;
    MFUISettingPagePush mMFUISettingPagePush = null;
    MFUISettingPageTip mMFUISettingPageTip = null;
    UECanvas mMainCvs;

    UEToggleButton btnTabGame;
    UEToggleButton btnTabInteract;
    UEToggleButton btnTabPush;
    UEToggleButton btnTabTip;

    UECanvas mCanBox;

    UETextButton btnClose;
    UETextButton btnLogout;
    UETextButton btnSaveSetting;

    /// <summary>
    /// Snapshot of the options as they were before the first Refresh since the panel opened or was
    /// last saved. Null means no snapshot has been taken yet.
    /// </summary>
    OptionData mOldOptionData = null;
    /// <summary>
    /// Working data that the pages read in UpdateData and write in their touch handlers, reached
    /// through this internal field.
    /// </summary>
    internal OptionData mOptionData = null;

    OptionsSystem optionSys = null;

    /// <summary>
    /// Settings table from ItemManager, keyed by int. GetData filters it per tab.
    /// </summary>
    Dictionary<int, SettingsCsv> settingData = null;
    
    public MFUIOptions()
    {
        // Order matters: findComponent looks up controls inside mRoot, which LoadFile creates, and
        // Init attaches handlers to the buttons that findComponent resolved.
        LoadFile();
        findComponent();
        Init();
    }
    public override bool IsFullScreen()
    {
        return false;
    }
    public override uint GetID()
    {
        return MFUIConstant.UI_ID_Options;
    }
    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/shezhi/UI_shezhi.gui.xml") as UERoot;
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        // The root sits at the screen centre, for example (640, 360) for a 1280x720 stage.
        // findComponent then pulls the main canvas back by half its size.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        this.AddChild(mRoot);
    }

    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {
        // Only ids that match a tab value are closed or shown. Ids from elsewhere, or 0, are
        // ignored.
        if(Enum.IsDefined(typeof(MFUIOptionsTab), lastTabId))
        {
            CloseTab((MFUIOptionsTab)lastTabId);
        }
        if (Enum.IsDefined(typeof(MFUIOptionsTab), tabId))
        {
            showTab((MFUIOptionsTab)tabId);
        }
    }
    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        // Tab visibility is set first. A new working OptionData is then built from
        // OptionsSystem.Option and the snapshot is cleared, so each opening starts with no pending
        // edits.
        SetMenu(tabSwitch);
        optionSys = GameSystem.GetGameSystem<OptionsSystem>();
        optionSys.OnOptionDataUpdateCallback += OnOptionDataUpdate;
        mOldOptionData = null;
        mOptionData = new OptionData(OptionsSystem.Option);
        Show();
        OpenTab((uint)MFUIOptionsTab.Game);
        base.OnPanelOpen(tabSwitch);
    }

    /// <summary>
    /// Set once the controls are resolved. SetMenu does nothing until then, and Dispose clears it.
    /// </summary>
    bool mfindComponent = false;
    void findComponent()
    {
        mMainCvs = mRoot.GetUI("Cvs_main") as UECanvas;
        // Offsets the canvas by half its own size so that its centre lands on the root's origin.
        mMainCvs.X = -mMainCvs.DisplayNode.Bounds.width * 0.5f;
        mMainCvs.Y = -mMainCvs.DisplayNode.Bounds.height * 0.5f;
        btnTabGame = mMainCvs.GetUI("setLabel1") as UEToggleButton;
        btnTabGame.UserData = MFUIOptionsTab.Game;
        btnTabInteract = mRoot.GetUI("setLabel2") as UEToggleButton;
        btnTabInteract.UserData = MFUIOptionsTab.Interact;
        btnTabPush = mRoot.GetUI("setLabel3") as UEToggleButton;
        btnTabPush.UserData = MFUIOptionsTab.Push;
        btnTabTip = mRoot.GetUI("setLabel4") as UEToggleButton;
        btnTabTip.UserData = MFUIOptionsTab.Tip;
        mCanBox = mRoot.GetUI("Cvs_box") as UECanvas;

        btnClose = mRoot.GetUI("close")as UETextButton;
        btnLogout = mRoot.GetUI("Btn_zhuxiao") as  UETextButton;
        btnSaveSetting = mRoot.GetUI("Btn_baocun") as UETextButton;

        mfindComponent = true;
    }
    /// <summary>
    /// flags[i] sets the visibility of the i-th button in the order Game, Interact, Push, Tip, and
    /// a missing flag leaves that button as it is. Visible buttons are packed at x = 47 + 135·n, y
    /// = 36. Example: flags {true, false, true} puts Game at 47 and Push at 182, hides Interact,
    /// and places Tip at 317 if it is still visible.
    /// </summary>
    public  void SetMenu(bool[] flags)
    {
        if (mfindComponent && flags!=null)
        {
            UEToggleButton[] btns = { btnTabGame, btnTabInteract, btnTabPush, btnTabTip };
            int idx = 0;
            for (int i = 0; i < btns.Length; i++)
            {
                if (i < flags.Length)
                {
                    btns[i].Visible = flags[i];
                }
                if (btns[i].Visible)
                {
                    btns[i].SetLocation(47 + idx * 135, 36);
                    idx++;
                }
            }
        }
    }
    public override void Init()
    {
        base.Init();
        mRoot.TouchPassHere = true;

        settingData = ItemManager.getInstance.settingMap;

        // Tab buttons respond on touch begin, while close, logout and save respond on click.
        btnTabGame.OnTouchBegin = onTabClick;
        btnTabInteract.OnTouchBegin = onTabClick;
        btnTabPush.OnTouchBegin = onTabClick;
        btnTabTip.OnTouchBegin = onTabClick;
        btnClose.OnTouchClick = OnCloseClick;
        btnLogout.OnTouchClick = OnLogoutClick;
        btnSaveSetting.OnTouchClick = OnSaveClick;
    }

    /// <summary>
    /// Returns a new SettingsCsv for each table row whose settingTabEnum equals the tab's number,
    /// in dictionary enumeration order. The list is empty when the table is null or no row matches.
    /// </summary>
    public List<SettingsCsv> GetData(MFUIOptionsTab tab)
    {
        List<SettingsCsv> ret = new List<SettingsCsv>();
        if (settingData != null)
        {
            foreach (KeyValuePair<int, SettingsCsv> kv in settingData)
            {
                if (kv.Value.settingTabEnum == (int)tab)
                {
                    ret.Add(new SettingsCsv(kv.Value));
                }
            }
        }
        return ret;
    }

    bool isOptionChanged = false;
    /// <summary>
    /// Called by the pages after every edit. The snapshot is taken only while mOldOptionData is
    /// null, so repeated edits keep the state from before the first one. Nothing happens before
    /// OnPanelOpen has set optionSys.
    /// </summary>
    public void Refresh()
    {
        if (optionSys != null)
        {
            isOptionChanged = true;
            if (mOldOptionData == null)
            {
                mOldOptionData = new OptionData(OptionsSystem.Option);
            }
            optionSys.Save(mOptionData, false, true);
        }
    }
    /// <summary>
    /// Hands the snapshot back to the options system, then detaches handlers and pages through
    /// UnInit.
    /// </summary>
    public override void Dispose()
    {
        if (optionSys != null)
        {
            optionSys.Save(mOldOptionData, false, true);
        }
        mfindComponent = false;
        UnInit();
        base.Dispose();
    }
    /// <summary>
    /// Removes each created page from its parent and unsubscribes from the update callback, so the
    /// options system stops calling OnOptionDataUpdate on this panel.
    /// </summary>
    public override void UnInit()
    {
        btnTabGame.OnTouchClick = null;
        btnTabInteract.OnTouchClick = null;
        btnTabPush.OnTouchClick = null;
        btnTabTip.OnTouchClick = null;
        btnClose.OnTouchClick = null;
        btnLogout.OnTouchClick = null;
        btnSaveSetting.OnTouchClick = null;
        mMainCvs = null;
        btnClose = null;
        mCanBox = null;
        btnTabGame = null;
        btnTabInteract = null;
        btnTabGame = null;
        btnTabGame = null;
        if(mMFUISettingPageGame!=null)
        {
            mMFUISettingPageGame.RemoveFromParent(true);
            mMFUISettingPageGame = null;
        }
        if (mMFUISettingPageInteract != null)
        {
            mMFUISettingPageInteract.RemoveFromParent(true);
            mMFUISettingPageInteract = null;
        }
        if (mMFUISettingPagePush != null)
        {
            mMFUISettingPagePush.RemoveFromParent(true);
            mMFUISettingPagePush = null;
        }
        if (mMFUISettingPageTip != null)
        {
            mMFUISettingPageTip.RemoveFromParent(true);
            mMFUISettingPageTip = null;
        }
        if (optionSys != null)
        {
            optionSys.OnOptionDataUpdateCallback -= OnOptionDataUpdate;
        }
    }

    /// <summary>
    /// If an edit has been made since opening or the last save, a prompt offers save
    /// (saveClickCallback) or cancel (cancelClickCallback, which only hides). Otherwise the panel
    /// hides at once.
    /// </summary>
    void OnCloseClick(DisplayNode sender)
    {
        if (isOptionChanged)
        {
            Message msg = new Message();
            msg.id = 60300111;
            HerosPrompt.Prompt(msg, saveClickCallback, cancelClickCallback, false);
        }
        else
        {
            Hide();
        }
    }
    void OnLogoutClick(DisplayNode sender)
    {
        Message msg = new Message();
        msg.id = 60300115;
        HerosPrompt.Prompt(msg, LogoutClickCallBback, null, false);

    }

    /// <summary>
    /// Logs out through the SDK first, then through the game logic.
    /// </summary>
    void LogoutClickCallBback(MFUIAlertViewNew sender)
    {
        SDKManager.getInstance().SDKLogout();
        GameLogic.Instance.LogoutGame();
    }

    void OnSaveClick(DisplayNode sender)
    {
        saveClickCallback(null);
    }

    /// <summary>
    /// Serves both the prompt's save choice and the save button, which passes a null sender.
    /// Clearing the snapshot makes the next Refresh take a fresh one from the saved state.
    /// </summary>
    void saveClickCallback(MFUIAlertViewNew sender)
    {
        isOptionChanged = false;
        mOldOptionData = null;

        GameSystem.GetGameSystem<OptionsSystem>().Save(mOptionData, true, true);
        Hide();
    }
    void cancelClickCallback(MFUIAlertViewNew sender)
    {
        Hide();
    }

    /// <summary>
    /// Walks every tab value, showing the clicked one and closing all the others. This leaves only
    /// the clicked tab's page visible and its button selected.
    /// </summary>
    void onTabClick(DisplayNode sender)
    {
        UEToggleButton tbtn = (UEToggleButton)sender;
        MFUIOptionsTab id = (MFUIOptionsTab)tbtn.UserData;
        foreach(MFUIOptionsTab tab in Enum.GetValues(typeof(MFUIOptionsTab)))
        {
            if(tab == id)
            {
                showTab(id);
                continue;
            }
            CloseTab(tab);
        }
    }
    
    /// <summary>
    /// A page is constructed, initialised and added to mCanBox only on its first show, and reused
    /// afterwards. Each show reloads its controls from mOptionData through UpdateData and marks its
    /// tab button as selected.
    /// </summary>
    void showTab(MFUIOptionsTab tab)
    {
        switch(tab)
        {
            case MFUIOptionsTab.Game:
                if (mMFUISettingPageGame == null)
                {
                    mMFUISettingPageGame = new MFUISettingPageGame(this);
                    mMFUISettingPageGame.Init();
                    mCanBox.AddChild(mMFUISettingPageGame);
                }
                mMFUISettingPageGame.Visible = true;
                mMFUISettingPageGame.UpdateData();
                btnTabGame.IsSelect = true;
                break;
            case MFUIOptionsTab.Interact:
                if (mMFUISettingPageInteract == null)
                {
                    mMFUISettingPageInteract = new MFUISettingPageInteract(this);
                    mMFUISettingPageInteract.Init();
                    mCanBox.AddChild(mMFUISettingPageInteract);
                }
                mMFUISettingPageInteract.Visible = true;
                mMFUISettingPageInteract.UpdateData();
                btnTabInteract.IsSelect = true;
                break;
            case MFUIOptionsTab.Push:
                if (mMFUISettingPagePush == null)
                {
                    mMFUISettingPagePush = new MFUISettingPagePush(this);
                    mMFUISettingPagePush.Init();
                    mCanBox.AddChild(mMFUISettingPagePush);
                }
                mMFUISettingPagePush.Visible = true;
                mMFUISettingPagePush.UpdateData();
                btnTabPush.IsSelect = true;
                break;
            case MFUIOptionsTab.Tip:
                if (mMFUISettingPageTip == null)
                {
                    mMFUISettingPageTip = new MFUISettingPageTip(this);
                    mMFUISettingPageTip.Init();
                    mCanBox.AddChild(mMFUISettingPageTip);
                }
                mMFUISettingPageTip.Visible = true;
                mMFUISettingPageTip.UpdateData();
                
                btnTabTip.IsSelect=true;
                break;
        }
    }

    /// <summary>
    /// Deselects the tab button even when its page was never created.
    /// </summary>
    void CloseTab(MFUIOptionsTab tab)
    {
        switch (tab)
        {
            case MFUIOptionsTab.Game:
                if (mMFUISettingPageGame != null)
                {
                    mMFUISettingPageGame.Visible = false;
                }
                btnTabGame.IsSelect = false;
                break;
            case MFUIOptionsTab.Interact:
                if (mMFUISettingPageInteract != null)
                {
                    mMFUISettingPageInteract.Visible = false;
                }
                btnTabInteract.IsSelect = false;
                break;
            case MFUIOptionsTab.Push:
                if (mMFUISettingPagePush != null)
                {
                    mMFUISettingPagePush.Visible = false;
                }
                btnTabPush.IsSelect = false;
                break;
            case MFUIOptionsTab.Tip:
                if (mMFUISettingPageTip != null)
                {
                    mMFUISettingPageTip.Visible = false;
                }
                btnTabTip.IsSelect = false;
                break;
        }
    }


    /// <summary>
    /// Null updates are ignored. Otherwise the working data is rebuilt from the pushed data, and
    /// each page created so far reloads its controls from it.
    /// </summary>
    public void OnOptionDataUpdate(OptionData data)
    {
        if (data!=null)
        {
            mOptionData = new OptionData(data);
            if (mMFUISettingPageGame != null)
            {
                mMFUISettingPageGame.UpdateData();
            }
            if (mMFUISettingPageInteract != null)
            {
                mMFUISettingPageInteract.UpdateData();
            }
            if (mMFUISettingPagePush != null)
            {
                mMFUISettingPagePush.UpdateData();
            }
            if (mMFUISettingPageTip != null)
            {
                mMFUISettingPageTip.UpdateData();
            }
        }
    }

    /// <summary>
    /// Starts the root at a scale of 0.1 and grows it to 1 over 0.4 s with an ease-out-back curve.
    /// </summary>
    public override void Show()
    {
        isShow = true;        
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 1.0f;
        act.ScaleY = 1.0f;
        act.Duration = 0.4f;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.EaseOutBack;       
        mRoot.AddAction(act);
    }
	/// <summary>
	/// Shrinks the root to a scale of 0.1 over 0.3 s. The panel closes only when the action
	/// finishes and calls HideCallBack.
	/// </summary>
	public override void Hide ()
	{
        isShow = false;
        ScaleX = ScaleY = 1.0f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 0.1f;
        act.ScaleY = 0.1f;
        act.Duration = 0.3f;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.EaseInCubic;

        act.ActionFinishCallBack = (A) => { HideCallBack(A);};
        mRoot.AddAction(act);
	}

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
}
