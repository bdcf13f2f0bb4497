/*
 * Shows a scrollable list of friend messages and lets the player handle them one at a time or in
 * bulk through the friends system. The constructor loads the layout. Init must run before Show1 or
 * any response, because it sets mFriendSystem, builds a pool of ten cloned row canvases and
 * registers the two response callbacks. The list response replaces m_friendData and resizes the
 * scroll pan, which fills visible rows on demand from the pool. A row click stores the message id
 * in selecteMsgId, so the later manage response can remove that entry and redraw the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Editor;

using Talnenia.Net;
using CommonUI.UI;

/// <summary>
/// 好友消息界面
/// </summary>
public class MFUIFMessagePanel : MFUIFormBase
{
    /// <summary>
    /// Layout file loaded by LoadFile; the next two names are looked up inside it for the scroll
    /// pan and for the row template that gets cloned.
    /// </summary>
    private const string cRoothPathName = "/ui_edit/xml/shejiao/UI_haoyouxiaoxi.gui.xml";
    private const string cMessageScrollPanName = "beibaolan";
    private const string cMessageCanvasName = "CharInfoPrefab";

    /// <summary>
    /// cFriendName, cFriendLv, cFriendCombat and cFavourValue are control names passed to GetUI
    /// inside a row in SetFriendInfo, not display values.
    /// </summary>
    private const string cFriendName = "lblCharName";      // 名字
    private const string cVipLv = "10";                    // vip
    private const string cFriendLv = "Lv99";               // 玩家等级
    private const string cFriendCombat = "ZDLSZ";          // 战斗力        
    private const string cFavourValue = "HaoGanDuSZ";           // 好友度

    private UERoot mRoot = null;                                                         // 根节点

    private UELabel mLGiftCount = null;                                                 // 送礼次数
    private UECanvas mFriend = null;                                                    // 好友
    /// <summary>
    /// Every clone made by CreateFMessageList, kept so UnInit can dispose rows that are currently
    /// held by the scroll pan as well as idle ones.
    /// </summary>
    private List<UECanvas> m_FriendList = new List<UECanvas>();                         // 好友表
    private int mFriendIndex = 0;                                                         // 好友索引
    private long mRoleId = 0;
    private FriendsSystem mFriendSystem = null;                                              // 好友系统
    /// <summary>
    /// Pool of rows not currently in view: EnterFriendChild takes from the front and
    /// ExitFriendChild appends to the end.
    /// </summary>
    private List<UECanvas> m_ScrFriendList = new List<UECanvas>();                       // 好友ScrollPan表
    /// <summary>
    /// Row gy of the scroll pan shows element gy of this list, so every index read from the view is
    /// used directly on it.
    /// </summary>
    private List<FriendMessage> m_friendData = new List<FriendMessage>();                // 数据表
    private FRIEND_TYPE mCurFriend = FRIEND_TYPE.kFriend;                                // 当前页签
    private UEScrollPan mMessageScrollPan = null;                                        // 滚动条
    private UELabel effNoData = null;
    private int mleftGiftCount;
    private int maxGiftCount;
    /// <summary>
    /// Id of the last message sent as a single request; ChangeList removes the entry with this id
    /// when the manage response arrives.
    /// </summary>
    private long selecteMsgId = 0;
    private string mRoleName = string.Empty;
    private UEImageBox mImgArrowUp = null;
    private UEImageBox mImgArrowDown = null;
    /// <summary>
    /// Scratch lists rebuilt from m_friendData on each bulk button click.
    /// </summary>
    private List<long> helpMsgIds = new List<long>();
    private List<long> giftMsgIds = new List<long>();
    private List<long> friendMsgIds = new List<long>();

    private TeamSystem mTeamSystem = null;
    /// <summary>
    /// Loads the layout at construction, so mRoot and the arrow images exist before Init looks up
    /// its controls.
    /// </summary>
    public MFUIFMessagePanel()
    {        
        this.TouchStopHere = false;
        this.TouchPassHere = true;
        LoadFile();
    }

    /// <summary>
    /// Raised by TeamSystem after RequetTouchMenu; only responses whose touchFrom is kSocial open
    /// the player menu, others are ignored here.
    /// </summary>
    public void TouchMenuHandler(TouchMenuResponse response)
    {

        if (response.touchFrom == (int)kTouchFrom.kSocial)
        {
            MFPlayerMenu.ShowMFUIMenuPanelOnTouch(response, string.Empty);
        }
    }

    // 读文件
    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        this.AddChild(mRoot);

        effNoData = mRoot.GetUI("Txt_moren") as UELabel;
        mImgArrowUp = mRoot.GetUI("up")as UEImageBox;
        mImgArrowDown = mRoot.GetUI("down") as UEImageBox;
        // Both arrows start hidden; only StopFriendChild shows them, after a scroll stops.
        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;
        mTeamSystem = GameSystem.GetGameSystem<TeamSystem>();
        // This subscription holds a reference to the panel until UnInit removes it.
        mTeamSystem.OnTouchMenuHandler += TouchMenuHandler;
    }

    // 获取界面ID

    public override uint GetID()
    {
        return 40140603u;
    }
    // 界面显示

    public void Show1()
    {
        // Each show asks for a fresh list; the data arrives later through HandleFriendsEnter.
        mRoot.Visible = true;
        RequestFMessages();
    }

    // 界面显示
    public void Hide1()
    {
        mRoot.Visible = false;
    }
    // 初始化函数

    public override void Init()
    {        
        mFriendSystem = GameSystem.GetGameSystem<FriendsSystem>();

        // 组件事件初始化
        (mRoot.GetUI("Btn_tianjia")).OnTouchClick = OnClickAcceptFrienAll;
        (mRoot.GetUI("Btn_shouli")).OnTouchClick = OnClickAcceptGiftAll;
        (mRoot.GetUI("Btn_bangzhu")).OnTouchClick = OnClickHelpAll;

        mLGiftCount = mRoot.GetUI("ShengYuSongLiSZ") as UELabel;

        // The row pool must exist before any data arrives, since EnterFriendChild draws rows from
        // it.
        CreateFMessageList();
        
        mFriendSystem = GameSystem.GetGameSystem<FriendsSystem>();
        // Handlers are assigned with =, so they replace any handler already set on the friends
        // system.
        mFriendSystem.OnMessageListEnter = HandleFriendsEnter;
        mFriendSystem.OnManageMessagesEnter = HandleManageMessageEnter;

        RequestFMessages();
    }
    //发起好友消息请求
    private void RequestFMessages()
    {
        mFriendSystem.RequestFMessageList();
    }
    //打开好友消息界面返回消息响应
    private void HandleFriendsEnter(FMessagesResponse response)
    {
        // The counter shows left over max; for example leftGiftCount 3 and maxGiftCount 5 give
        // "3/5".
        maxGiftCount = response.maxGiftCount;
        mleftGiftCount = response.leftGiftCount;
        mLGiftCount.Text = mleftGiftCount.ToString() + "/" + maxGiftCount.ToString();
        // The list from the response is used as the panel's data; later removals in ChangeList
        // change it.
        m_friendData = response.friendMessageList;
        InitMessageScrollPan();
    }
    
    //处理单个消息后刷新界面处理
    private void ChangeList(ManageFriendMessageResponse response)
    {
        bool isSucess = false;
        // Scans from the last entry down, indexing i - 1, and stops at the first entry matching
        // selecteMsgId; an empty list skips the loop.
        for(int i = m_friendData.Count; i > 0;i--)
        {
            if(m_friendData[i - 1].msgId == selecteMsgId)
            {
                isSucess = true;
                m_friendData.Remove(m_friendData[i - 1]);
                break;
            }
        }

        // The scroll pan is only refreshed when an entry was actually removed.
        if(isSucess)
        {
            InitMessageScrollPan();
        }
    }
    //处理单个消息及批量处理消息返回的响应
    private void HandleManageMessageEnter(ManageFriendMessageResponse response)
    {
        // When Opt() is 0, an accepted gift lowers the local counter, for example "3/5" to "2/5",
        // without waiting for a new list.
        if (response.Opt() == 0)
        {
            if (response.messageType == (int)kMessageType.kAcceptGift)
            {
                mleftGiftCount--;
                mLGiftCount.Text = mleftGiftCount.ToString() + "/" + maxGiftCount.ToString();
            }

            // Only when isOnKey is 0 is the selected entry removed; when it is not 0 the list is
            // left unchanged here.
            if (response.isOnKey == 0)
            {
                ChangeList(response);
            }
        }
        else if (response.deleteflag == 1)
        {
            ChangeList(response);
        }
    }

    //新增时创建好友UI界面列表
    private void CreateFMessageList()
    {
        // The template is fetched once and detached from the layout so that only clones appear in
        // the scroll pan.
        if (mFriend == null)
        {
            mFriend = mRoot.GetUI(cMessageCanvasName) as UECanvas;
            mFriend.RemoveFromParent(false);            
        }

        // Ten clones are made, and each gets its click handlers once, because rows are recycled
        // rather than rebuilt.
        for (int i = 1; i <= 10; ++i)
        {
            UECanvas friend = mFriend.Clone() as UECanvas;     // 克隆一个好友
            friend.Visible = true;                               // 可视
            m_ScrFriendList.Add(friend);

            // 添加事件           
            (friend.GetUI("Cvs_head") as UECanvas).OnTouchClick = OnClickLook;
            (friend.GetUI("btn_bangzhu") as UETextButton).OnTouchClick = OnClickHelp;            
            (friend.GetUI("btn_jieshouliwu") as UETextButton).OnTouchClick = OnClickAcceptGift;
            (friend.GetUI("btn_jieshouhaoyou") as UETextButton).OnTouchClick = OnClickAcceptFriend;
            (friend.GetUI("btn_jujue") as UETextButton).OnTouchClick = OnClickRejectFriend;
        }

        // Copies every clone into m_FriendList, since m_ScrFriendList shrinks as rows scroll into
        // view.
        m_ScrFriendList.ForEach(i => m_FriendList.Add(i));
    }

    //ScrollPan初始化
    private void InitMessageScrollPan()
    {
        // The first call configures the scroll pan; later calls only change its row count to match
        // m_friendData.
        if (mMessageScrollPan == null)
        {
            mMessageScrollPan = mRoot.GetUI(cMessageScrollPanName) as UEScrollPan;
            // Content height is fifty template rows; for example a template height of 80 gives
            // 4000.
            mMessageScrollPan.ContentHeight = 50 * mFriend.Height;
            mMessageScrollPan.ContentWidth = mFriend.Width;

            mMessageScrollPan.OnChildEnterBounds = EnterFriendChild;
            mMessageScrollPan.OnChildExitBounds = ExitFriendChild;
            mMessageScrollPan.OnStop = StopFriendChild;

            mMessageScrollPan.Initialize(mFriend.Width, mFriend.Height, m_friendData.Count, 1);
        }
        else
        {
            mMessageScrollPan.SetRows(m_friendData.Count);
        }

        // The empty-list text is shown only when no messages remain.
        if (m_friendData.Count == 0)
        {
            effNoData.Visible = true;
        }
        else
        {
            effNoData.Visible = false;
        }
    }

    // 滚动停止事件
    private void StopFriendChild(DisplayNode sender)
    {
        // Middle shows only the down arrow, Begin only the up arrow, Inside both and All neither;
        // any other position leaves both arrows as they were.
        UIScrollBase.ScrollPosition scrollPosition = (sender as UEScrollPan).GetScrollPosition();

        if (scrollPosition == UIScrollBase.ScrollPosition.Middle)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = true;
        }
        else if (scrollPosition == UIScrollBase.ScrollPosition.Begin)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = false;
        }
        else if (scrollPosition == UIScrollBase.ScrollPosition.Inside)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = true;            
        }
        else if (scrollPosition == UIScrollBase.ScrollPosition.All)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = false;            
        }
    }

    // 子节点退出视野
    private void ExitFriendChild(int gx, int gy, DisplayNode obj)
    {
        // The row leaving the view goes back to the end of the pool for reuse.
        UECanvas chat = obj as UECanvas;
        m_ScrFriendList.Add(chat);
    }

    // 子节点进入视野
    private UECanvas EnterFriendChild(int gx, int gy)
    {
        // Returns null when the pool is empty or gy is past the data. SetFriendInfo fills pool[0]
        // before it is removed, so these two steps must stay in this order.
        if (m_ScrFriendList.Count > 0)
        {
            if (gy < m_friendData.Count)
            {
                SetFriendInfo(gy);
                UECanvas chat = m_ScrFriendList[0];
                m_ScrFriendList.RemoveAt(0);

                return chat;
            }
        }

        return null;
    }
    //设置UI界面内容
    private void SetFriendInfo(int index)
    {
        //判断职业
        if (m_friendData[index].byProf == 1)
        {
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = true;
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = false;
        }
        else if (m_friendData[index].byProf == 3)
        {
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = true;
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = false;
        }

        (m_ScrFriendList[0].GetUI(cFriendName) as UELabel).Text = m_friendData[index].strRoleName;
        (m_ScrFriendList[0].GetUI(cFriendLv) as UELabel).Text = m_friendData[index].shLevel.ToString();
        (m_ScrFriendList[0].GetUI(cFriendCombat) as UELabel).Text = m_friendData[index].CombatEffect + "";
        UELabel hlable = m_ScrFriendList[0].GetUI("HaoGanDu") as UELabel;
        UELabel hvalue = m_ScrFriendList[0].GetUI(cFavourValue) as UELabel;
        // Friend requests hide the favour label and value; every other type shows favourValue.
        if (m_friendData[index].messageType == (int)kMessageType.kAcceptFriend)
        {
            hlable.Visible = false;
            hvalue.Visible = false;
        }
        else
        {
            hlable.Visible = true;
            hvalue.Visible = true;
            hvalue.Text = m_friendData[index].favourValue.ToString();
        }
        
        int textID = m_friendData[index].interactionId;
        // The middle text comes from interactionId through ItemManager's language table.
        string text = ItemManager.getInstance.getLanguageText(textID);
        (m_ScrFriendList[0].GetUI("ZhongJianLab") as UELabel).Text = text;

        // All action buttons are hidden first because a recycled row may still show buttons from
        // its previous message. Then kHelpFriend shows help, kAcceptGift shows accept gift, and
        // kAcceptFriend shows both reject and accept friend.
        UETextButton Bangzhu = m_ScrFriendList[0].GetUI("btn_bangzhu") as UETextButton;
        Bangzhu.Visible = false;
        UETextButton songli = m_ScrFriendList[0].GetUI("btn_jieshouliwu") as UETextButton;
        songli.Visible = false;
        UETextButton jujue = m_ScrFriendList[0].GetUI("btn_jujue") as UETextButton;
        jujue.Visible = false;
        UETextButton haoyou = m_ScrFriendList[0].GetUI("btn_jieshouhaoyou") as UETextButton;
        haoyou.Visible = false;

        if (m_friendData[index].messageType == (int)kMessageType.kHelpFriend)
        {
            Bangzhu.Visible = true;
        }
        else if (m_friendData[index].messageType == (int)kMessageType.kAcceptGift)
        {            
            songli.Visible = true;
        }
        else if (m_friendData[index].messageType == (int)kMessageType.kAcceptFriend)
        {
            jujue.Visible = true;
            haoyou.Visible = true;
        }
    }
    //响应点击单个添加好友消息处理事件
    private void OnClickAcceptFriend(DisplayNode sender)
    {
        // The button's parent is its row canvas; its y position in the view is the index into
        // m_friendData.
        UIScrollPan scrollPanDetail = mRoot.GetUI(cMessageScrollPanName) as UIScrollPan;
        Point2D upPoint = scrollPanDetail.GetChildIndexInView(sender.Parent);
        int indexDetail = (int)upPoint.y;

        // The id is stored so ChangeList can remove this entry when the response arrives.
        selecteMsgId = m_friendData[indexDetail].msgId;

        mFriendSystem.RequestHandleMessage(kMessageType.kAcceptFriend, selecteMsgId);
    }

    //响应点击单个拒绝好友消息处理事件
    private void OnClickRejectFriend(DisplayNode sender)
    {
        // Same lookup as accepting, but the request type is kRejetFriend.
        UIScrollPan scrollPanDetail = mRoot.GetUI(cMessageScrollPanName) as UIScrollPan;
        Point2D upPoint = scrollPanDetail.GetChildIndexInView(sender.Parent);
        int indexDetail = (int)upPoint.y;

        selecteMsgId = m_friendData[indexDetail].msgId;
        
        mFriendSystem.RequestHandleMessage(kMessageType.kRejetFriend, selecteMsgId);
    }

    //响应点击单个帮助消息处理事件
    private void OnClickHelp(DisplayNode sender)
    {
        // Row index from the view, then a single help request for that message.
        UIScrollPan scrollPanDetail = mRoot.GetUI(cMessageScrollPanName) as UIScrollPan;
        Point2D upPoint = scrollPanDetail.GetChildIndexInView(sender.Parent);
        int indexDetail = (int)upPoint.y;

        selecteMsgId = m_friendData[indexDetail].msgId;
        mFriendSystem.RequestHandleMessage(kMessageType.kHelpFriend, selecteMsgId);
    }

    //响应点击单个同意收礼消息处理事件
    private void OnClickAcceptGift(DisplayNode sender)
    {
        // Row index from the view, then a single gift request; its response also lowers the gift
        // counter.
        UIScrollPan scrollPanDetail = mRoot.GetUI(cMessageScrollPanName) as UIScrollPan;
        Point2D upPoint = scrollPanDetail.GetChildIndexInView(sender.Parent);
        int indexDetail = (int)upPoint.y;

        selecteMsgId = m_friendData[indexDetail].msgId;
        mFriendSystem.RequestHandleMessage(kMessageType.kAcceptGift, selecteMsgId);
    }

    private void OnClickSelect(DisplayNode sender)
    {
    }

    //一键添加好友消息处理事件
    private void OnClickAcceptFrienAll(DisplayNode sender)
    {
        // Collects the ids of all friend requests. Exactly one goes through the single request and
        // sets selecteMsgId so it can be removed from the list; two or more go through the batch
        // request. For example ids 7 and 9 of type kAcceptFriend, with a gift id 8, give [7, 9]
        // and a batch call.
        friendMsgIds.Clear();
        if(m_friendData.Count > 0)
        {
            for(int i=0;i< m_friendData.Count;i++)
            {
                if(m_friendData[i].messageType ==(int) kMessageType.kAcceptFriend)
                {
                    friendMsgIds.Add(m_friendData[i].msgId);
                }
            }
        }
        if(friendMsgIds.Count > 0 )
        {
            if(friendMsgIds.Count == 1)
            {
                selecteMsgId = friendMsgIds[0];
                mFriendSystem.RequestHandleMessage(kMessageType.kAcceptFriend, selecteMsgId);
            }
            else
            {
                mFriendSystem.RequestOnKeyHandleMessage(kMessageType.kAcceptFriend,friendMsgIds);
            }
            
        }
        else
        {
            // With no matching message, a prompt built from a fixed message id is shown instead of
            // a request.
            Message message = new Message(60300029);
            HerosPrompt.Prompt(message, null, null);
        }
    }

    //一键同意收礼消息处理事件
    private void OnClickAcceptGiftAll(DisplayNode sender)
    {
        // Same flow as the friend bulk action, filtered on kAcceptGift.
        giftMsgIds.Clear();
        if (m_friendData.Count > 0)
        {
            for (int i = 0; i < m_friendData.Count; i++)
            {
                if (m_friendData[i].messageType == (int)kMessageType.kAcceptGift)
                {
                    giftMsgIds.Add(m_friendData[i].msgId);
                }
            }
        }
        if (giftMsgIds.Count > 0 )
        {
            if(giftMsgIds.Count == 1)
            {
                selecteMsgId = giftMsgIds[0];
                mFriendSystem.RequestHandleMessage(kMessageType.kAcceptGift, selecteMsgId);
            }
            else
            {
                mFriendSystem.RequestOnKeyHandleMessage(kMessageType.kAcceptGift, giftMsgIds);
            }
            
        }
        else
        {
            Message message = new Message(60300030);
            HerosPrompt.Prompt(message, null, null);
        }
    }

    //一键帮助消息处理事件
    private void OnClickHelpAll(DisplayNode sender)
    {
        // Same flow as the friend bulk action, filtered on kHelpFriend.
        helpMsgIds.Clear();
        if (m_friendData.Count > 0)
        {
            for (int i = 0; i < m_friendData.Count; i++)
            {
                if (m_friendData[i].messageType ==(int) kMessageType.kHelpFriend)
                {
                    helpMsgIds.Add(m_friendData[i].msgId);
                }
            }
        }
        if (helpMsgIds.Count > 0)
        {
            if(helpMsgIds.Count == 1)
            {
                selecteMsgId = helpMsgIds[0];
                mFriendSystem.RequestHandleMessage(kMessageType.kHelpFriend, selecteMsgId);
            }
            else
            {
                mFriendSystem.RequestOnKeyHandleMessage(kMessageType.kHelpFriend, helpMsgIds);
            }
            
        }
        else
        {
            Message message = new Message(60300031);
            HerosPrompt.Prompt(message, null, null);
        }
    }

    // 单条消息点击事件
    private void OnClickLook(DisplayNode sender)
    {
        // Stores the clicked row's role id and name for OnClickMenu, then asks TeamSystem for a
        // touch menu; the answer comes back through TouchMenuHandler.
        UIScrollPan scrollPanDetail = mRoot.GetUI(cMessageScrollPanName) as UIScrollPan;
        Point2D upPoint = scrollPanDetail.GetChildIndexInView(sender.Parent);
        int indexDetail = (int)upPoint.y;
        mFriendIndex = indexDetail;

        mRoleId = m_friendData[indexDetail].nRoleId;
        mRoleName = m_friendData[indexDetail].strRoleName;

        mTeamSystem.RequetTouchMenu(kTouchFrom.kSocial, mRoleId);
    }

    public void SetMenu()
    {
        // Builds five menu entries from text constants in this order and passes them to ShowMenu.
        List<string> List = new List<string>();
        List.Add(TextConstant.GetValue(TextConstantName.GUILD_MENU_PRIVATECHAT));
        List.Add(TextConstant.GetValue(TextConstantName.BTNMENU_TEAM));
        List.Add(TextConstant.GetValue(TextConstantName.GUILD_MENU_CHECKINFO));
        List.Add(TextConstant.GetValue(TextConstantName.BTNMENU_REMOVEFRIEND));
        List.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDBLACKLIST));
        ShowMenu(List);
    }

    public void ShowMenu(List<string> list)
    {
        MFUIMenuPanel mMenu = null;
        if (mMenu == null)
        {
            mMenu = new MFUIMenuPanel();
        }

        // The menu is attached and initialised only when the layout has a "FriendsList" canvas;
        // otherwise nothing is shown.
        UECanvas mList = mRoot.GetUI("FriendsList") as UECanvas;
        if (mList != null)
        {
            mList.AddChild(mMenu);
            mMenu.Init(list, OnClickMenu, CloseMenu, new Point2D(155, 166), MFUIMenuPanel.MFUIMENU_TYPE.E_MENU_NO_TITLE, string.Empty);
        }
    }

    private void OnClickMenu(byte id, DisplayNode sender)
    {
        // Acts on the role stored by the last OnClickLook, passing the chosen menu entry's id.
        mFriendSystem.ClickPlayer(id, mRoleId,mRoleName);
    }

    //点击菜单关闭处理,点击了后执行
    private void CloseMenu(DisplayNode sender)
    {
        // Detaches the menu node from its parent and disposes it.
        sender.RemoveFromParent(false);
        sender.Dispose();
        sender = null;
    }
    // 释放资源

    public override void Dispose()
    {
        // UnInit runs first so the callbacks are detached before the base class disposes the
        // panel.
        UnInit();
        base.Dispose();
    }

    // 卸载界面
    public override void UnInit()
    {

        // Clearing the callbacks stops the friends system from calling into this panel after it is
        // unloaded.
        mFriendSystem.OnMessageListEnter = null;
        mFriendSystem.OnManageMessagesEnter = null;
        mTeamSystem.OnTouchMenuHandler -= TouchMenuHandler;

        mRoot = null;

        if (mFriend != null)
        {
            mFriend.Dispose();
            mFriend = null;
        }
        // m_FriendList holds every clone, including rows currently inside the scroll pan.
        for (int i = 0; i < m_FriendList.Count; ++i)
        {
            m_FriendList[i].RemoveFromParent(false);
            m_FriendList[i].Dispose();
        }
        if (m_FriendList != null)
        {
            m_FriendList.Clear();
            m_FriendList = null;
        }
        for (int i = 0; i < m_ScrFriendList.Count; ++i)
        {
            m_ScrFriendList[i].RemoveFromParent(false);
            m_ScrFriendList[i].Dispose();
        }
        if (m_ScrFriendList != null)
        {
            m_ScrFriendList.Clear();
            m_ScrFriendList = null;
        }

        // Resets the selection index and scroll pan reference, and empties the message data.
        mFriendIndex = 0;
        mMessageScrollPan = null;
        m_friendData.Clear();
    }
}
