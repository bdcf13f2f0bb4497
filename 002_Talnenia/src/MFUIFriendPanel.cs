/*
 * Shows the player's friend list as a scrolling panel loaded from a GUI file, and handles
 * friend-system replies that refresh it. Init subscribes to FriendsSystem and asks for the list.
 * HandleFriendsEnter stores the reply and sizes the scroll panel. The panel then pulls rows
 * through EnterFriendChild, which binds a data row onto a pooled canvas, and gives canvases back
 * through ExitFriendChild. Clicks on a row record the chosen friend's id and name in mRoleId and
 * mRoleName. Later give-gift, remove and blacklist replies and the player menu act on that stored
 * id.
 */
using System;
using System.Collections.Generic;

using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Editor;
using CommonUI.Editor.UI;

using Talnenia;
using Talnenia.Net;

public class MFUIFriendPanel : MFUIFormBase
{
    /// <summary>
    /// Path of the GUI file that LoadFile builds the whole panel from.
    /// </summary>
    const string cRoothPathName = "/ui_edit/xml/shejiao/UI_haoyou.gui.xml";       // 好友面板资源路径
    const string cFriendScrollPanName = "beibaolan";            // 好友列表根节点名称
    const string cFriendCanvasName = "CharInfoPrefab";          // 好友信息容器名称

    const string cVipName = "10";                                // vip文字
    const string cFriendName = "lblCharName";                   // 好友名称文字
    const string cFriendLv = "Lv99";                            // 好友等级文字
    const string cFriendOnline = "zaixianxinxin";               // 好友在线状态文字
	const string cFriendCombat = "ZDLSZ";                       // 战斗数值
	const string cFavourValue = "HaoGanDuSZ";                   // 好感度数值

    private UERoot mRoot = null;                                // 根节点

    private UELabel mLFriendSize = null;                        // 好友数文字
    private UELabel mLGiftSize = null;                          // 赠送体力剩余次数文字

    private UECanvas mFriend = null;                            // 好友容器原型

    /// <summary>
    /// Holds every cloned row canvas for the panel's lifetime. It is used to hide all gift buttons
    /// at once and to dispose the clones in UnInit, whether or not they are currently in the pool.
    /// </summary>
    private List<UECanvas> m_FriendList = new List<UECanvas>(); // 好友列表（包括ScrFriendList）

    /// <summary>
    /// Data index of the row last picked by OnClickLook or OnClickSelect; OnClickGiveGift does not
    /// update it.
    /// </summary>
    private int mFriendIndex = 0;                               // 选中好友的列表位置
    /// <summary>
    /// Id of the friend the last row click targeted; 0 after a successful removal. The remove,
    /// blacklist and gift replies match m_friendData entries against this id.
    /// </summary>
    private long mRoleId = 0;                                   // 选中好友的ID

    private FriendsSystem mFriendSystem = null;

    private MFUIAddFriendPanel mAddFriend = null;

    private UEScrollPan mFriendScrollPan = null;                // 好友滚动面板
    /// <summary>
    /// Pool of row canvases not currently shown. EnterFriendChild takes from the front and
    /// ExitFriendChild appends back, so its size is ten minus the rows in view.
    /// </summary>
    private List<UECanvas> m_ScrFriendList = new List<UECanvas>();     // 满足面板输出的好友容器
    /// <summary>
    /// Friend entries from the last list reply; the scroll panel's row y indexes straight into this
    /// list.
    /// </summary>
    private List<FRIEND_INFO> m_friendData = new List<FRIEND_INFO> ();

    private int maxCount;                                       // 最大好友数
    private int mcurCount;                                      // 当前好友数
    private int mleftGiftCount;                                 // 剩余次数(赠送体力)
    private int maxGiftCount;                                   // 最大次数(赠送体力)

	/// <summary>
	/// Gift button from the most recent OnClickGiveGift, hidden when the matching success reply
	/// arrives.
	/// </summary>
	private UETextButton mSelectedGiveFift = null;				// 之前选择赠送的按钮

    private FRIEND_TYPE mCurFriend = FRIEND_TYPE.kFriend;       // 当前查看列表
    private string mRoleName = string.Empty;

    // 滚动面板前后按钮
    private UEToggleButton mSelectedFriendButton = null;        // 联动按钮
    private UEImageBox mImgArrowUp = null;                       // 向上状态图片
    private UEImageBox mImgArrowDown = null;                     // 向下状态图片

    private UELabel effNoData = null;   //无数据显示

    private TeamSystem mTeamSystem;
    /// <summary>
    /// Builds the UI and subscribes to team touch-menu replies at construction time. Friend-system
    /// events and the labels used by the reply handlers are only wired in Init, so Init must run
    /// before any friend reply is handled.
    /// </summary>
    public MFUIFriendPanel()
    {
        TouchStopHere = false;
        LoadFile();
        mTeamSystem = GameSystem.GetGameSystem<TeamSystem>();
        mTeamSystem.OnTouchMenuHandler += (TouchMenuHandler);
    }

    /// <summary>
    /// Only replies whose touchFrom equals 4 open the player menu here; other sources are ignored
    /// by this panel.
    /// </summary>
    public void TouchMenuHandler(TouchMenuResponse response)
    {

        if (response.touchFrom == 4)
        {
            MFPlayerMenu.ShowMFUIMenuPanelOnTouch(response, string.Empty, null);
        }
    }
    /// <summary>
    /// 加载UI界面
    /// </summary>
    private void LoadFile()
    {
        // The created tree is added under this form, and the no-data label is looked up before
        // CreateFriendList detaches the row prototype from it.
        mRoot = UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        AddChild(mRoot);
        effNoData = mRoot.GetUI("Txt_moren") as UELabel;
        CreateFriendList();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_FriendPanel;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public void Show1()
    {
        mRoot.Visible = true;
        RequestFriendList();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void Hide1()
    {
        mRoot.Visible = false;
    }

    /// <summary>
    /// 执行初始化操作
    /// </summary>
    public override void Init()
    {
        mRoot.GetUI("btnRecommend").OnTouchClick = OnClickRecommend;
        mRoot.GetUI("Btn_addfriend").OnTouchClick = OnClickAddFriend;
        mLFriendSize = mRoot.GetUI("friend_blacklistSZ") as UELabel;
        mLGiftSize = mRoot.GetUI("ShengYuSongLiSZ") as UELabel;
        mImgArrowUp = mRoot.GetUI("up") as UEImageBox;
        mImgArrowDown = mRoot.GetUI("down") as UEImageBox;
        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;

        mFriendSystem = GameSystem.GetGameSystem<FriendsSystem>();
        mFriendSystem.OnFriendListEnter += (HandleFriendsEnter);
        // Assigned with = rather than +=, so it replaces any other give-gift handler; UnInit
        // clears it to null to match.
        mFriendSystem.OnGiveGiftEnter = (HandleGiveGiftEnter);
        mFriendSystem.OnAddFriendOrBlack += (HandleAddBlack);
        mFriendSystem.OnRemoveFriendOrBlack += (HandleRemoveFriend);

        RequestFriendList();
    }

    /// <summary>
    /// 请求好友列表
    /// </summary>
    private void RequestFriendList()
    {
        mFriendSystem.RequestFriendList();
    }

    /// <summary>
    /// 请求好友列表回包处理
    /// </summary>
    /// <param name="response">好友基本信息返回包</param>
    private void HandleFriendsEnter(FriendsListResponse response)
    {
        maxCount = response.maxCount;
        mcurCount = response.curCount;
        maxGiftCount = response.maxGiftCount;
        mleftGiftCount = response.leftGiftCount;
        mLFriendSize.Text = mcurCount.ToString() + "/" + maxCount.ToString();
        mLGiftSize.Text = mleftGiftCount.ToString() + "/" + maxGiftCount.ToString();
        m_friendData = response.friendListInfo;

        InitFriendScrollPan();
    }

    /// <summary>
    /// 加黑名单协议返回处理
    /// </summary>
    /// <param name="response"></param>
    private void HandleAddBlack(AddFriendOrBlackResponse response)
    {
        if (response.Opt() == 0)
        {
            if (response.GetMessageType() == 1)
            {
                //添加好友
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

            if (isContain == true)
            {
                mcurCount--;
                mLFriendSize.Text = mcurCount.ToString() + "/" + maxCount.ToString();
                InitFriendScrollPan();
                mRoleId = 0;
            }
        }
    }

    /// <summary>
    /// 删除好友协议返回
    /// </summary>
    public void HandleRemoveFriend(RemoveFriendOrBlackResponse response)
    {
        if (response.Opt() == 0)
        {
            if (response.GetMessageType() == 2)
            {
                //黑名单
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

            if (isContain == true)
            {
                mcurCount--;
                mLFriendSize.Text = mcurCount.ToString() + "/" + maxCount.ToString();
                InitFriendScrollPan();
                mRoleId = 0;
            }
        }
    }
    /// <summary>
    /// 赠送体力后的回报处理
    /// </summary>
    /// <param name="response"></param>
    private void HandleGiveGiftEnter(GiveGiftsResponse response)
    {
        if (response.Opt() == 0)
        {
			//success
            mleftGiftCount--;
            mLGiftSize.Text = mleftGiftCount.ToString() + "/" + maxGiftCount.ToString();
            bool isContain = false;

            for (int i = 0; i < m_friendData.Count; i++)
            {
                if (m_friendData[i].nRoleId == mRoleId)
                {
                    isContain = true;
                    m_friendData[i].giftType = 1;

                    break;
                }
            }
            if (isContain)
			{
				if(mSelectedGiveFift != null)
				{
					mSelectedGiveFift.Visible = false;
				}
			}



            // Once no gifts are left, the gift button is hidden on every clone, including pooled
            // ones. SetFriendInfo also keeps it hidden for rows bound later.
            if (mleftGiftCount <= 0)
            {
                for (int i = 0; i < m_FriendList.Count; i++)
                {
                    m_FriendList[i].GetUI("btn_gongji").Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// 创建没有数据的容器
    /// </summary>
    private void CreateFriendList()
    {
        // The prototype canvas is detached from the tree once and kept only as the source for
        // clones and for row width and height.
        if (mFriend == null)
        {
            mFriend = mRoot.GetUI(cFriendCanvasName) as UECanvas;
            mFriend.RemoveFromParent(false);
        }

        // Ten clones are made, so at most ten rows can be on screen at once. Each clone gets the
        // same head and gift handlers, which find their data row from the canvas position at click
        // time.
        for (int i = 1; i <= 10; i++)
        {
            UECanvas friend = mFriend.Clone() as UECanvas;
            friend.Visible = true;
            m_ScrFriendList.Add(friend);
            (friend.GetUI("Cvs_head") as UECanvas).OnTouchClick = OnClickLook;
            (friend.GetUI("btn_gongji") as UETextButton).OnTouchClick = OnClickGiveGift;
            (friend.GetUI("btn_gongji") as UETextButton).Visible = false;
        }
        // The same ten canvases are also recorded in m_FriendList, which keeps them after the pool
        // has lent them out.
        m_ScrFriendList.ForEach(delegate(UECanvas i)
        {
            m_FriendList.Add(i);
        });
    }

    /// <summary>
    /// 得到好友列表数据
    /// </summary>
    private void InitFriendScrollPan()
    {
        // The first call looks up the scroll panel, wires the row callbacks and initializes it
        // with the prototype's size and the data count. Later calls only reset the row count.
        if (mFriendScrollPan == null)
        {
            mFriendScrollPan = mRoot.GetUI(cFriendScrollPanName) as UEScrollPan;
            mFriendScrollPan.OnChildEnterBounds = EnterFriendChild;
            mFriendScrollPan.OnChildExitBounds = ExitFriendChild;
            mFriendScrollPan.OnStop = StopFriendChild;
            mFriendScrollPan.Initialize(mFriend.Width, mFriend.Height, m_friendData.Count, 1);
        }
        else
            mFriendScrollPan.SetRows(m_friendData.Count);

        // The "no data" label is shown exactly when the list is empty, including after the last
        // friend is removed.
        if (m_friendData.Count == 0)
        {
            effNoData.Visible = true;
        }
        else
        {
            effNoData.Visible = false;
        }
    }

    /// <summary>
    /// 滚动面板停止滚动回调函数
    /// </summary>
    /// <param name="sender">事件触发组件对象</param>
    private void StopFriendChild(DisplayNode sender)
    {
        UIScrollBase.ScrollPosition pos = (sender as UEScrollPan).GetScrollPosition();

        if (pos == UIScrollBase.ScrollPosition.SP_BEGIN)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = true;
        }
        else if (pos == UIScrollBase.ScrollPosition.SP_END)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = false;
        }
        else if (pos == UIScrollBase.ScrollPosition.SP_MIDDLE)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = true;
        }
        else if (pos == UIScrollBase.ScrollPosition.SP_TOP_END_DOWN)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = false;
        }
    }

    /// <summary>
    /// Item离开滚动面板回调函数
    /// </summary>
    /// <param name="sender">事件触发组件对象</param>
    private void ExitFriendChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas friend = obj as UECanvas;
        m_ScrFriendList.Add(friend);
    }

    /// <summary>
    /// Item进入滚动面板回调函数
    /// </summary>
    /// <param name="sender">事件触发组件对象</param>
    private UECanvas EnterFriendChild(int gx, int gy)
    {
        if (m_ScrFriendList.Count > 0 && gy < m_friendData.Count)
        {
            SetFriendInfo(gy);

            UECanvas friend = m_ScrFriendList[0];
            m_ScrFriendList.RemoveAt(0);

            return friend;
        }
        else
            return null;
    }

    /// <summary>
    /// 初始化滚动面板信息
    /// </summary>
    /// <param name="index">列表位置</param>
    private void SetFriendInfo(int index)
    {
        // The head area is disabled when byOnline equals 1 and enabled for any other status.
        if (m_friendData[index].byOnline == 1)
        {
            m_ScrFriendList[0].GetUI("Cvs_head").Disable = true;
        }
        else
        {
            m_ScrFriendList[0].GetUI("Cvs_head").Disable = false;
        }

        // byProf 1 shows one head image and 3 shows the other; other values leave both images as
        // the reused canvas last had them.
        if (m_friendData[index].byProf == 1) //职业为战士或者牧师
        {
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = true;
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = false;
        }
        else if (m_friendData[index].byProf == 3)
        {
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = true;
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = false;
        }
        (m_ScrFriendList[0].GetUI(cVipName) as UELabel).Text = m_friendData[index].shVipLevel.ToString();      // Vip
        (m_ScrFriendList[0].GetUI(cFriendName) as UELabel).Text = m_friendData[index].strRoleName;      // 名称
        (m_ScrFriendList[0].GetUI(cFriendLv) as UELabel).Text = m_friendData[index].shLevel.ToString();        // 等级 
		(m_ScrFriendList[0].GetUI(cFriendCombat) as UELabel).Text = m_friendData[index].CombatEffect.ToString();        // 战斗力 
		(m_ScrFriendList[0].GetUI(cFavourValue) as UELabel).Text = m_friendData[index].favourValue.ToString();        // 好感度数值


        // The status text comes from the game dictionary, keyed by the byOnline value.
        string OnlineStatus = ItemManager.getInstance.gameDictMap.getValue("friendsStatus","gameDictMap1")
			.getValue(m_friendData[index].byOnline,"gameDictMap2");           // 在线状态

        UELabel komgName2 = (UELabel)m_ScrFriendList[0].GetUI("KongXianZhong");
        komgName2.Text = OnlineStatus;

        // Statuses 3, 4 and 1 or 2 each get a fixed text color; other values keep the canvas's
        // previous color.
        if (m_friendData[index].byOnline == 3)  // 离线
        {
            komgName2.SetTextColor(0x2AF8DDFF);
        }
        else if (m_friendData[index].byOnline == 4) // 死亡
        {
            komgName2.SetTextColor(0x23FF00FF);
        }
        else if (m_friendData[index].byOnline == 1 || m_friendData[index].byOnline == 2)     // 在线
        {
            komgName2.SetTextColor(0xFFFFFFFF);
        }

        // The gift button shows only when gifts remain and this friend's giftType is still 0.
        if (mleftGiftCount > 0)
        {
			if(m_friendData[index].giftType == 0)	//没有赠送体力
			{
				(m_ScrFriendList[0].GetUI("btn_gongji") as UETextButton).Visible = true;
			}
			else	//已经赠送
			{
				(m_ScrFriendList[0].GetUI("btn_gongji") as UETextButton).Visible = false;
			}
        }
        else
        {
            m_ScrFriendList[0].GetUI("btn_gongji").Visible = false;
        }

		UEImageBox teamIcon = m_ScrFriendList[0].GetUI ("ZuDui") as UEImageBox;
        teamIcon.Visible = m_friendData[index].teamStatus == 1 ? true : false;   // 组队图标是否隐藏
    }

    /// <summary>
    /// 查看好友资料
    /// </summary>
    /// <param name="sender">事件触发组件对象</param>
    private void OnClickLook(DisplayNode sender)
    {
        UIScrollPan pan = mRoot.GetUI(cFriendScrollPanName) as UIScrollPan;
        Point2D index = pan.GetChildIndexInView(sender.Parent);
        int index2 = (int)(index.y);
        mFriendIndex = index2;
        mRoleId = m_friendData[index2].nRoleId;
        mRoleName = m_friendData[index2].strRoleName;

        mTeamSystem.RequetTouchMenu(kTouchFrom.kSocial, mRoleId);
    }

    /// <summary>
    /// 选择好友
    /// </summary>
    /// <param name="sender">事件触发组建对象</param>
    private void OnClickSelect(DisplayNode sender)
    {
        UIScrollPan pan = mRoot.GetUI(cFriendScrollPanName) as UIScrollPan;
        Point2D index = pan.GetChildIndexInView(sender.Parent);
        int index2 = (int)(index.y);
        mFriendIndex = index2;
        mRoleId = m_friendData[index2].nRoleId;
        mRoleName = m_friendData[index2].strRoleName;
    }

    /// <summary>
    /// 赠送体力点击
    /// </summary>
    /// <param name="sender">事件触发组建对象</param>
    private void OnClickGiveGift(DisplayNode sender)
    {
		mSelectedGiveFift =  sender as UETextButton;

        UIScrollPan pan = mRoot.GetUI(cFriendScrollPanName) as UIScrollPan;
        Point2D index = pan.GetChildIndexInView(sender.Parent);
        int index2 = (int)(index.y);
        mRoleId = m_friendData[index2].nRoleId;

        mFriendSystem.RequestGiveGift(mRoleId);
    }

    /// <summary>
    /// 从好友界面进入添加好友界面
    /// </summary>
    /// <param name="sender">事件触发组建对象</param>
    private void OnClickAddFriend(DisplayNode sender)
    {
        // A single add-friend panel is created once and reused, and it is added under the root
        // again on each open.
        if (mAddFriend == null)
        {
            mAddFriend = new MFUIAddFriendPanel();
        }
        mRoot.AddChild(mAddFriend);

        mAddFriend.Show();
    }

    /// <summary>
    /// 打开推荐好友界面
    /// </summary>
	/// <param name="sender">事件触发组件对象</param>
    private void OnClickRecommend(DisplayNode sender)
    {
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_RecommFriendsPanel);
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    /// <summary>
    /// 执行与Init对应的逆操作
    /// </summary>
    public override void UnInit()
    {
        mTeamSystem.OnTouchMenuHandler -= (TouchMenuHandler);
        mRoot = null;

        if (mFriend != null)
        {
            mFriend.Dispose();
            mFriend = null;
        }

        // Each clone is detached from its parent and disposed; canvases in the pool appear in both
        // lists.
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

        // These unsubscribe calls match the ones in Init, so a disposed panel no longer receives
        // friend replies.
        mFriendSystem.OnFriendListEnter -= (HandleFriendsEnter);
        mFriendSystem.OnGiveGiftEnter = null;
        mFriendSystem.OnAddFriendOrBlack -= (HandleAddBlack);
        mFriendSystem.OnRemoveFriendOrBlack -= (HandleRemoveFriend);

        mFriendIndex = 0;

        mFriendScrollPan = null;
        m_friendData.Clear();

        if (mAddFriend != null)
        {
            mAddFriend = null;
        }
    }

    /// <summary>
    /// Builds the five localized menu entries in fixed order, and that order decides each entry's
    /// position in the menu.
    /// </summary>
    public void SetMenu()        // 显示菜单列表
    {
        List<string> menuData = new List<string>();
        menuData.Add(TextConstant.GetValue(TextConstantName.GUILD_MENU_PRIVATECHAT));
        menuData.Add(TextConstant.GetValue(TextConstantName.BTNMENU_TEAM));
        menuData.Add(TextConstant.GetValue(TextConstantName.GUILD_MENU_CHECKINFO));
        menuData.Add(TextConstant.GetValue(TextConstantName.BTNMENU_REMOVEFRIEND));
        menuData.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDBLACKLIST));
        ShowMenu(menuData);
    }

    /// <summary>
    /// Creates a new menu panel on each call and attaches it at a fixed point under the
    /// "FriendsList" canvas. If that canvas is absent, no menu is shown.
    /// </summary>
    public void ShowMenu(List<string> list)
    {
        MFUIMenuPanel menu = null;
        if (menu == null)
        {
            menu = new MFUIMenuPanel();
        }

        UECanvas conFriend = mRoot.GetUI("FriendsList") as UECanvas;
        if (conFriend != null)
        {
            conFriend.AddChild(menu);
            menu.Init(list, OnClickMenu, CloseMenu, new Point2D(155, 166),
                MFUIMenuPanel.MFUIMENU_TYPE.E_MENU_NO_TITLE, string.Empty);
        }
    }

    /// <summary>
    /// 点击玩家菜单触发事件
    /// </summary>
    /// <param name="id">点击的菜单屏蔽词选项</param>
    /// <param name="sender">事件触发组件对象</param>
    private void OnClickMenu(byte id, DisplayNode sender)
    {
        mFriendSystem.ClickPlayer(id,mRoleId,mRoleName);
    }

    /// <summary>
    /// 关闭玩家菜单
    /// </summary>
    /// <param name="sender">事件触发组件对象</param>
    private void CloseMenu(DisplayNode sender)
    {
        sender.RemoveFromParent();
        sender.Dispose();
        sender = null;
    }
}
