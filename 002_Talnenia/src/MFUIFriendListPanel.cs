/*
 * Shows a scrollable list of the player's friends, and tapping one makes that name the mail
 * recipient and closes the panel. The constructor loads the layout and runs Init, which wires the
 * close button, subscribes to the friend system's list event, sends the request and plays the
 * opening animation. When the response arrives, GetFriendList copies it into m_friendData and
 * builds or resets the scroll list, which calls CallBack to fill each row canvas from m_friendData
 * by index. Hide shrinks the root and, once the animation finishes, removes and disposes the
 * panel, whose UnInit unsubscribes and clears the scroll list.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Action;
using Talnenia.Net;
using CommonUI.UI;
using CommonUI.Node;

public class MFUIFriendListPanel : MFUIFormBase
{
    #region attribute
    private const string FriendBox = "friendbox";
    private const string FriendSelect = "dikuang";
    private const string FriendName = "lblCharName";
    private const string FriendLV = "Lv99";
    private const string FriendWork = "zhiye1";
    private const string FriendOnline = "ZDLSZ";
    private const string ReturnBtn = "close";

    /// <summary>
    /// Root of the loaded layout, set once in LoadFile; every GetUI lookup in the panel goes
    /// through it.
    /// </summary>
    private UERoot mRoot = null;

    private UECanvas mFriend = null;
    private UEScrollPan mFriendScrollPan = null;
    /// <summary>
    /// Created on the first list response and reused through Reset afterwards; UnInit clears it and
    /// sets it to null.
    /// </summary>
    private UEScrollPanList mScrollPanList = null;
    private UECanvas mFriendCvs = null;

    private List<UECanvas> m_FriendList = new List<UECanvas>();
    private List<UECanvas> m_ScrFriendList = new List<UECanvas>();
    /// <summary>
    /// CallBack indexes this by row, so it must hold at least as many entries as the count given to
    /// InitScrollPan.
    /// </summary>
    private List<FRIEND_INFO> m_friendData = new List<FRIEND_INFO>();
    #endregion


    #region constructor
    public MFUIFriendListPanel()
    {
        // Init runs from here, so creating the panel already requests the list and starts the
        // opening animation.
        LoadFile();
    }
    #endregion

    #region load ui xml
    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(
              "/ui_edit/xml/shejiao/UI_Email_haoyou.gui.xml");

        this.AddChild(mRoot);

        // Init looks up children through mRoot, so it must run after mRoot is assigned.
        Init();
    }
    #endregion

    #region show
    public override void Show()
    {
        UECanvas cvs = mRoot.GetUI("haoyouxuanze1") as UECanvas;
        // Centres the canvas on the root's origin; for example, a width of 400 gives X = -200.
        cvs.X = -cvs.Width*0.5f;
        cvs.Y = -cvs.Height * 0.5f;
        this.Enable = true;

        ScaleAction t_action = new ScaleAction();
        t_action.ScaleX = 1f;
        t_action.ScaleY = 1f;
        t_action.Duration = showDuration;
        t_action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_BACKOUT;
        mRoot.AddAction(t_action);
    }
    #endregion

    #region hide
    public override void Hide()
    {
        UECanvas cvs = mRoot.GetUI("haoyouxuanze1") as UECanvas;
        this.Enable = false;

        ScaleAction t_action = new ScaleAction();
        t_action.ScaleX = 0.1f;
        t_action.ScaleY = 0.1f;
        t_action.Duration = hideDuration;
        t_action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_BACKIN;
        // The panel is removed and disposed when the shrink finishes, so a hidden panel is not
        // shown again.
        t_action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(t_action);
    }
	
	protected override void HideCallBack(IActionCompment sender)
	{
        this.RemoveFromParent(false);
        Dispose();
	}
    #endregion

    #region init
    public override void Init()
    {
        mFriendCvs = mRoot.GetUI("friendCvs") as UECanvas;
        // This template canvas is hidden and is passed to the scroll list as its row canvas.
        mFriendCvs.Visible = false;
        mRoot.GetUI(ReturnBtn).OnTouchClick = OnClickReturn;
        FriendsSystem _sys = GameSystem.GetGameSystem<FriendsSystem>();
        // The handler is attached before the request is sent, so it is already in place for the
        // reply.
        _sys.OnFriendListEnter += GetFriendList;
        _sys.RequestFriendList();
        Show();
    }

    private void HandleVerifyFriendsData()
    {
    }
    #endregion

    #region uninit
    public override void UnInit()
    {
        FriendsSystem _sys = GameSystem.GetGameSystem<FriendsSystem>();
        // Detaching the handler keeps later list responses from reaching this panel after
        // disposal, when mFriendCvs is null.
        _sys.OnFriendListEnter -= GetFriendList;
        if (mScrollPanList != null)
        {
            mScrollPanList.Clear();
            mScrollPanList = null;
        }
        mFriendCvs = null;
    }

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }
    #endregion

    private void OnClickReturn(DisplayNode sender)
    {
        m_friendData.Clear();
        this.Hide();
    }
    
    private void GetFriendList(FriendsListResponse res)
    {
        // Each response replaces the previous data rather than adding to it; a null list leaves
        // zero rows.
        m_friendData.Clear();
        List<FRIEND_INFO> _list = res.friendListInfo;
        if (_list != null)
        {
            for (int i = 0; i < _list.Count; i++)
            {
				m_friendData.Add(_list[i]);
            }
        }
		InitScrollPan (m_friendData.Count);
    }

	private void InitScrollPan(int count)
	{
		if (mScrollPanList == null)
		{
			UEScrollPan _pan = mRoot.GetUI ("friendScrollPan") as UEScrollPan;
			// The first response creates the list with the row count and CallBack; later responses
			// only reset the count.
			mScrollPanList = new UEScrollPanList(_pan,mFriendCvs,ScrollPanType.VERTICAL,count,CallBack,10);
		}
		else 
		{
			mScrollPanList.Reset (count);
		}
	}

	private void CallBack(UECanvas cvs,int index)
	{
		// A byProf of 1 or 3 picks one of the two head images; any other value leaves both as the
		// reused row last had them.
		if (m_friendData[index].byProf == 1)
		{
			cvs.GetUI ("Img_head_zs").Visible = true;
			cvs.GetUI ("Img_head_ss").Visible = false;
		}
		else if (m_friendData[index].byProf == 3)
		{
			cvs.GetUI ("Img_head_zs").Visible = false;
			cvs.GetUI ("Img_head_ss").Visible = true;
		}		
		(cvs.GetUI(FriendName) as UELabel).Text = "" + m_friendData[index].strRoleName;
		(cvs.GetUI(FriendLV) as UELabel).Text = "" + m_friendData[index].shLevel;
        UECanvas _temp = cvs.GetUI("Cvs_vip") as UECanvas;
        // The badge is hidden first so a reused row does not keep an earlier friend's badge; a VIP
        // level of 0 hides it and 3 shows "3".
        _temp.Visible = false;
        if (m_friendData[index].shVipLevel > 0)
        {
            _temp.Visible = true;
            (_temp.GetUI ("lab_vip") as UELabel).Text = "" + m_friendData[index].shVipLevel;
        }        
        (cvs.GetUI(FriendOnline) as UELabel).Text = "" + m_friendData[index].CombatEffect;
        UETextButton btn = cvs.GetUI(FriendSelect) as UETextButton;
        // OnClickFriend reads the role name back from UserData.
        btn.UserData = m_friendData[index].strRoleName;
        btn.OnTouchClick = OnClickFriend;
    }

    private void CreateFriendList()
    {
        mFriend.Visible = false;
        // Makes ten visible clones of mFriend, puts them in m_ScrFriendList, and then copies them
        // into m_FriendList.
        for (int i = 1; i <= 10; i++)
        {
            UECanvas _cvs = mFriend.Clone() as UECanvas;
            _cvs.Visible = true;
            m_ScrFriendList.Add(_cvs);
            _cvs.GetUI(FriendSelect).OnTouchClick = OnClickFriend;
        }
        m_ScrFriendList.ForEach(i =>
        {
            m_FriendList.Add(i);
        });
    }

    private void InitFriendScrollPan()
    {
    }

    private void GetFriendChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas _cvs = obj as UECanvas;
        m_ScrFriendList.Add(_cvs);
    }

    private UECanvas SendFriendChild(int gx, int gy)
    {
        // Hands out the first pooled canvas after filling it with row gy; with 3 friends, gy = 3
        // returns null, and an empty pool returns null too.
        if (m_ScrFriendList.Count > 0 && gy < m_friendData.Count)
        {
            // SetFriendInfo writes into m_ScrFriendList[0], so it has to run before that canvas is
            // removed.
            SetFriendInfo(gy);
            UECanvas _cvs = m_ScrFriendList[0];

            m_ScrFriendList.RemoveAt(0);
            return _cvs;
        }
        else return null;
    }

    private void SetFriendInfo(int index)
    {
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
        (m_ScrFriendList[0].GetUI(FriendName) as UELabel).Text = "" + m_friendData[index].strRoleName;
        (m_ScrFriendList[0].GetUI(FriendLV) as UELabel).Text = "" + m_friendData[index].shLevel;
        UECanvas _temp = m_ScrFriendList[0].GetUI("Cvs_vip") as UECanvas;
        _temp.Visible = false;
        if (m_friendData[index].shVipLevel > 0)
        {
            _temp.Visible = true;
            (_temp.GetUI ("lab_vip") as UELabel).Text = "" + m_friendData[index].shVipLevel;
        }        
        (m_ScrFriendList[0].GetUI(FriendOnline) as UELabel).Text = "" + m_friendData[index].CombatEffect;
    }

    private void OnClickFriend(DisplayNode sender)
    {//设置收件人
        UETextButton clickBtn = sender as UETextButton;
        // The name comes from the UserData that CallBack set on this button.
        string strName = clickBtn.UserData as string;
        GameSystem.GetInstance().GetMailSystem().SetRecipients(strName);
        Hide();
    }
}
