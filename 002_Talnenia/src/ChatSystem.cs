/*
 * Keeps the client's chat state: it sends chat and item-search requests, turns incoming chat
 * responses into ChatRecord entries and stores them in one capped queue per channel. Incoming
 * messages arrive either through HandleOnRecvData or through the per-frame Update, which drains
 * chat protocols queued in GameData. Both paths run HandleGlobalChatResponse, then ReceiveChatMsg,
 * then cacheChatMsg and addToChannel, which fire the public callbacks the chat UI subscribes to. A
 * voice message being sent is held in voiceData from HandleClickSender until the matching
 * GLOBAL_CHAT_RESP_RESULT, which shows it locally. Rich-text link clicks are parsed here and sent
 * on to item search, the team touch menu, battle records or voice playback.
 */
using System;
using System.Collections.Generic;

public class RoleElement
{
    public long roleId;
    public string name = string.Empty;
}

public class ChatSystem : GameSystemBase
{
    /// <summary>
    /// Channel used for outgoing messages; change it through CurrentSelectChannel so
    /// OnSelectChannelChangeCallback is raised.
    /// </summary>
    private byte m_CurrentSelectChannel = (byte)kChatChannel.kSystem;
    /// <summary>
    /// Channel whose queue HandleOnLinkClick searches when a voice link is clicked.
    /// </summary>
    private byte m_CurrentFilterChannel = (byte)kChatChannel.kSystem;
    private bool m_IsCurrentPrivateMainCity = false;
    public Action OnSelectChannelChangeCallback = null;
    public Action<byte, byte> OnFilterChannelChangeCallback = null;
    /// <summary>
    /// Fired once per cached record, before the record is routed to queues, including records whose
    /// channel matches no queue.
    /// </summary>
    public Action<ChatRecord> OnChatData = null;  
    public Action<ChatBase> OnSelectExpressionItem = null;
    public Action<ChatLinkEquip> OnShowEquipItem = null;
    /// <summary>
    /// Fired once for each queue a record is added to, with that queue's channel id, so a private
    /// message or announcement fires it five times.
    /// </summary>
    public Action<ChatRecord, byte> ReceiveChatMsgCallback = null;
    public Action<ChatRecord> OnSendChatSuccessCallback = null;

    /// <summary>
    ///  //是否处于聊天界面
    /// </summary>
    private Boolean mIsChatPanelOpen = false;

    /// <summary>
    /// Whole link string of the last clicked role link, set by HandleOnLinkClick and read back
    /// through GetCurrentLinkData.
    /// </summary>
    public String mLinkData = string.Empty;
    /// <summary>
    /// Copy of the last successful item-search response, kept after its panel is shown.
    /// </summary>
    public Talnenia.Net.SeachItemResponse m_SeachItemResponse = null;

    private DateTime voice_dateTime;
    private Int32 voice_TotalTime = 0;


    public string runVoiceName = string.Empty;
    /// <summary>
    /// Voice message waiting for its send result; set by HandleClickSender and cleared by the
    /// GLOBAL_CHAT_RESP_RESULT handler on success and on failure.
    /// </summary>
    public ChatVoice voiceData = null;
    /// <summary>
    /// One queue per channel holding at most 30 recent records (see addToChannel); these five keys
    /// are the only channels addToChannel can index.
    /// </summary>
    Dictionary<byte, Queue<ChatRecord>> map_buff = new Dictionary<byte, Queue<ChatRecord>>
    {
        {(byte)kChatChannel.kSystem, new Queue<ChatRecord>()},
        {(byte)kChatChannel.kPrivate, new Queue<ChatRecord>()},
        {(byte)kChatChannel.kGuild, new Queue<ChatRecord>()},
        {(byte)kChatChannel.kTeam, new Queue<ChatRecord>()},
        {(byte)kChatChannel.kWorld, new Queue<ChatRecord>()},
        
    };

    /// <summary>
    /// Fetched on the first chat response and reused after that.
    /// </summary>
    private RegionMapSystem mRegionMapSystem;

    /// <summary>
    /// Target of private messages; HandleClickSender falls back to the player's own role id while
    /// this is below 1.
    /// </summary>
    public long PrivateFriendId
    {
        get;
        private set;
    }

    public string PrivateFriendName
    {
        get;
        private set;
    }

    public byte CurrentSelectChannel
    {
        get
        {
            return m_CurrentSelectChannel;
        }
        // Only a real change stores the value and notifies listeners, so assigning the current
        // channel again raises nothing.
        set
        {
            if (value != m_CurrentSelectChannel)
            {
                m_CurrentSelectChannel = value;
                if (OnSelectChannelChangeCallback != null)
                {
                    OnSelectChannelChangeCallback();
                }
            }
        }
    }

    public byte CurrentFilterChannel
    {
        get
        {
            return m_CurrentFilterChannel;
        }

        // The callback receives the old and the new channel and runs before the field changes; a
        // new value of 0 is still stored but raises no callback.
        set
        {
            if (value != m_CurrentFilterChannel)
            {
                if (value != 0 && this.OnFilterChannelChangeCallback != null)
                {
                    this.OnFilterChannelChangeCallback(m_CurrentFilterChannel, value);
                }

                m_CurrentFilterChannel = value;
            }
        }
    }


    public bool CurrentPrivateMainCity
    {
        get
        {
            return m_IsCurrentPrivateMainCity;
        }
        set
        {
            m_IsCurrentPrivateMainCity = value;
        }
    }

    public Boolean CurrentChatPanelOpen
    {
        get
        {
            return mIsChatPanelOpen;
        }

        set
        {
            mIsChatPanelOpen = value;
        }
    }

    public String GetCurrentLinkData()
    {
        return mLinkData;
    }

    protected override void Update()
    {
        UpdatePopChat();
    }

    public List<Talnenia.Net.Protocol> mListChat = new List<Talnenia.Net.Protocol>();
    /// <summary>
    /// Runs every frame from Update: takes the chat protocols GameData has queued, handles each one
    /// as a chat response, then clears the list.
    /// </summary>
    void UpdatePopChat()
    {
        mListChat = GameData.Instance.PopChatContents();
        if (mListChat.Count == 0)
        {
            return;
        }

        foreach (var item in mListChat)
        {
            HandleGlobalChatResponse(item);
        }

        mListChat.Clear();
    }

    /// <summary>
    /// Shows the loading indicator, which HandleSeachItemResponse hides when the reply arrives.
    /// </summary>
    private void RequestSeachItem(long itemId)
    {
        Talnenia.Net.SeachItemRequest request = new Talnenia.Net.SeachItemRequest();
        request.unique = itemId;
        MFUIAlertManager.ShowLoadings();
        Talnenia.Net.NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Each flag byte uses 0 for "contains" and 1 for "does not contain", as HandleClickSender
    /// builds them; chatType 0 marks a voice message.
    /// </summary>
    private void sendChatRequest(String strmsg, byte channel, long acceptRoleId, byte chatType, byte isContainLink, byte isContainFace)
    {
        Talnenia.Net.GlobalChatRequest request = new Talnenia.Net.GlobalChatRequest();
        request.chatContent = strmsg;
        request.channel = channel;
        request.chatType = chatType;
        request.acceptRoleId = acceptRoleId;
        request.isContainLink = isContainLink;
        request.isContainFace = isContainFace;
        Talnenia.Net.NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Routes chat responses, send results and item-search results by message id; any other id is
    /// ignored.
    /// </summary>
    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        switch ((Talnenia.Net.kMsgIdServcerSend)protocol.MessageId())
        {
            case Talnenia.Net.kMsgIdServcerSend.GLOBAL_CHAT_RESP:
                HandleGlobalChatResponse(protocol);
                break;

            case Talnenia.Net.kMsgIdServcerSend.GLOBAL_CHAT_RESP_RESULT:
                GlobalChatResResponse real_response = (GlobalChatResResponse)protocol;
                // On success with a pending voice message, a chat response is built from the
                // player's own role data and shown at once with the voice object attached.
                // ReceiveChatMsg later matches the server's copy of an own voice by file name
                // instead of adding a second record.
                if (real_response.Opt() == 0)
                {
                    if (voiceData != null)
                    {
                        Talnenia.Net.GlobalChatResponse chat = new Talnenia.Net.GlobalChatResponse();
                        chat.roleId = RoleDataManager.getInstance().characterInfo.roleID;
                        chat.rolename = RoleDataManager.getInstance().characterInfo.name;
                        //这里需要特殊处理聊天广播的VIPLEVEL的值。当聊天是VIP频道时，需要使用服务器下发的VIPLEVL[变化状态]。
                        //因为当变身之类VIPLevle发生变化的时候，要保证聊天框里面不能继续出现之前的身份。
                        //其他频道的聊天还继续使用之前的VIPLevl，因为VIP信息变化的时候广播只给了VIP频道的人广播VIPLevle的变化。
                        if (voiceData.Channel == (byte)kChatChannel.kPrivate)//copy逻辑
                        {
                            chat.vip = real_response.Vip;
                        }
                        else
                        {
                            chat.vip = RoleDataManager.getInstance().characterInfo.vipLvl;
                        }
                        chat.chatContent = voiceData.Encode();
                        chat.channel = voiceData.Channel;

                        HandleGlobalChatResponse(chat, voiceData);

                        // Marks the voice as uploading and empties the pending slot so the next
                        // send starts fresh.
                        voiceData.StateChange(VoiceStatus.Upload);
                        voiceData = null;
                    }
                }
                else
                {
                    // On failure the server message is shown and the pending voice is dropped.
                    HerosPrompt.Prompt(real_response.message);
                    voiceData = null;
                }
                // Hidden in both outcomes.
                MFUIAlertManager.ShowLoadings(false);
                break;

            case Talnenia.Net.kMsgIdServcerSend.SEACH_ITEM_RESP:
                HandleSeachItemResponse(protocol);
                break;
        }
    }

    /// <summary>
    /// Every response is passed to the main-city bubble first, whatever its Opt value; then only
    /// Opt 0 is recorded, Opt 1 shows the server message and other values are ignored.
    /// </summary>
    private void HandleGlobalChatResponse(Talnenia.Net.Protocol protocol, ChatVoice voice = null)
    {
        Talnenia.Net.GlobalChatResponse response = protocol as Talnenia.Net.GlobalChatResponse;
        if (mRegionMapSystem == null)
        {
            mRegionMapSystem = GameSystem.GetGameSystem<RegionMapSystem>();
        }

        if (mRegionMapSystem != null)
        {
            mRegionMapSystem.ReceiveChatMsg(response);//向主城聊天冒泡发送消息
        }

        switch (response.Opt())
        {
            case 0:
                if (response.channel == (byte)kChatChannel.kPrivate)//如果是私聊
                {
                    // Set here on any private message; in this class the flag is reset only
                    // through the CurrentPrivateMainCity setter.
                    m_IsCurrentPrivateMainCity = true;
                }

                ReceiveChatMsg(response, voice);
                break;

            case 1:
                //聊天失败~
                HerosPrompt.Prompt(response.message);
                break;

            default:
                break;
        }
    }

    private void HandleSeachItemResponse(Talnenia.Net.Protocol protocol)
    {
        // Hides the loading indicator shown by RequestSeachItem before anything else, so it closes
        // on success and on failure.
        MFUIAlertManager.ShowLoadings(false);
        Talnenia.Net.SeachItemResponse response = protocol as Talnenia.Net.SeachItemResponse;
        switch (protocol.Opt())
        {
            case 0:
                m_SeachItemResponse = Talnenia.Net.SerializeHelper.Clone(response);
                ItemBase itemData = ItemManager.getInstance.getItem(response.item);
                MFItemInfoBase panel = MFItemOP.ShowItemInfoBox(itemData);
                // Item type 3 opens a fashion tips panel, whose renew button is hidden here.
                if (itemData.getItemType() == 3)
                {
                    MFUIFashionTipsPanel fashoonPanel = panel as MFUIFashionTipsPanel;
                    fashoonPanel.SetRenewBtnShow(false);
                }
                panel.SetType(MFItemInfoBase.PanelType.eNone);
                break;

            case 1:
                HerosPrompt.Prompt(response.mesage);
                break;

            default:
                break;
        }
    }

    public void RichTextOnLinkClick(string link, CommonUI.Gemo.Point2D point)
    {
        HandleOnLinkClick(link, point);
    }

    private void HandleOnLinkClick(string link, CommonUI.Gemo.Point2D point)
    {
        // Links are comma-separated, and the first token picks the kind; empty tokens are dropped,
        // so a doubled comma does not change the token count.
        string[] tokens = link.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        byte type = Byte.MaxValue;
        // Byte.TryParse writes 0 on failure, so an unparsable first token takes the role branch
        // and is then filtered by that branch's token count.
        Byte.TryParse(tokens[0], out type);

        switch (type)
        {
            // Example: "1,4,123456,10,2001" has five tokens and requests a search for item 123456.
            case 1://物品 :物品类型,品质,id,强化等级                          修改为 : 物品类型，品质，id，强化等级，物品模板ID
                if (tokens.Length != 5)
                {
                    return;
                }
                long itemId = 0;
                if (long.TryParse(tokens[2], out itemId))
                {
                    RequestSeachItem(itemId);
                }
                break;

            // Example: "0,1001,Name" stores the whole link in mLinkData and asks TeamSystem for
            // the touch menu of role 1001.
            case 0://角色信息  : 0,角色id,名字
                if (tokens.Length != 3)
                {
                    return;
                }
                mLinkData = link;
                long roleId = 0;
                if (Int64.TryParse(tokens[1], out roleId))
                {
                    string name = tokens[2];
                    TeamSystem teamSystem = GameSystem.GetGameSystem<TeamSystem>();
                    teamSystem.RequetTouchMenu(kTouchFrom.kChatRoom, roleId);
                }
                break;

            // Needs four tokens: the second is the report id and the fourth the raid id, and both
            // must parse before the record request goes out.
            case 2://战报
                if (tokens.Length != 4)
                {
                    return;
                }
                long reportId = 0;
                int raidsId = 0;
                if (Int64.TryParse(tokens[1], out reportId) && Int32.TryParse(tokens[3], out raidsId))
                {
                    RecordSystem recordSystem = GameSystem.GetGameSystem<RecordSystem>();
                    recordSystem.RecordBalanceRequest(reportId, raidsId);
                }
                break;

            // Voice link of three tokens; the second is the voice id, looked up only in the
            // records cached for the current filter channel, and the first match is played through
            // Click.
            case 3:
                if (tokens.Length != 3)
                {
                    return;
                }
                string voiceID = tokens[1];
                ChatVoice chatVoice = null;
                if (map_buff.ContainsKey(CurrentFilterChannel))
                {
                    foreach (var item in map_buff[CurrentFilterChannel])
                    {
                        chatVoice = item.FindVoiceByID(voiceID);
                        if (chatVoice != null)
                        {
                            break;
                        }
                    }
                }


                if (chatVoice != null)
                {
                    chatVoice.Click();
                }
                break;
        }
    }

    public void PublishSysAnnounce(string content)
    {
        // Channel 255 makes cacheChatMsg copy the announcement into all five queues; it carries
        // role id -1 and an empty name.
        ChatRecord newElement = new ChatRecord((byte)255, -1, string.Empty, (byte)0, content);//255 -->全部
        cacheChatMsg(newElement);
    }

    /// <summary>
    ///  接收聊天消息
    /// </summary>
    /// <param name="response">Response.</param>
    private void ReceiveChatMsg(Talnenia.Net.GlobalChatResponse response, ChatVoice voice)
    {
        // Builds a sender prefix for the channel, joins it with the text or voice into a
        // ChatRecord and caches it; the server's copy of the player's own voice updates the record
        // already shown instead of adding a new one.
        ChatLinkRole chatLinkRole = null;
        string talkMessage = string.Empty;
        // Divider text put after the prefix, read from the game dictionary on every call.
        string MountAttDivision = ItemManager.getInstance.gameDictMap.getValue("mountAttDivision", "gameDictMap1").getValue(1, "gameDictMap2");

        switch (response.channel)
        {
            case (byte)kChatChannel.kPrivate:
                // Own private message: the prefix names the current private target, not the
                // sender.
                if (RoleDataManager.getInstance().characterInfo.roleID == response.roleId)
                {
                    chatLinkRole = new ChatLinkRole(PrivateFriendId, PrivateFriendName, response.vip);
                    talkMessage = string.Format("{0}{1}{2}{3}{4}", TextConstant.GetValue(TextConstantName.CHAT_YOU), TextConstant.GetValue(TextConstantName.CHAT_TO), chatLinkRole.Encode(), TextConstant.GetValue(TextConstantName.CHAT_SAY), MountAttDivision);
                }
                else
                {
                    // Incoming private message while the panel is closed: the sender becomes the
                    // private target, so a reply goes to them.
                    if (!CurrentChatPanelOpen)
                    {
                        SetPrivateChat(response.roleId, response.rolename);
                    }
                    chatLinkRole = new ChatLinkRole(response.roleId, response.rolename, response.vip);
                    talkMessage = string.Format("{0}{1}{2}{3}{4}", chatLinkRole.Encode(), TextConstant.GetValue(TextConstantName.CHAT_TO), TextConstant.GetValue(TextConstantName.CHAT_YOU), TextConstant.GetValue(TextConstantName.CHAT_SAY), MountAttDivision);
                }

                break;

            default:
                chatLinkRole = new ChatLinkRole(response.roleId, response.rolename, response.vip);
                talkMessage = string.Format("{0}{1}", chatLinkRole.Encode(), MountAttDivision);
                break;
        }
        

        ChatRecord newElement = null;
        // A voice object passed in means a response built locally by HandleOnRecvData.
        if (voice != null)
        {
            newElement = new ChatRecord(response.channel, response.roleId, talkMessage, response.vip, voice);
        }
        else
        {
            // Content matching the voice pattern splits into tokens with the file name second;
            // when tokens exist but are not exactly two, no record is made.
            string[] tokens = ChatVoice.Match(response.chatContent);
            if (tokens == null)
            {
                newElement = new ChatRecord(response.channel, response.roleId, talkMessage, response.vip, response.chatContent);
            }
            else if (tokens.Length == 2)
            {
                string voiceName = tokens[1];

                // Own voice sent back by the server: the record already shown is found by file
                // name in any queue and marked uploaded, and no new record is added.
                if (response.roleId == RoleDataManager.getInstance().characterInfo.roleID)
                {
                    foreach (var kvp in map_buff)
                    {
                        foreach (var item in kvp.Value)
                        {
                            var res = item.FindVoiceByFileName(voiceName);
                            if (res != null)
                            {
                                res.StateChange(VoiceStatus.UploadSuccess);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    newElement = new ChatRecord(response.channel, response.roleId, talkMessage, response.vip, response.chatContent);
                }
            }

        }

        // Records the player sent also raise OnSendChatSuccessCallback, after they are cached.
        if (newElement != null)
        {
            cacheChatMsg(newElement);
            if (newElement.IsSelf)
            {
                if (OnSendChatSuccessCallback != null)
                {
                    OnSendChatSuccessCallback(newElement);
                }
            }
        }
    }

    /// <summary>
    ///  处理点击物品Index
    /// </summary>

    public void HandleShowEquipItem(System.Object obj)
    {
        // Turns an equipped item, a bag entry or a fashion piece into an equipment link for the
        // chat input; null and any other object are ignored.
        if (obj == null)
        {
            return;
        }

        short index = 0;
        int equipIndex = 0;
        ItemBase tempItem = null;

        if (obj is EquipItem)//已装备物品
        {
            EquipItem tmpItem = obj as EquipItem;
            tempItem = tmpItem;
            equipIndex = (int)ItemFromType.EquipFrom;
            index = (short)tmpItem.getEquipPlace();
        }
        else if (obj is PackData)//背包物品
        {
            PackData tmpItem = obj as PackData;
            tempItem = tmpItem.mItem;
            equipIndex = (int)ItemFromType.BagFrom;
            index = tmpItem.mIndex;
        }
        else if (obj is EquipDress)//时装
        {
            EquipDress tmpItem = obj as EquipDress;
            tempItem = tmpItem;
            equipIndex = (int)ItemFromType.FashoonFrom;
            index = (short)tmpItem.getTips().place;
        }
        else
        {
            return;
        }

        // The link carries the player's own role id, the source kind and the slot or bag index
        // taken above.
        ChatLinkEquip chatLink = new ChatLinkEquip(RoleDataManager.getInstance().characterInfo.roleID, equipIndex, index, tempItem.getItemNameLang(), (byte)tempItem.getItemColor());//装备
        if (OnShowEquipItem != null)
        {
            OnShowEquipItem(chatLink);
        }
    }


    /// <summary>
    ///  设置私聊人物
    /// </summary>
    /// <param name="roleId">Role identifier.</param>
    /// <param name="playerName">Player name.</param>
    public void SetPrivateChat(long roleId, string playerName)
    {
        PrivateFriendId = roleId;
        PrivateFriendName = playerName;
    }

    /// <summary>
    ///  开启聊天面板
    /// </summary>
    /// <param name="isPrivateChat">If set to <c>true</c> is private chat.</param>
    public void Open(bool isPrivateChat = false)
    {
        // Stops auto-pathing and material guidance before opening the panel; private mode is
        // switched on only when the opened panel is an MFUIChatPanelNew.
        GameSystem.GetInstance().GetTaskSystem().StopAutoRountingTask();
        GameSystem.GetInstance().GetFeedBackSystem().StopMaterialWay();
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_ChatPanel);
        MFUIChatPanelNew mFUIChat = MFUIMgr.GetMFUI(MFUIConstant.UI_ID_ChatPanel) as MFUIChatPanelNew;
        if (isPrivateChat && mFUIChat != null)
        {
            mFUIChat.OpenPrivateChat();
        }
    }

    /// <summary>
    ///  打开私聊面板
    /// </summary>
    /// <param name="roleId">Role identifier.</param>
    /// <param name="name">Name.</param>
    public void OpenPrivateChat(long roleId, string name)
    {
        SetPrivateChat(roleId, name);
        Open(true);
    }

    public void HandleClickExpressionItem(string emotionKey)
    {
        // The key is wrapped in a ChatEmotion only when a listener exists, so with no subscriber
        // the click does nothing.
        if (OnSelectExpressionItem != null)
        {
            ChatEmotion mChatEmotion = new ChatEmotion(emotionKey);
            OnSelectExpressionItem(mChatEmotion);
        }
    }

    public void HandleClickSender(List<ChatBase> chatDataList)
    {
        if (chatDataList == null)
        {
            return;
        }

        // Private target if one is set (id of at least 1), otherwise the player's own role id.
        long roleId = PrivateFriendId < 1 ? RoleDataManager.getInstance().characterInfo.roleID : PrivateFriendId;
        // Each flag starts at 1 and drops to 0 when a matching kind of item appears.
        byte chatType = 1;//是否包含语音
        byte isContainLink = 1; //是否包含超链接
        byte isContainFace = 1; //是否包含表情
        String mString = string.Empty;
        foreach (var item in chatDataList)
        {
            if (item is ChatDefault)
            {
                mString += item.EncodeToSendFormat();
            }
            else
            {
                mString += item.EncodeToSendFormat();
            }

            // A voice item replaces everything: it is kept in voiceData for the send result, the
            // content becomes the fixed text "Voice", both flags reset to 1 and later items are
            // skipped.
            if (item is ChatVoice)
            {
                voiceData = item as ChatVoice;
                chatType = 0;
                mString = "Voice";
                isContainLink = 1;
                isContainFace = 1;
                break;
            }

            if (item is ChatLinkEquip || item is ChatLinkRole || item is ChatLinkBattleRecord)
            {
                isContainLink = (byte)0;
            }

            if (item is ChatEmotion)
            {
                isContainFace = (byte)0;
            }
        }

        // Example: a text item followed by an emotion sends both encodings joined, with chatType
        // 1, isContainLink 1 and isContainFace 0, on CurrentSelectChannel.
        sendChatRequest(mString, CurrentSelectChannel, roleId, chatType, isContainLink, isContainFace);
    }

    /// <summary>
    /// Releases the stored search result and the data, expression and equip callbacks before base
    /// disposal.
    /// </summary>
    protected override void Dispose()
    {
        m_SeachItemResponse = null;
        OnChatData = null;
        OnSelectExpressionItem = null;
        OnShowEquipItem = null;

        base.Dispose();
    }

    /// <summary>
    /// OnChatData sees each record once. The record is then copied into the system queue and its
    /// own queue, or into all five queues for private messages and channel 255. Other channel ids
    /// reach OnChatData but no queue.
    /// </summary>
    private void cacheChatMsg(ChatRecord element)
    {
        if (element == null)
        {
            return;
        }
        if (OnChatData != null)
        {
            OnChatData(element);
        }
        switch (element.ChannelId)
        {
            case (byte)kChatChannel.kSystem:
                addToChannel((byte)kChatChannel.kSystem, element);
			    break;
            case (byte)kChatChannel.kPrivate:
                addToChannel((byte)kChatChannel.kSystem, element);//私聊要可以在所有频道观测
                addToChannel((byte)kChatChannel.kPrivate, element);
                addToChannel((byte)kChatChannel.kGuild, element);
                addToChannel((byte)kChatChannel.kTeam, element);
                addToChannel((byte)kChatChannel.kWorld, element);
                break;
            case (byte)kChatChannel.kGuild:
                addToChannel((byte)kChatChannel.kSystem, element);
                addToChannel((byte)kChatChannel.kGuild, element);
                break;
            case (byte)kChatChannel.kTeam:
                addToChannel((byte)kChatChannel.kSystem, element);
                addToChannel((byte)kChatChannel.kTeam, element);
                break;
            case (byte)kChatChannel.kWorld:
                addToChannel((byte)kChatChannel.kSystem, element);
                addToChannel((byte)kChatChannel.kWorld, element);
                break;
            case 0xff:
                addToChannel((byte)kChatChannel.kSystem, element);
                addToChannel((byte)kChatChannel.kPrivate, element);
                addToChannel((byte)kChatChannel.kGuild, element);
                addToChannel((byte)kChatChannel.kTeam, element);
                addToChannel((byte)kChatChannel.kWorld, element);
                break;
        }
    }

    private void addToChannel(byte channel, ChatRecord element)
    {
        // Keeps each queue at 30 records: with 30 queued, the oldest is dropped before the new one
        // goes in (30 to 29 to 30). The channel must be one of map_buff's five keys, or the lookup
        // throws.
        if (map_buff[channel].Count > 29)
        {
            map_buff[channel].Dequeue();
        }

        map_buff[channel].Enqueue(element);

        if (ReceiveChatMsgCallback != null)
        {
            ReceiveChatMsgCallback(element, channel);
        }
    }

    /// <summary>
    /// Replays every cached record, queue by queue, to ReceiveChatMsgCallback with that queue's
    /// channel id; a private message or announcement sits in all five queues and is replayed five
    /// times.
    /// </summary>
    public void InitMFUIChatPanel()
    {
        foreach (var channel in map_buff)
        {
            foreach (var item in channel.Value)
            {
                if (ReceiveChatMsgCallback != null)
                {
                    ReceiveChatMsgCallback(item, channel.Key);
                }
            }
        }
    }
}
