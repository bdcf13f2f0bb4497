/*
 * Builds a pop-up menu from a GUI layout file: a screen-covering button, a menu canvas, a row
 * button and an optional title label. The Init overloads that take a screen point fill the element
 * list, show it and place the canvas near that point. Tapping the covering button, or broadcasting
 * MessageCloseMenu through Messenger, hides the panel and fires the close callback once. UnInit,
 * called from Dispose, detaches the handlers and the Messenger listener.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Layout;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Events;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUIMenuPanel : MFUIFormBase
{
    const string ROOTPATNNAME = "/ui_edit/xml/tongyong/jiaohucaidan.gui.xml";
    const string FNFIRNEDMENUNAME = "jiaohu";
    const string BTNFNFIRNEDMENUNAME = "btnjiaohu";

    const string BTNITEMNAME = "btnitem";
    /// <summary>
    /// Broadcasting this name with Messenger&lt;DisplayNode&gt; closes any panel that registered in
    /// LoadFile and has not yet run UnInit.
    /// </summary>
    public const string MessageCloseMenu = "MFUIChatFriendMenuPanelNew:MessageCloseMenu";
    private const string LBLPLAYERNAME = "player_name";
    private UERoot mRoot;

    private UECanvas m_FnFriendMenu;
    private UETextButton m_BtnFriendMenu;

    private UETextButton m_BtnItem;

    private UELabel m_LblPlayer;

    MFUIMenuElementList mMFUIMenuElementList = new MFUIMenuElementList();

    MFUIMENU_TYPE mMfuiMenu_Type;

    public enum MFUIMENU_TYPE
    {
        E_MENU_NONE,
        //菜单，没有标题
        E_MENU_NO_TITLE,
        //菜单，拥有标题
        E_MENU_HAS_TITLE,
    }
    #region Public Members

    public MFUIMenuPanel()
    {
        LoadFile();
    }
    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile(ROOTPATNNAME) as UERoot;
        AddChild(mRoot);
        InitUI();
        // Registered once per panel here and removed only in UnInit.
        Messenger<DisplayNode>.AddListener(MessageCloseMenu, OnClick_CloseFriendMenu);
        
    }
    void InitUI()
    {
        m_FnFriendMenu = mRoot.GetUI(FNFIRNEDMENUNAME) as UECanvas;
        m_BtnFriendMenu = mRoot.GetUI(BTNFNFIRNEDMENUNAME) as UETextButton;
        m_BtnItem = m_FnFriendMenu.GetUI(BTNITEMNAME) as UETextButton;
        m_LblPlayer = m_FnFriendMenu.GetUI(LBLPLAYERNAME) as UELabel;
        mRoot.Visible = true;

        // The close button is moved by minus the stage offset to the screen's top-left and sized
        // to the screen divided by the stage scale, so it covers the whole screen in stage units
        // and closes the menu when tapped.
        m_BtnFriendMenu.TouchStopHere = true;
        float xx = -MFUISystem.UIStage.StageOffsetX;
        float yy = -MFUISystem.UIStage.StageOffsetY;
        m_BtnFriendMenu.SetLocation(xx, yy);
        m_BtnFriendMenu.SetButtonBounds(new CommonUI.Gemo.Rectangle2D(Screen.width / MFUISystem.UIStage.StageScale, Screen.height / MFUISystem.UIStage.StageScale));
        m_BtnFriendMenu.OnTouchClick = OnClick_CloseFriendMenu;

        m_LblPlayer.Visible = false;
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    void OnClick_CloseFriendMenu(DisplayNode sender)
    {
        Visible = false;

        // The callback is cleared after it runs, so a second close before the next Init does not
        // call it again.
        if (mOnCloseMenu != null)
        {
            mOnCloseMenu(this);
            mOnCloseMenu = null;
        }
    }
    #endregion

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }
    public CommonUI.Node.DisplayNode.TouchClickEventHandler mOnCloseMenu;

    public void Init(List<string> nameList, MFUIMenuElementItem.ElementItemEventHandler elementItemOnClick, CommonUI.Node.DisplayNode.TouchClickEventHandler closeMenu, MFUIMENU_TYPE mfuiMenu_Type = MFUIMENU_TYPE.E_MENU_NO_TITLE, string titleName = "")
    {
        this.UnInitResultList();
        // Any previous rows are released first; the title label's height is passed to the list
        // whether or not the title is shown.
        this.mMFUIMenuElementList.Init(nameList, this.m_BtnItem, this.m_LblPlayer.Bounds.height, elementItemOnClick);

        mOnCloseMenu = closeMenu;

        mMfuiMenu_Type = mfuiMenu_Type;
        m_LblPlayer.Visible = false;
        // Only E_MENU_HAS_TITLE shows the title; the other types leave it hidden.
        if(mMfuiMenu_Type == MFUIMENU_TYPE.E_MENU_HAS_TITLE)
        {
            m_LblPlayer.Visible = true;
            m_LblPlayer.Text = titleName;
        }
    }

    /// <summary>
    /// Same steps as the string overload but takes MFUIMenuItem entries, which pair with
    /// ShowMenuListWithId.
    /// </summary>
    public void Init(List<MFUIMenuItem> nameList, MFUIMenuElementItem.ElementItemEventHandler elementItemOnClick, CommonUI.Node.DisplayNode.TouchClickEventHandler closeMenu, MFUIMENU_TYPE mfuiMenu_Type = MFUIMENU_TYPE.E_MENU_NO_TITLE, string titleName = "")
    {
        this.UnInitResultList();
        this.mMFUIMenuElementList.Init(nameList, this.m_BtnItem, this.m_LblPlayer.Bounds.height, elementItemOnClick);

        mOnCloseMenu = closeMenu;

        mMfuiMenu_Type = mfuiMenu_Type;
        m_LblPlayer.Visible = false;
        if (mMfuiMenu_Type == MFUIMENU_TYPE.E_MENU_HAS_TITLE)
        {
            m_LblPlayer.Visible = true;
            m_LblPlayer.Text = titleName;
        }
    }
       
    public void ShowResultList()
    {
        this.mMFUIMenuElementList.ShowResultList(mMfuiMenu_Type);
    }

    public void ShowMenuListWithId()
    {
        this.mMFUIMenuElementList.ShowMenuItemListWithId(mMfuiMenu_Type);
    }

    public void UnInitResultList()
    {
        this.mMFUIMenuElementList.UnInit();
    }

    public override void UnInit()
    {
        this.UnInitResultList();
        m_BtnFriendMenu.OnTouchClick = null;
        m_BtnItem.OnTouchClick = null;
        m_FnFriendMenu = null;
        m_BtnFriendMenu = null;
        m_BtnItem = null;
        mOnCloseMenu = null;

        // Undoes the registration in LoadFile; the handler refers to this panel, so leaving it
        // would let MessageCloseMenu reach a disposed panel.
        Messenger<DisplayNode>.RemoveListener(MessageCloseMenu, OnClick_CloseFriendMenu);
    }

    public void ShowFriendMenu(Point2D point)
    {
        float mickWidth = 0;
        float mickHeight = 0;
        Point2D temp = point;

        // Without a parent there is no space to convert the point into, so the menu is neither
        // shown nor moved.
        if (Parent == null)
        {
            return;
        }

        Parent.Visible = true;
        this.Visible = true;

        mickWidth = this.m_FnFriendMenu.Width;
        mickHeight = this.m_FnFriendMenu.Height;
        temp = this.Parent.GlobalToLocal(point);
        // Bottom overflow is tested with the canvas height but corrected with the element list
        // height, pinning the list's bottom to the screen edge.
        if ((float)MFUISystem.UIStage.SCREEN_HEIGHT < mickHeight + temp.y)
        {
            temp.y = (float)MFUISystem.UIStage.SCREEN_HEIGHT - this.mMFUIMenuElementList.Height;
        }
        // Right overflow flips the menu to the left of the point: screen width 960, menu width 200
        // and x 850 give 1050, so x becomes 650.
        if ((float)MFUISystem.UIStage.SCREEN_WIDTH < mickWidth + temp.x)
        {
            temp.x = temp.x - mickWidth;
        }
        this.m_FnFriendMenu.X = temp.x;
        this.m_FnFriendMenu.Y = temp.y;
    }


    public void Init(List<string> nameList, MFUIMenuElementItem.ElementItemEventHandler elementItemOnClick, CommonUI.Node.DisplayNode.TouchClickEventHandler closeMenu, CommonUI.Gemo.Point2D point, MFUIMENU_TYPE mfuiMenu_Type = MFUIMENU_TYPE.E_MENU_NO_TITLE, string titleName = "")
    {
        Init(nameList, elementItemOnClick, closeMenu, mfuiMenu_Type, titleName);
        // The list is shown before placement because ShowFriendMenu reads the element list's
        // Height.
        ShowResultList();
        ShowFriendMenu(point);
    }

    public void Init(List<MFUIMenuItem> nameList, MFUIMenuElementItem.ElementItemEventHandler elementItemOnClick, CommonUI.Node.DisplayNode.TouchClickEventHandler closeMenu, CommonUI.Gemo.Point2D point, MFUIMENU_TYPE mfuiMenu_Type = MFUIMENU_TYPE.E_MENU_NO_TITLE, string titleName = "")
    {
        Init(nameList, elementItemOnClick, closeMenu, mfuiMenu_Type, titleName);
        ShowMenuListWithId();
        ShowFriendMenu(point);
    }
}
