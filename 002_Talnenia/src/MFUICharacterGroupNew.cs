/*
 * Builds a full-screen character window from a GUI XML layout, with four toggle tabs (character,
 * fashion, title, record) and a hint image beside each. The constructor loads the layout and looks
 * up its components. OnPanelOpen then applies the per-tab visibility flags and opens tab 1, and
 * OnTabOpen maps tab ids 1–4 to the click handlers. Character and fashion share one panel that
 * switches by page type, while the title and record panels are created on demand. Hint images
 * follow RegionUISystem.IsNormalHit and are refreshed through its OnUpdateMapButtonHint event,
 * which is subscribed in FindCompment and removed in Dispose.
 */
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using static GameData;
using CommonUI;

public class MFUICharacterGroupNew : MFUIFormBase, IGuideComponent
{
    private UERoot mRoot;
    /// <summary>
    /// True while the shared panel is meant to show its character page. The character and fashion
    /// handlers call SetPageType only when this flag flips, so clicking the active tab again
    /// changes nothing.
    /// </summary>
    private bool isCharacter;
    private UEToggleButton btnCharacter;  // Button Handler [Toggle Button] [Character Button]
    private UEToggleButton btnFashion;// Button Handler [Toggle Button] [Fashion Btn]
    private UEToggleButton btnTitle;
    private UEToggleButton btnRecord;
    
    //红点
    private UEImageBox tagCharacter;
    private UEImageBox tagFashion;
    private UEImageBox tagTitle;
    private UEImageBox tagRecord;

    /// <summary>
    /// Set at the end of FindCompment and checked in the constructor, so the lookups and event
    /// subscription happen once per instance.
    /// </summary>
    private bool mHasFindCompment;
    private MFUICharacterPanelNew mCharacterPanel;
    private MFUICharacterTitlePanel mTitlePanel;
    private MFUICharacterRecordPanel mRecordPanel;
    private RegionUISystem mRegionUISystem; 
    private static Dictionary<string, int> ge;
    private float mAnimationInterval = 0.07f;
    public MFUICharacterGroupNew()
    {
        // Must run before FindCompment, because every lookup there goes through mRoot.
        LoadFile();

        if (!mHasFindCompment)
        {
            FindCompment();
        }

       
    }


    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        // Index i maps 0..3 to character, fashion, title and record, and any extra entries match
        // no case. For example, {true, true, false, true} hides the title tab and also passes
        // false to the character panel through SetTitleBtn.
        for (int i = 0; i < tabSwitch.Length; i++)
        {
            SetBtnTag(i, tabSwitch[i]);
        }

        // The panel is initialised before OpenTab(1), because the tab handlers drive
        // mCharacterPanel.
        mCharacterPanel.Init();

        // 在这里打开默认 tab
        OpenTab(1);
        base.OnPanelOpen(tabSwitch);
    }

    protected override void OnPanelClose()
    {
        UnInit();
    }

    public override uint GetID()
    {
        return 40140100u;
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/juese/UI_juese.gui.xml") as UERoot;
        
        AddChild(mRoot);
    }

    private void LoadCharacterPanel()
    {
        mCharacterPanel = new MFUICharacterPanelNew();
        mRoot.AddChild(mCharacterPanel);
    }




    public override bool IsDynamicUI()
    {
        return false;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {
        // Ids outside 1–4 fall through and leave the current tab as it is.
        switch (tabId) {
            case 1:
                OnBtnCharacterClick(btnCharacter);
                break;
            case 2:
                OnBtnFashionClick(btnFashion);
                break;
            case 3:
                OnBtnTitleClick(btnTitle);
                break;
            case 4:
                OnBtnRecordClick(btnRecord);
                break;
        }
    }

    /// <summary>
    /// Sets the tab button's visibility, then refreshes its hint image whatever isShow is.
    /// </summary>
    public void SetBtnTag(int tag, bool isShow)
    {
        switch (tag)
        {
            case 0:
                btnCharacter.Visible = isShow;
                SetBtnTag("tab_roleBag");
                break;
            case 1:
                btnFashion.Visible = isShow;
                SetBtnTag("tab_dress");
                break;
            case 2:
                btnTitle.Visible = isShow;
                mCharacterPanel.SetTitleBtn(isShow);
                SetBtnTag("tab_title");
                break;
            case 3:
                btnRecord.Visible = isShow;
                SetBtnTag("tab_score");
                break;
        }
    }

    private void SetBtnTag(string openFunConstant)
    {
        RegionUISystem _RegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        // The hint is shown when IsNormalHit returns true for the key, and the key must match one
        // of the four cases exactly to have any effect.
        bool show = _RegionUISystem.IsNormalHit(openFunConstant);
        switch (openFunConstant)
        {
            case "tab_roleBag":
                tagCharacter.Visible = show;
                break;
            case "tab_dress":
                tagFashion.Visible = show;
                break;
            case "tab_title":
                tagTitle.Visible = show;
                break;
            case "tab_score":
                tagRecord.Visible = show;
                break;
        }
    }

    /// <summary>
    /// Handler for OnUpdateMapButtonHint, which recomputes all four hint images.
    /// </summary>
    private void OnUpdateMapButton()
    {
        SetBtnTag("tab_roleBag");
        SetBtnTag("tab_dress");
        SetBtnTag("tab_title");
        SetBtnTag("tab_score");
    }



    protected override void FindCompment()
    {
        // Looks up layout elements by name. The `as` cast yields null for a missing or mistyped
        // element, and the member access below would then throw.
        btnCharacter = mRoot.GetUI("juese") as UEToggleButton;
        btnFashion = mRoot.GetUI("shizhuang") as UEToggleButton;
        btnTitle = mRoot.GetUI("chenghao") as UEToggleButton;
        btnRecord = mRoot.GetUI("zhanji") as UEToggleButton;

        //红点
        tagCharacter = mRoot.GetUI("Img_tixing1") as UEImageBox;
        tagFashion = mRoot.GetUI("Img_tixing2") as UEImageBox;
        tagTitle = mRoot.GetUI("Img_tixing3") as UEImageBox;
        tagRecord = mRoot.GetUI("Img_tixing4") as UEImageBox;

        btnTitle.Visible = true;

        mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        // Removed only in Dispose and not in OnPanelClose, so hints keep refreshing while the
        // window is closed but not yet disposed.
        mRegionUISystem.OnUpdateMapButtonHint += OnUpdateMapButton; 

        // All four tabs share one handler on touch begin, and onTabClick tells them apart by
        // reference.
        btnCharacter.OnTouchBegin = onTabClick;
        btnFashion.OnTouchBegin = onTabClick;
        btnTitle.OnTouchBegin = onTabClick;
        btnRecord.OnTouchBegin = onTabClick;

        btnCharacter.SetSound("s_biaoqian");
        btnFashion.SetSound("s_biaoqian");
        btnTitle.SetSound("s_biaoqian");
        btnRecord.SetSound("s_biaoqian");

        UETextButton btnClose = mRoot.GetUI("close") as UETextButton;
        btnClose.OnTouchClick = OnBtnCloseClick;
        btnClose.SetSound("s_closezhicaidan");

        ///角色界面
        LoadCharacterPanel();

        mHasFindCompment = true;

        // The character tab starts selected. isCharacter is set true without calling SetPageType,
        // so the first OnBtnCharacterClick does not change the page type.
        btnCharacter.IsSelect = true;
        btnFashion.IsSelect = false;
        btnTitle.IsSelect = false;
        btnRecord.IsSelect = false;
        if (isCharacter)
        {
        }
        else
        {
            isCharacter = true;
        }


    }

    private void onTabClick(DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;

        // Selects the clicked button at once; the tab handler later resets all four selection
        // states.
        btn.IsSelect = true;

        if (btn == btnCharacter)
        {
            OpenTab(1);
        }
        else
            if (btn == btnFashion)
            {
                OpenTab(2);
            }
            else
                if (btn == btnTitle)
                {
                    OpenTab(3);
                }
                else
                    if (btn == btnRecord)
                    {
                        OpenTab(4);
                    }


    }

    /// <summary>
    /// Only the character panel is uninitialised here, while the title and record panels stay as
    /// they are. Called from both OnPanelClose and Dispose.
    /// </summary>
    public override void UnInit()
    {
        if(mCharacterPanel != null)
        {
            mCharacterPanel.UnInit();
        }
    }

    public override void Dispose()
    {

        UnInit();

        mRoot = null;
        btnCharacter = null;
        btnFashion = null;
        btnTitle = null;
        btnRecord = null;

        tagCharacter = null;
        tagFashion = null;
        tagTitle = null;
        tagRecord = null;

        mCharacterPanel = null;
        mTitlePanel = null;
        mRecordPanel = null;

        mRegionUISystem.OnUpdateMapButtonHint -= OnUpdateMapButton; 

        base.Dispose();
    }

    private void OnBtnCharacterClick(DisplayNode sender)
    {
        // The record panel is only hidden so that OnBtnRecordClick can show it again, whereas the
        // title panel is destroyed by CloseTitle.
        if (mRecordPanel != null)
        {
            mRecordPanel.Visible = false;
        }

        CloseTitle();

        mCharacterPanel.SetVisible(true);

        btnCharacter.IsSelect = true;
        btnFashion.IsSelect = false;
        btnTitle.IsSelect = false;
        btnRecord.IsSelect = false;

        // Example: coming from fashion, isCharacter is false, so it becomes true and the page
        // switches to eCharactor. Coming from character, nothing changes.
        if (isCharacter)
        {
           
        }
        else
        {
            isCharacter = true;
            mCharacterPanel.SetPageType(MFUICharacterPanelNew.PageType.eCharactor);
        }
    }



    private void OnBtnFashionClick(DisplayNode sender)
    {
        if (mRecordPanel != null)
        {
            mRecordPanel.Visible = false;
        }

        CloseTitle();

        mCharacterPanel.SetVisible(true);
        btnCharacter.IsSelect = false;
        btnFashion.IsSelect = true;
        btnTitle.IsSelect = false;
        btnRecord.IsSelect = false;
        // Mirror of the character handler: the page switches to eFashion only when coming from the
        // character page.
        if (isCharacter)
        {
            isCharacter = false;
            mCharacterPanel.SetPageType(MFUICharacterPanelNew.PageType.eFashion);
        }
        else
        {
          
        }

    }

    private void OnBtnTitleClick(DisplayNode sender)
    {
        btnCharacter.IsSelect = false;
        btnFashion.IsSelect = false;
        btnTitle.IsSelect = true;
        btnRecord.IsSelect = false;
        // Other tabs destroy the title panel through CloseTitle, so each return to this tab builds
        // a new one, and a panel that already exists is reused.
        if (mTitlePanel == null)
        {
            mTitlePanel = new MFUICharacterTitlePanel();
            mRoot.AddChild(mTitlePanel);
        }

        mCharacterPanel.SetVisible(false);

        if (mRecordPanel != null)
        {
            mRecordPanel.Visible = false;
        }
    }

    /// <summary>
    /// Does nothing unless the title tab is open, because the title panel exists only then.
    /// </summary>
    public void SelectTitle(int id)
    {
        if (mTitlePanel != null)
        {
            mTitlePanel.SelectTitle(id);
        }        
    }

    private void OnBtnRecordClick(DisplayNode sender)
    {
        CloseTitle();

        btnCharacter.IsSelect = false;
        btnFashion.IsSelect = false;
        btnTitle.IsSelect = false;
        btnRecord.IsSelect = true;

        mCharacterPanel.SetVisible(false);

        // The first visit creates the panel and adds it under mRoot, and later visits only make
        // the hidden panel visible again.
        if (mRecordPanel == null)
        {
            mRecordPanel = new MFUICharacterRecordPanel();
            mRoot.AddChild(mRecordPanel);
        }
        else
        {
            mRecordPanel.Visible = true;
        }        
    }

    private void OnBtnCloseClick(DisplayNode sender)
    {
        //添加有魂斗帝的入口变回角色功能
        CharacterSystem _CharacterSystem = GameSystem.GetGameSystem<CharacterSystem>();
        // Resets the character system's panel type to CHARACTER before the window closes.
        _CharacterSystem.mPanelType = CharacterSystem.PANEL_TYPE.CHARACTER;

        CloseSelf();

        mCharacterPanel.UnInit();

        CloseTitle();
        
        CloseRecord();
    }

    private void CloseTitle()
    {
        if (mTitlePanel != null)
        {
            // Detached from mRoot before disposal, then nulled so the next visit to the title tab
            // creates a new panel.
            mTitlePanel.RemoveFromParent(false);
            mTitlePanel.Dispose();
            mTitlePanel = null;
        }
    }

    private void CloseRecord()
    {
        if (mRecordPanel != null)
        {
            // Same teardown as CloseTitle, so the next visit to the record tab creates a fresh
            // panel instead of unhiding one.
            mRecordPanel.RemoveFromParent(false);
            mRecordPanel.Dispose();
            mRecordPanel = null;

        }
    }

    /// <summary>
    /// Returns null when no character panel exists; otherwise the lookup is delegated to it.
    /// </summary>
    public UICompment GetItemComponent(int itemId)
    {
        if (mCharacterPanel != null)
        {
            return mCharacterPanel.GetItemComponent(itemId);
        }
        return null;
    }

}
