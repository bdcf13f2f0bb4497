/*
 * Runs the friends feature's client side: the request methods show the loading indicator and send
 * a protocol through NetModule, and HandleOnRecvData routes each reply by message ID to a Handle
 * method. Each Handle method passes the response to one public delegate field, which UI panels
 * fill by assignment or with +=. Only the friend-list reply is kept, in friendListInfo, which
 * getFriendList hands out. Open brings up the social panel on a given tab. ClickPlayer turns an
 * avatar-menu choice into a call on the chat, team or look-up systems, or into a remove or add
 * request.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using Talnenia;

public class FriendsSystem:GameSystemBase
{
    #region 各种委托事件
    /// <summary>
    /// Each delegate field below is invoked only by its matching Handle method. A null field means
    /// no panel is listening, and the response is dropped after the loading indicator is hidden.
    /// </summary>
    public delegate void EnterFriendsHandler(FriendsListResponse response);
    public EnterFriendsHandler OnFriendListEnter;

    public delegate void EnterMessagesHandler(FMessagesResponse response);
    public EnterMessagesHandler OnMessageListEnter;

    public delegate void EnterManageMessagesHandler(ManageFriendMessageResponse response);
    public EnterManageMessagesHandler OnManageMessagesEnter;


    public delegate void EnterRecommondFriendsHandler(RecommondFriendListResponse response);
    public EnterRecommondFriendsHandler OnRecommondFriendsEnter;

    public delegate void EnterBlackListHandler(BlacklistRespose response);
    public EnterBlackListHandler OnBlackListEnter;

    public delegate void EnterAddFriendOrBlackHandler(AddFriendOrBlackResponse response);
    /// <summary>
    /// Panels may chain listeners here with +=, as the recommended-friends panel does. A plain
    /// assignment would replace every other subscriber.
    /// </summary>
    public EnterAddFriendOrBlackHandler OnAddFriendOrBlack;

    public delegate void EnterRemoveFriendOrBlackHandler(RemoveFriendOrBlackResponse response);
    public EnterRemoveFriendOrBlackHandler OnRemoveFriendOrBlack;

    public delegate void EnterGiveGiftHandler(GiveGiftsResponse response);
    public EnterGiveGiftHandler OnGiveGiftEnter;
    #endregion

    #region 变量

    //当前好友面板类型
    public FRIEND_TYPE mCurPanel = FRIEND_TYPE.kFriend;

    public FRIEND_TYPE mCurPanelType = FRIEND_TYPE.kBlackList;// 黑名单

    //好友资料
    public FRIEND_INFO mFriendInfo = new FRIEND_INFO();

    /// <summary>
    /// Refilled in full by HandleFriendList and empty until the first friend-list reply arrives.
    /// </summary>
    private List<FRIEND_INFO> friendListInfo = new List<FRIEND_INFO>();

    private byte addType = 0;
    private Int64 addRoleId = 0;
    #endregion

    //好友列表
    public List<FRIEND_INFO> getFriendList()
    {
        // Returns the cached list itself, not a copy, so callers see later refreshes and any
        // change they make alters the cache.
        return friendListInfo;
    }

    #region 系统函数
    public override void Init()
    {
        base.Init();
    }


    public override UInt32 GetSysID()
    {
        return 406u;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        UInt32 TabId = data.ToFullId();
        bool openUIResult = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_SocialPanel);
        // The tab switch is attempted only when the panel opened. The cast assumes GetMFUI returns
        // an MFUISocialPanel for this ID.
        if (openUIResult)
        {
            MFUISocialPanel socialPanel = (MFUISocialPanel)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_SocialPanel);
            socialPanel.OpenTab(data.TabId);
        }
        return openUIResult;
    }

    protected override void Dispose()
    {
        // Resets the pending-add fields and drops the profile object before the base class cleans
        // up.
        addRoleId = 0;
        addType = 0;
        mFriendInfo = null;
        base.Dispose();
    }

    public override void HandleOnLeaveScene(SceneManager sender)
    {
        // Leaving Region and leaving any other scene both end without doing anything;
        // HandleOnEnterScene is built the same way.
        ESCENE scene = sender.LeavingScene;
        switch (scene)
        {
            case ESCENE.Region:
                {
                    ;
                }
                break;
            default:
                break;
        }
    }

    public override void HandleOnEnterScene(SceneManager sender)
    {
        ESCENE scene = sender.EnteringScene;
        switch (scene)
        {
            case ESCENE.Region:
                {
                    ;
                }
                break;
            default:
                break;
        }
    }

    #endregion

    #region 请求好友列表

    public void RequestFriendList()
    {
        // The indicator turned on here is turned off in HandleOnRecvData when the matching reply
        // arrives.
        MFUIAlertManager.ShowLoadings(true);
        FriendListRequest request = new FriendListRequest();
        NetModule.SendProtocol(request);
    }

    #endregion

    #region 请求消息列表
    /// <summary>
    /// 打开消息面板
    /// </summary>
    public void RequestFMessageList()
    {
        // Unlike the other requests, this one does not show the loading indicator, although its
        // reply case still hides it.
        FMessagesRequest request = new FMessagesRequest();
        NetModule.SendProtocol(request);
    }

    #endregion

    #region 推荐好友请求
    public void RequestRecommFriendsList()
    {
        MFUIAlertManager.ShowLoadings(true);
        RecommondFriendListRequest request = new RecommondFriendListRequest();
        NetModule.SendProtocol(request);
    }
    #endregion

    #region 请求黑名单

    public void RequestBlackList()
    {
        MFUIAlertManager.ShowLoadings(true);
        BlacklistRequest request = new BlacklistRequest();
        NetModule.SendProtocol(request);
    }

    #endregion

    #region 通过昵称加好友

    public void RequestAddFriendByName(string roleName)
    {
        // The reply to an add-by-name request only shows its messageTip prompt. No delegate is
        // raised for it.
        MFUIAlertManager.ShowLoadings(true);
        AddFriendByNameRequest request = new AddFriendByNameRequest();
        request.strName = roleName;
        NetModule.SendProtocol(request);
    }

    #endregion

    #region 收取赠送的礼物
    /// <summary>
    /// 想收取指定好友的礼物
    /// </summary>
    /// <param name="roleId">好友Id</param>
    public void RequestGiveGift(Int64 roleId)
    {
        // The reply raises OnGiveGiftEnter and then prompts the server's messageTip.
        MFUIAlertManager.ShowLoadings(true);
        GiveGiftsRequest request = new GiveGiftsRequest();
        request.nRoleId = roleId;
        NetModule.SendProtocol(request);
    }
    #endregion

    #region 消息面板 加好友

    public void MsgAddFriendByName(string roleName)
    {
        // Sends the same request as RequestAddFriendByName, so replies from both paths look the
        // same.
        MFUIAlertManager.ShowLoadings(true);
        AddFriendByNameRequest request = new AddFriendByNameRequest();
        request.strName = roleName;
        NetModule.SendProtocol(request);
    }

    #endregion

    #region 好友留言消息、邀请消息

    public void RequestHandleMessage(kMessageType messageType, Int64 msgId)
    {
        MFUIAlertManager.ShowLoadings(true);
        ManageFriendMessageRequest request = new ManageFriendMessageRequest();
        // Single-message form: the one-key flag is left at its default and exactly one ID is
        // added.
        request.setMessageType(messageType);
        request.addMessageId(msgId);
        NetModule.SendProtocol(request);
    }

    #endregion

    #region 好友留言一键操作

    public void RequestOnKeyHandleMessage(kMessageType messageType, List<Int64> messageIds)
    {
        MFUIAlertManager.ShowLoadings(true);
        ManageFriendMessageRequest request = new ManageFriendMessageRequest();
        request.setMessageType(messageType);
        // Marks the request as a batch, then appends the IDs in list order. An empty list still
        // sends a request with no IDs.
        request.setIsOneKye(true);

        for (int i = 0; i < messageIds.Count; i++)
        {
            Int64 id = messageIds[i];
            request.addMessageId(id);
        }
        NetModule.SendProtocol(request);
    }

    #endregion

    #region 添加好友或黑名单
    /*
     * 1 加为好友
     * 2 同意加为好友（回复好友请求时使用）
     * 3 拒绝加为好友 （也可以不使用）
     * 4 加入黑名单
     */

    //家园 加好友
    public void AddFriendOrBlack(byte type, Int64 id)
    {
        // The loading indicator is turned on again inside RequestAddFriendOrBlackById.
        MFUIAlertManager.ShowLoadings(true);
        // Type 1 maps to kFriend and 4 to kBlackList. Any other value, including 2 and 3, falls
        // back to kFriend.
        FRIEND_TYPE type1 = FRIEND_TYPE.kFriend;
        if (type == 1)
        {
            type1 = FRIEND_TYPE.kFriend;
        }
        else if (type == 4)
        {
            type1 = FRIEND_TYPE.kBlackList;
        }

        // The byte value of the FRIEND_TYPE member is sent, not the caller's type code.
        RequestAddFriendOrBlackById((byte)type1, id);
    }

    //好友请求， 黑名单请求
    public void RequestAddFriendOrBlackById(byte messageType, Int64 nRoleId)
    {
        MFUIAlertManager.ShowLoadings(true);
        AddFriendOrBlackRequest request = new AddFriendOrBlackRequest();
        request.setMessageType(messageType);
        request.addRoleId(nRoleId);
        NetModule.SendProtocol(request);
    }

    //一键添加好友
    public void RequestAddFriendOrBlackById(byte messageType, List<Int64> roleIds)
    {
        MFUIAlertManager.ShowLoadings(true);
        AddFriendOrBlackRequest request = new AddFriendOrBlackRequest();
        request.setMessageType(messageType);
        // Same batch form as RequestOnKeyHandleMessage. Each role ID is appended in order.
        request.setIsOneKye(true);

        for (int i = 0; i < roleIds.Count; i++)
        {
            Int64 id = roleIds[i];
            request.addRoleId(id);
        }

        NetModule.SendProtocol(request);
    }
    #endregion

    #region 删除好友和黑名单
    public void RequestRemoveFriendOrBlack(byte type, Int64 nRoleId)//1 删除好友  2 删除黑名单
    {
        MFUIAlertManager.ShowLoadings(true);
        RemoveFriendOrBlackRequest request = new RemoveFriendOrBlackRequest();
        request.byType = type;
        request.nRoleId = nRoleId;
        NetModule.SendProtocol(request);
    }
    #endregion

    #region 解析请求

    public void HandleFriendList(FriendsListResponse response)
    {
        // Clears the cache before copying, so it holds exactly the latest reply. For example, a
        // cache of 5 entries followed by a reply of 3 leaves 3 entries. The cache is a separate
        // list from the response's.
        friendListInfo.Clear();
        response.friendListInfo.ForEach(i =>
        {
            friendListInfo.Add(i);
        });

        // Fires after the cache is refilled, so listeners can already read the new data through
        // getFriendList.
        if (OnFriendListEnter != null)
        {
            OnFriendListEnter(response);
        }
    }

    //处理推荐好友响应
    public void HandleRecommondFriends(RecommondFriendListResponse response)
    {
        if (OnRecommondFriendsEnter!=null)
        {
            OnRecommondFriendsEnter(response);
        }
    }

    public void HandleFMessages(FMessagesResponse response)
    {
        if (OnMessageListEnter != null)
        {
            OnMessageListEnter(response);
        }
    }

    public void HandleBlackList(BlacklistRespose response)
    {
        if (OnBlackListEnter != null)
        {
            OnBlackListEnter(response);
        }
    }

    public void HandleAddFriendOrBlack(AddFriendOrBlackResponse response)
    {
        if (OnAddFriendOrBlack != null)
        {
            OnAddFriendOrBlack(response);
        }
    }

    public void HandleRemoveFriendOrBlack(RemoveFriendOrBlackResponse response)
    {
        if (OnRemoveFriendOrBlack != null)
        {
            OnRemoveFriendOrBlack(response);
        }
    }

    public void HandleGiveGift(GiveGiftsResponse response)
    {
        if (OnGiveGiftEnter != null)
        {
            OnGiveGiftEnter(response);
        }
    }

    public void HandleManageFriendMessage(ManageFriendMessageResponse response)
    {
        if (OnManageMessagesEnter != null)
        {
            OnManageMessagesEnter(response);
        }
    }

    #endregion


    #region 接受数据
    /// <summary>
    /// 接收数据
    /// </summary>
    /// <param name="protocol"></param>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Each case casts the protocol with "as" and assumes it really is the matching response
        // type. An ID with no case is ignored and does not hide the loading indicator.
        switch (protocol.MessageId())
        {
            case 6145:
                {
                    FriendsListResponse response = protocol as FriendsListResponse;
                    HandleFriendList(response);
                    MFUIAlertManager.ShowLoadings(false);

                }
                break;
            case 6147:
                {
                    RecommondFriendListResponse response = protocol as RecommondFriendListResponse;
                    HandleRecommondFriends(response);
                    MFUIAlertManager.ShowLoadings(false);
                }
                break;
            case 6149:
                {
                    AddFriendByNameResponse response = protocol as AddFriendByNameResponse;
                    HerosPrompt.Prompt(response.messageTip);
                    MFUIAlertManager.ShowLoadings(false);
                }
                break;
            case 6151:
                {
                    // The handler runs before the prompt here; the remove case further down
                    // prompts first.
                    AddFriendOrBlackResponse response = protocol as AddFriendOrBlackResponse;
                    HandleAddFriendOrBlack(response);
                    HerosPrompt.Prompt(response.messageTip);
                    MFUIAlertManager.ShowLoadings(false);
                }
                break;
            case 6153:
                {
                    GiveGiftsResponse response = protocol as GiveGiftsResponse;
                    HandleGiveGift(response);
                    HerosPrompt.Prompt(response.messageTip);
                    MFUIAlertManager.ShowLoadings(false);
                }
                break;
            case 6161:
                {
                    FMessagesResponse response = protocol as FMessagesResponse;
                    HandleFMessages(response);
                    MFUIAlertManager.ShowLoadings(false);

                }
                break;
            case 6163:
                {
                    ManageFriendMessageResponse response = protocol as ManageFriendMessageResponse;
                    HandleManageFriendMessage(response);
                    HerosPrompt.Prompt(response.messageTip);
                    MFUIAlertManager.ShowLoadings(false);
                }
                break;
            case 6165:
                {
                    BlacklistRespose response = protocol as BlacklistRespose;
                    HandleBlackList(response);
                    MFUIAlertManager.ShowLoadings(false);
                }
                break;
            case 6167:
                {
                    // The prompt is shown before listeners run, the reverse of the add, gift and
                    // message cases.
                    RemoveFriendOrBlackResponse response = protocol as RemoveFriendOrBlackResponse;
                    HerosPrompt.Prompt(response.messageTip);
                    HandleRemoveFriendOrBlack(response);
                    MFUIAlertManager.ShowLoadings(false);
                }
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// 点击头像后打开右边的菜单
    /// </summary>
    /// <param name="index"></param>
    public void ClickPlayer(int index, Int64 roleId, string roleName="")
    {
        // Indexes 0 to 4 map to the menu entries; any other index does nothing.
        switch (index)
        {
            case 0://私聊
                // Each branch fetches the other system on demand through GameSystem rather than
                // holding a reference to it.
                ChatSystem mChatSystem = GameSystem.GetGameSystem<ChatSystem>();
                mChatSystem.OpenPrivateChat(roleId, roleName);
                break;
            case 1://组队
                TeamSystem teamSystem = GameSystem.GetGameSystem<TeamSystem>();
                teamSystem.TeamApplyRequest(roleId);
                break;
            case 2://查看
                LookUpCharactorSystem mLookCharactor = GameSystem.GetGameSystem<LookUpCharactorSystem>();
                mLookCharactor.Look(roleId, PANEL_TYPE.FRIEND_PANEL);
                break;
            case 3://删除
                // Sends remove type 1, the friend-removal code from RequestRemoveFriendOrBlack.
                RequestRemoveFriendOrBlack(1, roleId);
                break;
            case 4://加入黑名单
                // Passes message type 2 straight to the request and bypasses the type mapping in
                // AddFriendOrBlack.
                RequestAddFriendOrBlackById(2, roleId);
                break;
        }
    }
}
