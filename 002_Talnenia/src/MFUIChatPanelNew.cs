/*
 * Runs the full-screen chat window. It loads the layout, binds the tabs, buttons, input box and
 * voice button, and subscribes to ChatSystem events. Incoming records go through appendChatElement
 * into per-channel queues capped at thirty. A coroutine on the GameSystem instance moves them one
 * at a time into the chat list of the channel currently filtered, and switching the filter hides
 * the old list and flushes the new channel's queue. The message being typed is a list of ChatBase
 * pieces, trimmed to MAX_LENTH units and previewed as rich text over the input box. Sending passes
 * that list, or a recorded voice clip, to ChatSystem after per-channel checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonUI.Display.Text;
using CommonUI.Editor.UI;
using UnityEngine;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Node;
using Talnenia.Net;
using System.Security.Policy;
using CommonUI.Gemo;
using CommonUI.Editor;

public class MFUIChatPanelNew : MFUIFormBase
{

    /// <summary>
    /// Used twice: as the input box's MaxLength, and as the total unit budget that constrainUnitNum
    /// enforces on the composed pieces.
    /// </summary>
    const int MAX_LENTH = 50;

    private int max_chat_length;

    /// <summary>
    /// Holds one popup per form type, keyed by the Type stored in a bottom button's UserData.
    /// OnBottomBtnClick creates each popup on its first click and only toggles its visibility
    /// afterwards.
    /// </summary>
    private Dictionary<Type, MFUIFormBase> panelList = new Dictionary<Type, MFUIFormBase>();

    /// <summary>
    /// Rich-text preview laid over the input box. It is created on the first InitRichTextLabel call
    /// and reused after that, and it is hidden while the raw input string is being edited.
    /// </summary>
    private UITextBoxHtml m_tbhResult;

    /// <summary>
    /// The pieces of the message being composed. The list is replaced wholesale by DecodeInputStr
    /// and by constrainUnitNum, grows through handleSelectItem, and is reset to empty when
    /// ChatSystem reports that this content was sent.
    /// </summary>
    private List<ChatBase> cacheChatDataList = new List<ChatBase>();

    /// <summary>
    /// Set by voiceReady and consumed by the next OnClick_Sender. While it is non-null, it is sent
    /// instead of the typed pieces.
    /// </summary>
    private ChatVoice voiceData;

    /// <summary>
    /// One chat list per filter channel. Each list is built from mScrollPanTemplate the first time
    /// its channel becomes the filter, and then hidden or shown on later switches.
    /// </summary>
    private Dictionary<byte, MFUIChatListNew> mScrollPanDict = new Dictionary<byte, MFUIChatListNew>();

    private DateTime voiceTime = default(DateTime);

    private float maxTime = 30f;

    /// <summary>
    /// Item id of the world horn. It is passed through int.Parse wherever it is used, so it must
    /// stay a decimal integer string.
    /// </summary>
    private string World_Horn = "20001001";

    /// <summary>
    /// True while the voice button is held. It is cleared when the finger is released or slides
    /// out.
    /// </summary>
    private bool isTimeUp = false;

    /// <summary>
    /// Lets Init skip the name lookups once FindCompment has filled the fields.
    /// </summary>
    private bool mHasFindCompment = false;

    #region Panel UI Compment

    //外层绑定节点
    private UERoot m_Root;

    //语音动画节点
    private UERoot m_Root_Voice;

    // 私聊输入框
    private UETextInput m_TxtinputPrivate;

    // 综合
    private UEToggleButton m_TogComprehensive;

    // 世界
    private UEToggleButton m_TogWord;

    // 公会
    private UEToggleButton m_TogGuild;

    // 私聊
    private UEToggleButton m_TogPrivate;

    // 队伍
    private UEToggleButton m_TogTeam;

    // “X”按钮
    private UETextButton m_BtnClose;

    // 发送按钮
    private UETextButton m_BtnSender;

    //语音按钮
    private UETextButton m_BtnVoice;

    // 公共--好友
    private UETextButton m_BtnSystem_Friend;

    // 公共--物品
    private UETextButton m_BtnSystem_Item;

    // 公共--表情
    private UETextButton m_BtnSystem_Expression;

    // 公共--"频道" 显示
    private UETextButton m_BtnSystem_Channel;

    private UECanvas m_CanFriendMenuLayer;

    #endregion

    ChatSystem chatsystem;

    TeamSystem mTeamSystem;

    // ChatPanel's UI
    UEScrollPan mScrollPanTemplate;

    /// <summary>
    /// Guards the displayBuffer queues. appendChatElement, ChatPanelProcess and
    /// onFilterChangeCallback all take this lock before touching a queue.
    /// </summary>
    object lockObj = new object();

    /// <summary>
    /// Started lazily by the first buffered record, and stopped and cleared in Dispose.
    /// </summary>
    Coroutine chatProcessCoroutine;

    /// <summary>
    /// Recording component taken from the instantiated voice prefab. Its game object is destroyed
    /// in Dispose.
    /// </summary>
    DefaultTalkController talkController;

    // 队列等待展示
    Dictionary<byte, Queue<ChatRecord>> displayBuffer = new Dictionary<byte,Queue<ChatRecord>>()
    {
        {Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE,new Queue<ChatRecord>() },
        {Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_COMPREHENSIVE,new Queue<ChatRecord>() },
        {Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_TEAM,new Queue<ChatRecord>() },
        {Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD,new Queue<ChatRecord>() },
        {Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_GUILD,new Queue<ChatRecord>() }
    };

    UETextBoxHtml html;

    #region Init & UnInit & Load
    /// <summary>
    /// Order matters: components are bound and events hooked in Init before the chat system is told
    /// about the panel, and the current filter's list is made before the chat system hands over the
    /// records it holds, so the display loop those start finds it.
    /// </summary>
    public MFUIChatPanelNew()
        : base()
    {
        LoadFile();
        Init();
        // Old and new channel are the same value here. If a list already exists for it, that list
        // is hidden and shown again; otherwise one is created, and the records already buffered
        // for that channel are appended to it.
        onFilterChangeCallback(chatsystem.CurrentFilterChannel, chatsystem.CurrentFilterChannel);
        chatsystem.InitMFUIChatPanel();
    }

    private void LoadFile()
    {
        // Every later GetUI lookup goes through m_Root, so the layout must be loaded and attached
        // before FindCompment runs.
        m_Root = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/liaotian_main.gui.xml");
        AddChild(m_Root);

    }

   /// <summary>
   /// Each control is found by its layout name and cast with `as`. A missing name or a different
   /// control type leaves the field null, and Init then dereferences it without a check.
   /// </summary>
   protected override void FindCompment()
    {

        // 关闭按钮
        m_BtnClose = m_Root.GetUI("btn_guanbi") as UETextButton;

        //发送按钮
        m_BtnSender = m_Root.GetUI("btn_fasong") as UETextButton;

        // 语音播放按钮
        m_BtnVoice = m_Root.GetUI("btn_yuying") as UETextButton;

        // 好友按钮
        m_BtnSystem_Friend = m_Root.GetUI("btn_haoyou") as UETextButton;

        // 道具按钮
        m_BtnSystem_Item = m_Root.GetUI("btn_baoxiang") as UETextButton;

        // 表情按钮
        m_BtnSystem_Expression = m_Root.GetUI("btn_biaoqing") as UETextButton;

        // 频道显示按钮
        m_BtnSystem_Channel = m_Root.GetUI("btn_pindao") as UETextButton;

        // 综合按钮       
        m_TogComprehensive = m_Root.GetUI("btn_zonghe") as UEToggleButton;

        // 世界按钮
        m_TogWord = m_Root.GetUI("btn_shijie") as UEToggleButton;

        // 公会按钮
        m_TogGuild = m_Root.GetUI("btn_gonghui") as UEToggleButton;
        
        // 私聊按钮
        m_TogPrivate = m_Root.GetUI("btn_siliao") as UEToggleButton;
        
        // 队伍按钮
        m_TogTeam = m_Root.GetUI("btn_duiwu") as UEToggleButton;

        // 输入框组件
        m_TxtinputPrivate = m_Root.GetUI("textinput_shuru") as UETextInput;

         m_CanFriendMenuLayer = m_Root.GetUI("canfriendmenu") as UECanvas;

        UECanvas litmitRect = m_Root.GetUI("clipCanvas") as UECanvas;

       
        mHasFindCompment = true; 

    }

    public override void Init()
    {

        // The lookups run once, so later calls to Init only rebind handlers and state.
        if (!mHasFindCompment)
        {
            FindCompment();
        }
        m_CanFriendMenuLayer.Visible = false;

        // 关闭按钮
        m_BtnClose.OnTouchClick = OnClick_Close;

        // 综合按钮        
        m_TogComprehensive.OnTouchBegin = onBtnChanelClick;

        // 世界按钮        
        m_TogWord.OnTouchBegin = onBtnChanelClick;

        // 公会按钮
        m_TogGuild.OnTouchBegin = onBtnChanelClick;

        // 私聊按钮        
        m_TogPrivate.OnTouchBegin = onBtnChanelClick;
        
        // 队伍按钮       
        m_TogTeam.OnTouchBegin = onBtnChanelClick;

        // 频道 UI 
        m_TogComprehensive.UserData = Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_COMPREHENSIVE;
        // Each tab carries its channel id as a byte in UserData. onBtnChanelClick reads it back,
        // and falls back to the comprehensive channel when the value is not a byte.
        m_TogWord.UserData = Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD;
        m_TogGuild.UserData = Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_GUILD;
        m_TogPrivate.UserData = Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE;
        m_TogTeam.UserData = Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_TEAM;

        m_BtnSystem_Friend.OnTouchBegin = OnBottomBtnClick;
        m_BtnSystem_Item.OnTouchBegin = OnBottomBtnClick;
        m_BtnSystem_Expression.OnTouchBegin = OnBottomBtnClick;
        m_BtnSystem_Channel.SetButtonTextSize(40);
        m_BtnSystem_Channel.OnTouchBegin = OnBottomBtnClick;

        //UserData
        m_BtnSystem_Friend.UserData = typeof(MFUIChatBtnFriendsPanelNew);
        // OnBottomBtnClick builds these types with Activator.CreateInstance and a single
        // Rectangle2D argument. Each type therefore needs a public constructor that takes one
        // Rectangle2D.
        m_BtnSystem_Item.UserData = typeof(MFUIChatBtnGoodsPanelNew);
        m_BtnSystem_Expression.UserData = typeof(MFUIChatBtnExpressionPanelNew);
        m_BtnSystem_Channel.UserData = typeof(MFUIChatBtnChannelPanelNew);

        //输入框设置
        m_TxtinputPrivate.MaxLength = MAX_LENTH;
        // Tapping the box shows the pieces as an editable string, and finishing the edit parses
        // that string back into pieces.
        m_TxtinputPrivate.OnTouchClick = HandleTxtInputPrivate;
        m_TxtinputPrivate.OnInputFinishCallBack = HandleInputFinishCallBack;
        m_TxtinputPrivate.ShowText(false);

        // 按钮--说话
        m_BtnVoice.OnTouchOut = OnOut_ChatVoice;
        // Press starts recording. Release and slide-out both stop it and fade out the overlay,
        // each with its own indicator state.
        m_BtnVoice.OnTouchBegin = OnPress_ChatVoice;
        m_BtnVoice.OnTouchEnd = OnRelease_ChatVoice;

        // 按钮--发送
        m_BtnSender.OnTouchClick = OnClick_Sender;

        // Chat System
        chatsystem =  GameSystem.GetGameSystem<ChatSystem>();

        // ChatPanel Template
        mScrollPanTemplate = m_Root.GetUI("scroll_liaotian") as UEScrollPan;

        // Event 
        chatsystem.OnSelectChannelChangeCallback += onSelectChangeCallback;
        // These six subscriptions are removed one for one in UnInit. A handler added here must
        // also be removed there, or the ChatSystem keeps calling into the panel after it is
        // closed.
        chatsystem.OnFilterChannelChangeCallback += onFilterChangeCallback;
        chatsystem.OnSelectExpressionItem += handleSelectItem;
        chatsystem.OnShowEquipItem += handleSelectItem;
        chatsystem.ReceiveChatMsgCallback += appendChatElement;
        chatsystem.OnSendChatSuccessCallback += onSendSuccess;
        chatsystem.CurrentPrivateMainCity = false;

        // 频道tab选中
        chatsystem.CurrentFilterChannel = 0;
        chatsystem.CurrentSelectChannel = 0;
        // Selecting the comprehensive tab writes the comprehensive id to both the filter and
        // select channel, replacing the zeros just assigned.
        onBtnChanelClick(m_TogComprehensive);


        mTeamSystem = GameSystem.GetGameSystem<TeamSystem>();
        // Unhooked in Destory, not in UnInit.
        mTeamSystem.OnTouchMenuHandler += this.TouchMenuHandler;

        // Reset to false in UnInit.
        chatsystem.CurrentChatPanelOpen = true;

        // Loads the voice prefab from Resources and clones it. The clone lives outside the panel's
        // display tree, so Dispose has to destroy it explicitly.
        GameObject go =UnityEngine.Object.Instantiate(Resources.Load<GameObject>("System/__ChatVoice")) as GameObject;
        talkController = go.GetComponent<DefaultTalkController>();

        // Called once a recording has produced data; voiceReady decides whether that data is sent.
        talkController.OnVoiceDataIsReady = voiceReady;      
    }
   
    /// <summary>
    /// The preview is redrawn because the private-chat placeholder depends on the selected channel.
    /// The channel button label is refreshed for the same reason.
    /// </summary>
    private void onSelectChangeCallback()
    {
        showRichData(cacheChatDataList);
        RefreshBtnChannelText();
    }

    /// <summary>
    /// 好友列表点击私聊
    /// </summary>
    public void OpenPrivateChat()
    {
        // 如果尚未切换到私聊频道
        if (chatsystem.CurrentSelectChannel != CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE ||
            chatsystem.CurrentFilterChannel != CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE
            )
            onBtnChanelClick(m_TogPrivate);
        else
            showRichData(cacheChatDataList);
    }

    /// <summary>
    /// Switching filter, for example from world to guild, hides the world list, shows the guild
    /// list (creating it on first use), then appends every record waiting in the guild queue in
    /// arrival order and empties that queue.
    /// </summary>
    private void onFilterChangeCallback(byte oldFilterChannel, byte currentFilterChannel)
    {
        RefreshBtnChannelText();

        if (mScrollPanDict.ContainsKey(oldFilterChannel))
        {
            mScrollPanDict[oldFilterChannel].Hide();
        }

        if (mScrollPanDict.ContainsKey(currentFilterChannel))
        {
            mScrollPanDict[currentFilterChannel].Show();
        }
        else
        {
            // A new list is made from the template scroll pane and initialised. Records buffered
            // for its channel are filled in by the drain below.
            mScrollPanDict.Add(currentFilterChannel,new MFUIChatListNew(mScrollPanTemplate));
            mScrollPanDict[currentFilterChannel].Init();
        }
        
        // The drain and the Clear run under lockObj. Because appendChatElement enqueues under the
        // same lock, no record can arrive between the foreach and the Clear and be lost.
        lock (lockObj)
        {
            if (displayBuffer.ContainsKey(currentFilterChannel))
            {
                foreach (ChatRecord e in displayBuffer[currentFilterChannel])
                {
                    mScrollPanDict[currentFilterChannel].AppendElement(e);
                }
                displayBuffer[currentFilterChannel].Clear();
            }
        }
    }

    #endregion


    #region 窗口属性
    // 动态UI
    public override bool IsDynamicUI()
    {
        return true;
    }

    // 全屏UI
    public override bool IsFullScreen()
    {
        return true;
    }

    // 窗口ID
    public override uint GetID()
    {
        return 542179327u;
    }
    #endregion

    #region UI触发事件

    /// <summary>
    /// The sender is marked selected, its byte UserData picks the channel (comprehensive when there
    /// is none), and selectChannel then syncs every tab and ChatSystem.
    /// </summary>
    private void onBtnChanelClick(DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;
        byte channelCode = CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_COMPREHENSIVE;
        btn.IsSelect = true;
        if (btn.UserData != null && btn.UserData is byte)
            channelCode = (byte)btn.UserData;
        selectChannel(channelCode);
    }

    /// <summary>
    /// Exactly one tab ends up selected when channelCode is one of the five ids. Both the filter
    /// channel and the select channel on ChatSystem are set to the same value.
    /// </summary>
    private void selectChannel(byte channelCode)
    {
        m_TogComprehensive.IsSelect = channelCode == CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_COMPREHENSIVE;
        m_TogWord.IsSelect = channelCode == CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD;
        m_TogGuild.IsSelect = channelCode == CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_GUILD;
        m_TogPrivate.IsSelect = channelCode == CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE;
        m_TogTeam.IsSelect = channelCode == CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_TEAM;
        chatsystem.CurrentFilterChannel = channelCode;
        chatsystem.CurrentSelectChannel = channelCode;
    }


    /// <summary>
    /// Runs until Dispose stops it. Each pass reads the current filter channel afresh. If that
    /// channel's queue has a record, one record is appended and the loop yields; otherwise it waits
    /// for the end of the frame. Three queued records are therefore appended over three separate
    /// resumes.
    /// </summary>
    public IEnumerator ChatPanelProcess()
    {
        while (true)
        {
            byte channelId = chatsystem.CurrentFilterChannel;
            if (displayBuffer.ContainsKey(channelId))
            {
                lock (lockObj)
                {
                    if (displayBuffer[channelId].Count > 0)
                    {
                        ChatRecord item = displayBuffer[channelId].Dequeue();
                        //序列UI
                        if (mScrollPanDict != null)
                        {
                            // Relies on onFilterChangeCallback having created the list for the
                            // current filter channel; the dictionary indexer throws
                            // KeyNotFoundException otherwise.
                            mScrollPanDict[channelId].AppendElement(item);
                        }
                        //保证列表中的元素按顺序
                        yield return 0.3f;
                        // Skips the end-of-frame wait so that the next record is looked at on the
                        // very next resume.
                        continue;
                    }
                }
            }

            yield return new WaitForEndOfFrame();

        }
    }

    /// <summary>
    /// Records for ids that are not among the five buffered channels are ignored. When a queue
    /// already holds thirty, its oldest record is dropped first, so each queue stays at thirty at
    /// most: with 30 waiting, the count goes to 29 and then back to 30.
    /// </summary>
    private void appendChatElement(ChatRecord element, byte channelId)
    {
        if (displayBuffer.ContainsKey(channelId))
        {
            lock (lockObj)
            {
                if (displayBuffer[channelId].Count > 29)
                    displayBuffer[channelId].Dequeue();
                displayBuffer[channelId].Enqueue(element);
            }
            // The coroutine is started only once, on the GameSystem instance, and keeps running
            // across later records.
            if (chatProcessCoroutine == null)
                chatProcessCoroutine = GameSystem.GetInstance().StartCoroutine(ChatPanelProcess());
        }
    }

    /// <summary>
    /// The reported record is compared with the current pieces through IsSame. The input is cleared
    /// only when they match, so a success report for a different message leaves the composed
    /// content untouched.
    /// </summary>
    private void onSendSuccess(ChatRecord element)
    {
        // 发送成功，清空输入框
        if (element.IsSame(cacheChatDataList))
        {
            max_chat_length = 0;
            cacheChatDataList = new List<ChatBase>();
            showRichData(cacheChatDataList);
        }
    }


    /// <summary>
    /// 下方按钮点击
    /// </summary>
    /// <param name="sender"></param>
    private void OnBottomBtnClick(DisplayNode sender)
    {
        // On the first click for a type, the button's bounds are converted to global coordinates,
        // a popup is built with them, cached, attached under m_Root and shown. Later clicks toggle
        // the cached popup between shown and hidden.
        UETextButton textBtn = sender as UETextButton;
        Type type = textBtn.UserData as Type;
        MFUIFormBase formBase = null;

        if (!panelList.TryGetValue(type, out formBase))
        {
            Rectangle2D rec = new Rectangle2D(textBtn.X, textBtn.Y, textBtn.Width, textBtn.Height);
            rec = textBtn.LocalToGlobal(rec);
            formBase = Activator.CreateInstance(type, new object[] { rec }) as MFUIFormBase;

            panelList.Add(type, formBase);
            m_Root.AddChild(formBase);
            formBase.Show();
        }
        else
        {
            if (!formBase.Visible)
            {
                formBase.Show();
                return;
            }
            formBase.Hide();

        }

    }

    /// <summary>
    /// Concatenates GetInputStr of every piece, in order, into the text the user edits. The rich
    /// preview is hidden so that the raw string shows instead.
    /// </summary>
    private void HandleTxtInputPrivate(DisplayNode sender)
    {
        String inputStr = string.Empty;
        foreach (ChatBase chatbase in cacheChatDataList)
        {
            inputStr += chatbase.GetInputStr();
        }
        if (m_tbhResult != null)
        {
            m_tbhResult.Visible = false;
        }
        m_TxtinputPrivate.Text = inputStr;
        m_TxtinputPrivate.ShowText(false);
    }

    /// <summary>
    /// DecodeInputStr receives the previous pieces along with the edited string. The result then
    /// goes through showRichData, which trims it and redraws it.
    /// </summary>
    private void HandleInputFinishCallBack(String inputStr)
    {
        cacheChatDataList = ChatRecord.DecodeInputStr(cacheChatDataList, inputStr);
        showRichData(cacheChatDataList);
    }

    /// <summary>
    /// The voice overlay is loaded on the first press only and reused afterwards. Only the first
    /// indicator canvas is shown, and the input display canvas has its children disabled until
    /// release or until the fade ends.
    /// </summary>
    private void OnPress_ChatVoice(DisplayNode sender)
    {
        if (m_Root_Voice == null)
        {
            m_Root_Voice = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/liaotian_yuyin.gui.xml");
            m_Root.AddChild(m_Root_Voice);
        }

        voiceTime = DateTime.Now;
        isTimeUp = true;

        
        m_Root_Voice.Alpha = 1f;
        m_Root_Voice.Visible = true;
        m_Root_Voice.GetUI("cav_yuyin1").Visible = true;
        m_Root_Voice.GetUI("cav_yuyin2").Visible = false;
        m_Root_Voice.GetUI("cav_yuyin3").Visible = false;

        //屏蔽输入框动画
        m_Root.GetUI("cav_liaotianxianshi").EnableChildren = false;

        talkController.StartRecord();
    }

    /// <summary>
    /// Called when the finger slides off the button, and by voiceReady with a null sender to reject
    /// a clip. It shows the second indicator and fades the overlay to 0.1 alpha over half a second,
    /// after which setVisible hides it.
    /// </summary>
    private void OnOut_ChatVoice(DisplayNode sender)
    {
        isTimeUp = false;
        m_Root_Voice.Alpha = 1f;
        m_Root_Voice.GetUI("cav_yuyin1").Visible = false;
        m_Root_Voice.GetUI("cav_yuyin2").Visible = true;

        CommonUI.Action.FadeAction action = new FadeAction();
        action.TargetAlpha = 0.1f;
        action.ActionFinishCallBack = setVisible;
        action.Duration = 0.5f;
        m_Root_Voice.AddAction(action);

        talkController.EndRecord();
    }

    /// <summary>
    /// Any earlier clip is discarded first. Null or empty data, or a duration under 0.5 seconds
    /// (for example 0.3), takes the fade-out path and sends nothing. Otherwise the clip is wrapped
    /// for the private friend and the selected channel, and OnClick_Sender sends it ahead of the
    /// typed pieces.
    /// </summary>
    private void voiceReady(byte[] data,float duration)
    {
        voiceData = null;
        if(data == null || data.Length == 0 || duration < 0.5f)
        {
            OnOut_ChatVoice(null);
            return;
        }
        voiceData = new ChatVoice(chatsystem.PrivateFriendId, data, chatsystem.CurrentSelectChannel,duration);

        OnClick_Sender(null);
    }

    /// <summary>
    /// Same fade as OnOut_ChatVoice, but the first indicator is restored and the input display
    /// canvas is re-enabled at once instead of after the fade.
    /// </summary>
    private void OnRelease_ChatVoice(DisplayNode sender)
    {
        m_Root_Voice.GetUI("cav_yuyin1").Visible = true;
        m_Root_Voice.GetUI("cav_yuyin2").Visible = false;

        CommonUI.Action.FadeAction action = new FadeAction();
        action.TargetAlpha = 0.1f;
        action.ActionFinishCallBack = setVisible;
        action.Duration = 0.5f;
        m_Root_Voice.AddAction(action);

        isTimeUp = false;

        talkController.EndRecord();

        //恢复输入框动画
        m_Root.GetUI("cav_liaotianxianshi").EnableChildren = true;
    }

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="sender"></param>
    private void OnClick_Sender(DisplayNode sender)
    {
        // A pending voice clip takes precedence and is cleared once taken. Otherwise the current
        // pieces are copied into a new list. An empty result shows a prompt and sends nothing.
        List<ChatBase> sendData = new List<ChatBase>();
        if (voiceData != null)
        {
            sendData.Add(voiceData);
            voiceData = null;
        }
        else
        {
            sendData.AddRange(cacheChatDataList);
        }

        if (sendData.Count == 0)
        {
            Message msg = new Message(60306007, null);
            HerosPrompt.Prompt(msg, null, null, false);
            return;
        }

        // World sends only after the horn check. Private needs a friend id above zero. Team with
        // no team, or guild with a loaded GuildInfo whose id is zero or less, switches the tab to
        // comprehensive before the final send. Other channels send directly.
        switch (chatsystem.CurrentSelectChannel)
        {
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD:
                if (!isWorldHornHave())
                {
                    Dictionary<int, int> StuffDict = new Dictionary<int, int>();
                    StuffDict.Add(int.Parse(World_Horn), 1);
                    // Without a horn in the pack, the send happens only inside this callback,
                    // after the stuff check for one horn item; the method returns here and never
                    // reaches the send at the end.
                    RoleDataManager.getInstance().checkStuffIsEnough(StuffDict, delegate() 
                    {
                        chatsystem.HandleClickSender(sendData);
                    });
                    return;
                }
                break;
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE:
                if (chatsystem.PrivateFriendId <= 0)
                {
                    HerosPrompt.Prompt(new Message(60300097, null), null, null, false);
                    return;
                }
                break;
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_TEAM:
                if (GameSystem.GetInstance().GetTeamSystem().teamInfo.Count == 0)
                {
                    onBtnChanelClick(m_TogComprehensive);
                }
                break;
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_GUILD:
                GuildInfo info  = GameSystem.GetInstance().GetGuildSystem().GuildInfo;
                if(info != null && info.GuildId <= 0)
                {
                    onBtnChanelClick(m_TogComprehensive);
                }
                break;
        }

        chatsystem.HandleClickSender(sendData);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="sender"></param>
    private void OnClick_Close(DisplayNode sender)
    {
        // Closing goes through the form base; teardown of this panel happens in Dispose.
        CloseSelf();
    }

    /// <summary>
    /// 刷新所有频道按钮显示的文本  
    /// </summary>
    public void RefreshBtnChannelText()
    {
       
        // The label follows the select channel, not the filter channel. An id outside the five
        // cases leaves the previous text in place.
        switch (chatsystem.CurrentSelectChannel)
        {
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_COMPREHENSIVE:
                 m_BtnSystem_Channel.SetButtonText(TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_BTN_COMPREHENSIVE));
                break;
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD:
                m_BtnSystem_Channel.SetButtonText(TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_BTN_WORLD));
                break;
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_GUILD:
                m_BtnSystem_Channel.SetButtonText(TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_BTN_GUILD));
                break;
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_TEAM:
                m_BtnSystem_Channel.SetButtonText(TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_BTN_TEAM));
                break;
            case CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE:
                m_BtnSystem_Channel.SetButtonText(TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_BTN_PRIVATE));
                break;
        }
    }

    #endregion

    /// <summary>
    /// The coroutine is stopped before Destory nulls mScrollPanDict, since the coroutine indexes
    /// that dictionary on every resume. Audio of the first speaker in USpeakerList is stopped
    /// before the voice object is destroyed.
    /// </summary>
    public override void Dispose()
    {

        if (chatProcessCoroutine != null)
        {
            GameSystem.GetInstance().StopCoroutine(chatProcessCoroutine);
            chatProcessCoroutine = null;
        }
        if (talkController != null)
        {
            // !important 中断本次录音的播放
            USpeaker.USpeakerList[0].StopAudio();
            UnityEngine.Object.Destroy(talkController.gameObject);
            talkController = null;
        }

        UnInit();

        //关闭聊天面板
        Destory();
        base.Dispose();
    }
    /// <summary>
    /// Clears the touch handlers set in Init, removes the six ChatSystem subscriptions and marks
    /// the panel as closed. The close and send buttons keep their handlers here.
    /// </summary>
    public override void UnInit()
    {
        m_TxtinputPrivate.OnTouchClick = null;
        m_TxtinputPrivate.OnInputFinishCallBack = null;

        m_BtnSystem_Friend.OnTouchBegin = null;
        m_BtnSystem_Item.OnTouchBegin = null;
        m_BtnSystem_Expression.OnTouchBegin = null;
        m_BtnSystem_Channel.OnTouchBegin = null;
    
        m_TogComprehensive.OnTouchBegin = null;
        m_TogWord.OnTouchBegin = null;
        m_TogGuild.OnTouchBegin = null;
        m_TogPrivate.OnTouchBegin = null;
        m_TogTeam.OnTouchBegin = null;

        m_BtnVoice.OnTouchBegin = null;
        m_BtnVoice.OnTouchEnd = null;
        m_BtnVoice.OnTouchOut = null;

        m_BtnVoice = null;
        // chat system
        

        chatsystem.OnSelectChannelChangeCallback -= onSelectChangeCallback;
        chatsystem.OnFilterChannelChangeCallback -= onFilterChangeCallback;
        chatsystem.OnSelectExpressionItem -= handleSelectItem;
        chatsystem.OnShowEquipItem -= handleSelectItem;
        chatsystem.ReceiveChatMsgCallback -= appendChatElement;
        chatsystem.OnSendChatSuccessCallback -= onSendSuccess;

        chatsystem.CurrentChatPanelOpen = false;

    }
    /// <summary>
    /// Disposes every chat list, removes each cached popup from its parent and sets both
    /// collections to null. It must run only after the coroutine has stopped, because later access
    /// to either collection would throw.
    /// </summary>
    private void Destory()
    {
        
        foreach (KeyValuePair<byte, MFUIChatListNew> chatlist in mScrollPanDict)
        {
            chatlist.Value.Dispose();
        }
        mScrollPanDict.Clear();
        mScrollPanDict = null;

        foreach (KeyValuePair<Type, MFUIFormBase> child in panelList)
        {
            child.Value.RemoveFromParent(true);
        }
        panelList.Clear();
        panelList = null;


        mTeamSystem.OnTouchMenuHandler -= this.TouchMenuHandler;
        m_TogComprehensive = null;
        m_TogWord = null;
        m_TogGuild.OnTouchBegin = null;
        m_TogPrivate.OnTouchBegin = null;
        m_TogTeam.OnTouchBegin = null;
        m_TxtinputPrivate = null;
        m_BtnClose = null;
        m_BtnSender = null;
        m_BtnSystem_Friend = null;
        m_BtnSystem_Item = null;
        m_BtnSystem_Expression = null;
        m_BtnSystem_Channel = null;
      

        base.Dispose();
    }

    #region Hud回调

    /// <summary>
    /// Only the normal touch option opens the player menu; other options are ignored.
    /// </summary>
    public void TouchMenuHandler(TouchMenuResponse response)
    {
        if (response.Opt() == (int)kTouchOpt.kNormal)
        {
            MFPlayerMenu.ShowMFUIMenuPanelOnTouch(response, string.Empty, null);
        }
    }

    //判断世界喇叭是否存在
    private bool isWorldHornHave()
    {
        // A null pack lookup for the horn id counts as having no horn.
        if (RoleDataManager.getInstance().GetPackItemByIndex(int.Parse(World_Horn)) == null)
        {
            return false;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Finish callback of both voice fades. It hides the overlay and re-enables the input display
    /// canvas.
    /// </summary>
    private void setVisible(CommonUI.Action.IActionCompment sender)
    {
        m_Root_Voice.Visible = false;
        m_Root.GetUI("cav_liaotianxianshi").EnableChildren = true;
    }

    /// <summary>
    ///  [从左往右排序]最多展现 25 个长度单位.
    /// </summary>
    /// <param name="chatBaseList"></param>
    private void InitRichTextLabel(List<ChatBase> chatBaseList)
    {

        // The preview is repositioned and resized to match the input box on every call. It is
        // added to the input box's parent, and its place in the child order is swapped with the
        // input box.
        if (m_tbhResult == null)
        {
            m_tbhResult = new UITextBoxHtml();
        }
        m_tbhResult.X = m_TxtinputPrivate.X;
        m_tbhResult.Y = m_TxtinputPrivate.Y;
        m_tbhResult.Bounds = new Rectangle2D(m_TxtinputPrivate.Width, m_TxtinputPrivate.Height);
        m_tbhResult.ScrollRect = new Rectangle2D(m_TxtinputPrivate.Width, m_TxtinputPrivate.Height);
        m_tbhResult.RichTextLayer.SetWidth(m_TxtinputPrivate.Width);
        m_TxtinputPrivate.Parent.AddChild(m_tbhResult);
        m_TxtinputPrivate.Parent.SwapChildren(m_TxtinputPrivate, m_tbhResult);
        m_tbhResult.RichTextLayer.SetWidth((float)m_tbhResult.Bounds.width);
        m_tbhResult.RichTextLayer.SetEnableMultiline(false);
        m_tbhResult.RichTextLayer.SetAnchor((RichTextAnchor)(RichTextAnchor.MiddleLeft));

        List<AttributedString> attributeStrList = new List<AttributedString>();
        int LabelLength = 0;   //当前文字长度 
        int MaxLabelLength = 25;  //最多展示的长度
        // Walks backwards from the newest piece, so the tail of the message is the part that stays
        // visible. With lengths 10, 8 and 12 against 25: 12 gives 12, 8 gives 20, and 10 gives 30.
        // That last piece is cloned and cut to 10 - (30 - 25) = 5, and the walk stops.
        for (int cInt = chatBaseList.Count - 1; cInt >= 0; cInt--)
        {

            ChatBase tempChatBase = chatBaseList[cInt];
            int tempChatBaseLength = tempChatBase.GetLength();
            LabelLength += tempChatBaseLength;

            if (LabelLength > MaxLabelLength)
            {
                // An emotion cannot be cut, so an overflowing one is dropped. Other pieces are
                // cloned before ResizeDisplay, so the cached piece keeps its full size.
                if (!(tempChatBase is ChatEmotion))
                {
                    ChatBase chatClone = tempChatBase.Clone();
                    chatClone.ResizeDisplay(tempChatBaseLength - (LabelLength - MaxLabelLength));
                    attributeStrList.Insert(0, chatClone.GetAttr());
                }
                break;
            }
            // Inserting at index zero restores left-to-right order despite the backward walk.
            attributeStrList.Insert(0, tempChatBase.GetAttr());
        }
        // Points the shared RichTextHtml instance at this preview before handing it the strings.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(m_tbhResult);
        RichTextHtml.RichTextHtmlInstents.SetAttributedString(attributeStrList);

        m_tbhResult.Visible = true;

        m_TxtinputPrivate.ShowText(false);



    }

    /// <summary>
    /// 把选择的item显示到对话上
    /// 操作暂时都可以在 Panel进行
    /// </summary>
    /// <param name="chatBase"></param>
    private void handleSelectItem(ChatBase chatBase)
    {
        // Used by both the expression and equip-item events. A null item is ignored; otherwise the
        // item is appended and the preview is redrawn.
        if (chatBase != null)
        {
            cacheChatDataList.Add(chatBase);
            showRichData(cacheChatDataList);
        }
    }

    ///  数据转换和展示
    private void showRichData(List<ChatBase> list)
    {

        //更新存储数据
        if (list != null)
        {
            // The argument is only tested for null; what is trimmed and shown comes from
            // cacheChatDataList. The copy lets the placeholder replace what is displayed without
            // altering the cache.
            cacheChatDataList = constrainUnitNum(cacheChatDataList);
            //向拷贝中拷贝数据
            List<ChatBase> newcacheChatDataList = new List<ChatBase>();
            newcacheChatDataList.AddRange(cacheChatDataList);
            m_TxtinputPrivate.ShowText(false);

            //对提示内容单独处理
            if (chatsystem.CurrentSelectChannel == Talnenia.Net.CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE &&
                cacheChatDataList.Count == 0 && chatsystem.PrivateFriendId > 0)
            {
                // With the private channel selected, nothing typed and a friend chosen, a
                // ChatDefault built from the formatted CHAT_PRIVATE text and the friend's name is
                // shown. The cache itself stays empty.
                String inputStrNick = string.Format(TextConstant.GetValue(TextConstantName.CHAT_PRIVATE), chatsystem.PrivateFriendName);
                List<ChatBase> chatDefaultList = new List<ChatBase>();
                chatDefaultList.Add(new ChatDefault(inputStrNick));
                newcacheChatDataList = chatDefaultList;
            }

            //进行对话窗的展示
            InitRichTextLabel(newcacheChatDataList);

        }
    }

    /// 限制聊天内容的总单元长度
    private List<ChatBase> constrainUnitNum(List<ChatBase> chatList)
    {
        // Adds pieces while the running unit count is under MAX_LENTH. If a ChatDefault pushes the
        // count over the limit, its units are cut in place to the room left and the loop stops.
        // With 30 then 25 units, the second piece becomes 25 - 5 = 20. A non-ChatDefault piece
        // that overflows is kept whole, and each piece after the limit is dropped with a prompt.
        List<ChatBase> newCacheChatDataList = new List<ChatBase>();
        int count = 0;   //计算聊天字符串的总长度
        for (int num = 0; num < chatList.Count; num++)
        {

            if (count < MAX_LENTH)
            {
                int oldUnitNum = chatList[num].GetUnitNum();
                count += oldUnitNum;
                newCacheChatDataList.Add(chatList[num]);

                if (count > MAX_LENTH && chatList[num] is ChatDefault)
                {
                    chatList[num].ResizeUnit(oldUnitNum - (count - MAX_LENTH));
                    HerosPrompt.Prompt(new Message() { id = 60308001 }, null, null);
                    break;
                }
            }
            else
            {
                HerosPrompt.Prompt(new Message() { id = 60308001 }, null, null);
            }
        }
        return newCacheChatDataList;
    }

}
