/*
 * Lists the player's friends in a single-column scroll panel built from a layout file, and closes
 * itself when a touch lands outside a given rectangle. Show asks the friends system for the list,
 * and the reply arrives through HandleFriendsEnter, which sorts it and rebuilds the grid through
 * iniScroll. The grid builds rows lazily through onEnterChild and reuses canvases handed back by
 * onExitChild. Each row keeps a RoleElement, so clicks and removal replies can find the friend's
 * role id. The friends-system subscriptions made in friendsListInit stay in place until Dispose
 * removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;

public class MFUIChatBtnFriendsPanelNew : MFUIFormBase
{
    List<FRIEND_INFO> friendList;
    
    FriendsSystem friendSys;

    bool mHasFindCompment;
    UERoot mRoot;
    UEScrollPan mScrollPanel;

    /// <summary>
    /// Pool of row canvases that scrolled out of view; onEnterChild takes from the front and clones
    /// the template only when the pool is empty.
    /// </summary>
    List<UECanvas> mFriendTemplateList = new List<UECanvas>();
  
    UECanvas mFriendTemplate;
   
    UECanvas mCavBack;
    UEImageBox mBtnUp;
    UEImageBox mBtnDown;


    /// <summary>
    /// Toggle of the row tapped last; HandleRemoveFriendOrBlack reads the role id from its parent
    /// canvas.
    /// </summary>
    UIToggleButton lastSelectedFriend;

    /// <summary>
    /// Global area in which touches do not close the panel.
    /// </summary>
    Rectangle2D ignoreRect;

    public MFUIChatBtnFriendsPanelNew(Rectangle2D ignoreClickGlobalRect)
    {
        // With no rectangle given, a 1x1 area at the origin is used, so nearly every touch closes
        // the panel.
        ignoreRect = ignoreClickGlobalRect ?? new Rectangle2D(0, 0, 1, 1);

        // The layout must be loaded first, because Init and FindCompment look up controls inside
        // mRoot.
        LoadFile();
        Init();

        TouchStopHere = true;
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/liaotian_haoyou.gui.xml") as UERoot;
        AddChild(mRoot);
        mRoot.TouchPassHere = true;
    }

    public override void Init()
    {
        // The flag keeps a second Init from subscribing to the friends system twice.
        if (!mHasFindCompment)
        {
            FindCompment();
        }
    }
    
    public override bool IsDynamicUI() { return true; }

    public override bool IsFullScreen() { return false; }

    protected override void FindCompment()
    {

        mScrollPanel = mRoot.GetUI("src_haoyou") as UEScrollPan;       
        mFriendTemplate = mRoot.GetUI("cav_haoyou") as UECanvas;

        mBtnUp = mRoot.GetUI("img_up") as UEImageBox;
        mBtnDown = mRoot.GetUI("img_down") as UEImageBox;
        mCavBack = mRoot.GetUI("cav_beijing") as UECanvas;
        UELabel tittle = mCavBack.GetUI("tittle") as UELabel;
        tittle.SetFontSize(28);
        mBtnUp.Visible = false;
        mBtnDown.Visible = false;
        mFriendTemplate.Visible = false;
        // Subscribed only after the controls exist, since the handlers fill mScrollPanel.
        friendsListInit();
        mHasFindCompment = true;
    }


    void friendsListInit()
    {
        friendSys = GameSystem.GetGameSystem<FriendsSystem>();
        friendSys.OnFriendListEnter += HandleFriendsEnter;
        friendSys.OnRemoveFriendOrBlack += HandleRemoveFriendOrBlack;
    }


    void HandleFriendsEnter(FriendsListResponse response)
    {

        List<FRIEND_INFO> list = response.friendListInfo;
        if (list != null)
        {
            // Ordered by freindCompare; a null list skips sorting and iniScroll shows it as empty.
            list.Sort(freindCompare);
        }
        iniScroll(list);

    }

    public override void Show()
    {
        // The panel shows at once, but rows appear only when the reply reaches HandleFriendsEnter.
        friendSys.RequestFriendList();
        this.Visible = true;
    }

    public override void Hide()
    {
        this.Visible = false;
        // Hide before any response finds friendList still null, so there is nothing to clear.
        if (friendList != null)
        {
            friendList.Clear();
        }
        mScrollPanel.ClearGrid(false);
    }


    void iniScroll(List<FRIEND_INFO> list)
    {
        // The reply's list object itself is kept, so clearing friendList in Hide also clears the
        // list the reply carried.
        friendList = list;
        if (friendList == null)
        {
            friendList = new List<FRIEND_INFO>();
        }
        // Callbacks are assigned again on every reply; Initialize then sizes the grid to one
        // column with one row per friend.
        mScrollPanel.OnChildEnterBounds = onEnterChild;
        mScrollPanel.OnChildExitBounds = onExitChild;
        mScrollPanel.OnStop = onScrollStop;
        mScrollPanel.Initialize(mFriendTemplate.Width, mFriendTemplate.Height, friendList.Count, 1);
        // Called directly so the arrow images match the new content before any scrolling happens.
        onScrollStop(mScrollPanel);


    }

    public void HandleRemoveFriendOrBlack(RemoveFriendOrBlackResponse response)
    {
        // Only replies with Opt 0 are handled, and among those, message type 2 is ignored.
        if (response.Opt() == 0)
        {
            if (response.GetMessageType() == 2)
            {
                return;
            }
            if (lastSelectedFriend != null && friendList!=null)
            {
                // This works because onEnterChild stores a RoleElement in the row canvas, which is
                // the parent of its toggle button.
                long roleId = ((lastSelectedFriend.Parent as UECanvas).UserData as RoleElement).roleId;
                for (int i = 0; i < friendList.Count; i++)
                {
                    if (friendList[i].nRoleId == roleId)
                    {
                        // Only the first matching entry is removed; the grid then shrinks by one
                        // row and scrolls to the removed position.
                        friendList.Remove(friendList[i]);
                        mScrollPanel.SetRows(friendList.Count, true);
                        mScrollPanel.ShowAt(i, 1, true);
                        break;
                    }
                }
            }
        }
    }

    DisplayNode onEnterChild(int gx, int gy)
    {

        // gx is unused since the grid has one column; rows past the end of the list get no node.
        if (friendList != null && gy < friendList.Count)
        {
            UECanvas item = null;

            if (mFriendTemplateList.Count == 0)
            {
                item = mFriendTemplate.Clone() as UECanvas;
            }
            else
            {
                item = mFriendTemplateList[0];
                mFriendTemplateList.RemoveAt(0);
            }

            FRIEND_INFO info = friendList[gy];
            (item.GetUI("lab_name") as UELabel).Text = info.strRoleName;
            (item.GetUI("lab_lv") as UELabel).Text = "LV " + info.shLevel.ToString();
            RoleElement roleElement = new RoleElement();
            roleElement.roleId = info.nRoleId;
            roleElement.name = info.strRoleName;

            item.EnableChildren = false;
            item.Enable = true;
            item.UserData = roleElement;
            item.OnTouchClick = OnItemClick;
            // The avatar area is disabled when byOnline equals 1.
            item.GetUI("cav_touxiang").Disable = (1 == info.byOnline);
            // byProf 1 shows Img_head_zs; any other value shows img-touxiang instead.
            item.GetUI("Img_head_zs").Visible = (info.byProf == 1) ? true : false;
            item.GetUI("img-touxiang").Visible = (info.byProf == 1) ? false : true;
            return item;
        }
        return null;
    }

    void onExitChild(int gx, int gy, DisplayNode obj)
    {
        mFriendTemplateList.Add(obj as UECanvas );
    }

    /// <summary>
    /// Sorts higher byOnline first, then higher byProf. For example, A online 1 and B online 0
    /// gives -1, so A comes first. Equal keys return 0, and List.Sort does not keep such entries in
    /// their original order.
    /// </summary>
    int freindCompare(FRIEND_INFO A, FRIEND_INFO B)
    {
        if (A.byOnline > B.byOnline)
        {
            return -1;
        }
        else if (A.byOnline < B.byOnline)
        {
            return 1;
        }
        if (A.byProf > B.byProf)
        {
            return -1;
        }
        else if (A.byProf < B.byProf)
        {
            return 1;
        }
        return 0;
    }


    void OnItemClick(DisplayNode sender)
    {
        // Only one row stays selected: the previous toggle is cleared before the new one is set.
        if (lastSelectedFriend != null)
        {
            lastSelectedFriend.IsSelect = false;
        }
        lastSelectedFriend = (sender as UECanvas).GetUI("btn_haoyou") as UEToggleButton;
        lastSelectedFriend.IsSelect = true;

        TeamSystem teamSys = GameSystem.GetGameSystem<TeamSystem>();
        // Asks the team system for the touch menu of the tapped friend, using the role id stored
        // by onEnterChild.
        teamSys.RequetTouchMenu(kTouchFrom.kChatRoomFriend, ((sender as UECanvas).UserData as RoleElement).roleId);
    }

    void OnClick_Close(DisplayNode sender)
    {
        this.Visible = false;
    }

    void onScrollStop(DisplayNode sender)
    {
        UIScrollBase.ScrollPosition position = (sender as UEScrollPan).GetScrollPosition();
        // Mid shows only the down arrow, Top only the up arrow, NotReach both and OutOfRange
        // neither; any other value leaves the arrows as they were.
        if (position == UIScrollBase.ScrollPosition.Mid)//middle
        {
            mBtnUp.Visible = false;
            mBtnDown.Visible = true;
        }
        else if (position == UIScrollBase.ScrollPosition.Top)//top
        {
            mBtnUp.Visible = true;
            mBtnDown.Visible = false;
        }
        else if (position == UIScrollBase.ScrollPosition.NotReach)
        {
            mBtnUp.Visible = true;
            mBtnDown.Visible = true;
        }
        else if (position == UIScrollBase.ScrollPosition.OutOfRange)
        {
            mBtnUp.Visible = false;
            mBtnDown.Visible = false;
        }
    }

    /// <summary>
    /// Every touch outside ignoreRect hides the panel; returning null means no node inside the
    /// panel takes the hit through this override.
    /// </summary>
    protected override DisplayNode HitTest(Point2D globalPoint)
    {
        if (!ignoreRect.contains(globalPoint.x, globalPoint.y))
        {
            OnClick_Close(null);
        }

        return null;
    }
    public override void Dispose()
    {
        // The friends system holds delegates to this panel, so both must be removed before the
        // panel is released.
        friendSys.OnFriendListEnter -= HandleFriendsEnter;
        friendSys.OnRemoveFriendOrBlack -= HandleRemoveFriendOrBlack;
        mFriendTemplateList = null;
        mRoot = null;
        base.Dispose();
    }
}
