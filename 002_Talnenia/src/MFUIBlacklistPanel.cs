/*
 * Shows the player's blacklist as a scrolling list that reuses a pool of ten row canvases cloned
 * from a template row. Init hooks the friends system's blacklist and removal callbacks and
 * requests the list; the blacklist response replaces the data and resizes the scroll pan. As a row
 * scrolls into view, the pan takes a free canvas from the pool, filled with that row's data, and
 * the canvas goes back to the pool when the row leaves. A row's remove button sends a removal
 * request and remembers the role id, so the matching response can drop that entry and refresh the
 * list.
 */
using System;
using Talnenia;
using System.Collections.Generic;
using CommonUI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Action;
using Talnenia.Net;

public class MFUIBlacklistPanel : MFUIFormBase
{
    #region 控件名字
    private const string FriendBox = "beibaolan";
    private const string cFriend =  "CharInfoPrefab";
    private const string cFriendName = "lblCharName";
    private const string cFriendLV = "Lv99";
    private const string cFriendCombat = "ZDLSZ";
    #endregion

    /// <summary>
    /// m_FriendList keeps every cloned row so they can be disposed; m_ScrFriendList is the pool of
    /// rows not currently handed to the scroll pan.
    /// </summary>
    private List<UECanvas> m_FriendList = new List<UECanvas>();
    private List<UECanvas> m_ScrFriendList = new List<UECanvas>();

    private UERoot mRoot;
    private UECanvas mFriend;
    private int mFriendIndex = 0;
    private List<FRIEND_INFO> m_friendData = new List<FRIEND_INFO>();

    private long mRoleId = 0;
    private FriendsSystem mFriendSystem;

    private UEScrollPan mFriendScrollPan;
    private UELabel effNoData;
    private UEImageBox mImgArrowUp;
    private UEImageBox mImgArrowDown;

    public MFUIBlacklistPanel()
    {
        TouchStopHere = false;

        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/shejiao/UI_heimingdan.gui.xml");
        this.AddChild(mRoot);

      effNoData=  mRoot.GetUI("Txt_moren") as UELabel;
      mImgArrowUp = mRoot.GetUI("up") as UEImageBox;
        mImgArrowDown = mRoot.GetUI("down") as UEImageBox;
        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;
        CreateFriendList();
    }

    public override uint GetID()
    {
        return 40140604u;
    }

    public void Show1()
    {
        mRoot.Visible = true;
        RequestBlack();
    }

    public void Hide1()
    {
        mRoot.Visible = false;
    }

    public override void Init()
    {
        mFriendSystem = GameSystem.GetGameSystem<FriendsSystem>();
        // The blacklist callback is assigned, which replaces any earlier handler, while the
        // removal handler is added to the event; UnInit therefore clears the first and
        // unsubscribes the second.
        mFriendSystem.OnBlackListEnter = HandleBalckListsEnter;
        mFriendSystem.OnRemoveFriendOrBlack += HandleRemoveBlack;
        RequestBlack();
    }

    private void RequestBlack()
    {
        mFriendSystem.RequestBlackList();
    }

    public void HandleRemoveBlack(RemoveFriendOrBlackResponse response)
    {
        // Only responses with Opt() 0 and a message type other than 1 are handled. The list is
        // rebuilt only when an entry with the remembered role id was found and removed.
        if (response.Opt() == 0)
        {
            if (response.GetMessageType() == 1)
            {
                return;
            }
            bool isContain = false;
            for (int i = m_friendData.Count; i > 0; i--)
            {
                if (m_friendData[i - 1].nRoleId == mRoleId)
                {
                    isContain = true;
                    m_friendData.Remove(m_friendData[i - 1]);
                    break;
                }
            }

            if (isContain)
            {
                InitFriendScrollPan();
            }
        }
    }

    void HandleBalckListsEnter(BlacklistRespose response)
    {
        m_friendData = response.blackInfoList;
        InitFriendScrollPan();
    }

    public override void UnInit()
    {
        mFriendSystem.OnBlackListEnter = null;
        mFriendSystem.OnRemoveFriendOrBlack -= HandleRemoveBlack;
        mFriendScrollPan = null;
  
        // The template row and the cloned rows in both lists are detached and disposed, and the
        // lists are then dropped.
        if (mFriend != null)
        {
            mFriend.Dispose();
            mFriend = null;
        }
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            m_FriendList[i].RemoveFromParent(false);
            m_FriendList[i].Dispose();
        }
        if (m_FriendList != null)
        {
            m_FriendList.Clear();
            m_FriendList = null;
        }
        for (int i = 0; i < m_ScrFriendList.Count; i++)
        {
            m_ScrFriendList[i].RemoveFromParent(false);
            m_ScrFriendList[i].Dispose();
        }
        if (m_ScrFriendList != null)
        {
            m_ScrFriendList.Clear();
            m_ScrFriendList = null;
        }
        mFriendIndex = 0;
        m_friendData.Clear();
    }

    public override void Dispose()
    {
        UnInit();

        base.Dispose();
    }
    private void CreateFriendList()
    {
        // The template is taken out of the layout once, so only clones appear in the pan. Each of
        // the ten clones starts in the free pool and is also recorded in m_FriendList.
        if (mFriend == null)
        {
            mFriend = mRoot.GetUI(cFriend) as UECanvas;
            mFriend.RemoveFromParent(false);
        }

        UECanvas newFriend = null;
        for (int i = 1; i <= 10; i++)
        {
            newFriend = mFriend.Clone() as UECanvas;
            newFriend.Visible = true;
            m_ScrFriendList.Add(newFriend);

            (newFriend.GetUI("btn_yichu") as UETextButton).OnTouchClick = OnClickDelete;
        }
        m_ScrFriendList.ForEach(i => { m_FriendList.Add(i); });
    }
    private void InitFriendScrollPan()
    {
        // The first call sets the pan's callbacks and sizes rows from the template. Later calls
        // only reset the row count, so a refreshed list of 3 entries shows 3 rows. The no-data
        // label is visible exactly when the list is empty.
        if (mFriendScrollPan == null)
        {
            mFriendScrollPan = (UEScrollPan)mRoot.GetUI(FriendBox);
            mFriendScrollPan.OnChildEnterBounds = SendFriendChild;
            mFriendScrollPan.OnChildExitBounds = GetFriendChild;
            mFriendScrollPan.OnStop = StopFriendChild;
            mFriendScrollPan.Initialize(mFriend.Width, mFriend.Height, m_friendData.Count, 1);
        }
        else
        {
            mFriendScrollPan.SetRows(m_friendData.Count, true);
        }
        if (m_friendData.Count == 0)
        {
            effNoData.Visible = true;
        }
        else
        {
            effNoData.Visible = false;
        }
    }
    private void StopFriendChild(DisplayNode sender)
    {
        // Down arrow only at the bottom, up arrow only at the top, both in the middle, and neither
        // for SCROLL_NONE.
        UIScrollBase.ScrollPosition pos = (sender as UEScrollPan).GetScrollPosition();
        if (pos == UIScrollBase.ScrollPosition.SCROLL_BOTTOM)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = true;
        }
        else if (pos == UIScrollBase.ScrollPosition.SCROLL_TOP)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = false;
        }
        else if (pos == UIScrollBase.ScrollPosition.SCROLL_MIDDLE)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = true;
        }
        else if (pos == UIScrollBase.ScrollPosition.SCROLL_NONE)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = false;
        }
    }
    /// <summary>
    /// A row leaving the visible area returns its canvas to the end of the pool for reuse.
    /// </summary>
    private void GetFriendChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas wupin = obj as UECanvas;
        m_ScrFriendList.Add(wupin);
    }
    UECanvas SendFriendChild(int gx, int gy)
    {
        // Returns null when the pool is empty or gy is past the data. SetFriendInfo writes into
        // m_ScrFriendList[0], so it must run before that canvas is taken out of the pool. With ten
        // pooled rows, at most ten rows are out at once.
        if (m_ScrFriendList.Count > 0 && gy < m_friendData.Count)
        {
            SetFriendInfo(gy);

            UECanvas wupin = m_ScrFriendList[0];
            m_ScrFriendList.RemoveAt(0);
            if (mFriendIndex == gy)
            {
            }
            return wupin;
        }
        return null;
    }

    private void SetFriendInfo(int index)
    {

        // Only byProf values 1 and 3 switch the head images; any other value leaves whatever a
        // reused row showed before.
        if (m_friendData[index].byProf == 1)
        {
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = true;
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = false;
        }
        else if (m_friendData[index].byProf == 3)
        {
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = false;
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = true;
        }
        //vip图标
        (m_ScrFriendList[0].GetUI("10") as UELabel).Text = m_friendData[index].shVipLevel.ToString();
        (m_ScrFriendList[0].GetUI(cFriendName) as UELabel).Text = m_friendData[index].strRoleName;
        (m_ScrFriendList[0].GetUI(cFriendLV) as UELabel).Text = m_friendData[index].shLevel.ToString();
        (m_ScrFriendList[0].GetUI(cFriendCombat) as UELabel).Text = m_friendData[index].CombatEffect.ToString();
    }
    private void OnClickDelete(DisplayNode sender)
    {
        UIScrollPan scrollpan = (UIScrollPan)mRoot.GetUI(FriendBox);

        // The clicked button's parent is the row canvas, and the y of its index in the view is
        // used as the index into m_friendData.
        Point2D p = scrollpan.GetChildIndexInView(sender.Parent);
        int index = (int)p.y;

        // The role id is saved so the later removal response can find this entry.
        mRoleId = m_friendData[index].nRoleId;
        mFriendSystem.RequestRemoveFriendOrBlack(2, m_friendData[index].nRoleId);
    }

    private void OnClickSelect(DisplayNode sender)
    {
    }
}
