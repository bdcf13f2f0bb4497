/*
 * Holds one chat message and turns it into rich text for display. A record keeps the raw channel,
 * sender and content. Read decodes the sender name and content on first use with DecodeChatInfo,
 * caches the resulting ChatBase lists, and fills a rich element with a channel prefix followed by
 * the name and content pieces. GetCityLBChat builds a smaller, text-only rendering from the same
 * cached lists. IsSame compares newly parsed input against the cached content, and the Find
 * methods search the cached content for voice pieces. DecodeInputStr separately rebuilds a piece
 * list from the text of an input box.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display.Text;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI;
using Talnenia.Net;

public class ChatRecord
{
    //频道
    public byte ChannelId
    {
        get;
        private set;
    }

    //发送者ID
    public long RoleId
    {
        get;
        private set;
    }

    //发送者名字
    public string PlayerName
    {
        get;
        private set;
    }

    //厢堂
    public int Vip
    {
        get;
        private set;
    }

    //发送者文本内容
    public string Content
    {
        get;
        private set;
    }

    //是否已读
    public bool IsRead
    {
        get;
        private set;
    }

    //是不是自己的频道
    public bool IsSelf
    {
        get;
        private set;
    }

    //解码后的频道样式
    private AttributedString channelAttr;
    //解码后的发送者样式
    private List<ChatBase> nameBaseList;
    //解码后的发送文本样式
    private List<ChatBase> chatBaseList;

    //已经解码后的文本样式
    public List<AttributedString> displayAttr = new List<AttributedString>();

    //构造函数
    public ChatRecord(byte channelId, long roleId, string playerName, int vip, string content)
    {
        ChannelId = channelId;
        RoleId = roleId;
        PlayerName = playerName;
        Vip = vip;
        Content = content;
        IsRead = false;
        //读取自己的ID判断当前的聊天内容是不是自己发送的
        this.IsSelf = (roleId == RoleDataManager.getInstance().characterInfo.roleID);
    }

    /// <summary>
    /// Builds a record for a voice message: the voice object becomes the only content piece, so
    /// Read, IsSame and the Find methods use it without ever decoding Content.
    /// </summary>
    public ChatRecord(byte channelId, long roleId, string playerName, int vip, ChatVoice vd)
    {
        this.Content = "<v>" + vd.GetDuration() + "&" + vd.FileName + "</v>";
        ChannelId = channelId;
        RoleId = roleId;
        PlayerName = playerName;
        Vip = vip;
        // Content is left empty; the voice is reached only through chatBaseList, which is set on
        // the next line.
        Content = string.Empty;
        this.chatBaseList = new List<ChatBase>() { vd };
        IsRead = false;
        //读取自己的ID判断当前的聊天内容是不是自己发送的
        this.IsSelf = (roleId == RoleDataManager.getInstance().characterInfo.roleID);
    }

    /// <summary>
    /// Searches the cached content pieces for a voice whose numeric ID equals voiceID, for example
    /// "11" finds the voice given ID 11; it returns null when content has not been decoded yet,
    /// when voiceID is null, empty or not an integer, or when no voice matches.
    /// </summary>
    public ChatVoice FindVoiceByID(string voiceID)
    {
        if (this.chatBaseList != null && (!string.IsNullOrEmpty(voiceID)))
        {
            int ID = 0;
            if (int.TryParse(voiceID, out ID))
            {
                foreach (var v in chatBaseList)
                {
                    if (v is ChatVoice)
                    {
                        var ve = v as ChatVoice;
                        if (ve.ID == ID)
                        {
                            return ve;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the voice whose file name equals fileName, but only while that voice is still in
    /// Upload status; a voice in any other state, undecoded content or an empty name all give null.
    /// </summary>
    public ChatVoice FindVoiceByFileName(string fileName)
    {
        if (this.chatBaseList != null && !string.IsNullOrEmpty(fileName))
        {
            foreach (var v in chatBaseList)
            {
                if (v is ChatVoice)
                {
                    var ve = v as ChatVoice;
                    if (ve.GetStatus() == VoiceStatus.Upload && ve.FileName == fileName)
                    {
                        return ve;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Marks the record read and renders it into element; a null element returns at once and IsRead
    /// stays false. The channel prefix and both piece lists are decoded once and cached, so later
    /// calls reuse the same ChatBase objects and keep their state, such as a voice's status.
    /// </summary>
    public void Read(MFUIRichElement element)
    {
        if (element == null) { return; }

        IsRead = true;
        //解码
        List<AttributedString> attrs = new List<AttributedString>();
        if (this.channelAttr == null)
            this.channelAttr = getChannelContent();
        if (this.nameBaseList == null)
            this.nameBaseList = DecodeChatInfo(PlayerName, UInt32.MaxValue);
        if (chatBaseList == null)
            chatBaseList = DecodeChatInfo(Content, UInt32.MaxValue);
        attrs.Add(channelAttr);
        // Each role link in the name is given this record's Vip before its attribute is built.
        foreach (var chat in nameBaseList)
        {
            if (chat is ChatLinkRole)
            {
                var c = chat as ChatLinkRole;
                c.Vip = this.Vip;
            }
            attrs.Add(chat.GetAttr());
        }
        foreach (var chat in chatBaseList)
        {
            // Each content piece is bound to element before its attribute is built; a voice keeps
            // this element so that a later state change can redraw itself inside it.
            chat.SetLabel(element);
            attrs.Add(chat.GetAttr());
        }
        // The element receives the channel prefix first, then the name pieces, then the content
        // pieces, in that order.
        element.FillData(attrs);
    }

    //聊天频道前的文字
    private AttributedString getChannelContent()
    {
        // Builds the channel label as one run of 20-point text whose color and wording depend on
        // ChannelId; a channel not listed in the switch gives an empty label in the common color.
        AttributedString attr = new AttributedString();
        TextAttribute c = new TextAttribute(0, 0.0f, null, FontStyle.Normal, RichTextAnchor.Default, -1, 0, null, null, null, null, null);
        c.fontSize = 20;
        c.resSprite = null;
        c.resImage = null;
        c.link = null;
        uint preColor = GetCommonColor();
        string chatChannel = string.Empty;
        switch (ChannelId)
        {
            case (byte)ChannelType.CHANNEL_BATTLE:
                preColor = GetComprehensiveColor();
                chatChannel = TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_COMPREHENSIVE);
                break;
            case (byte)ChannelType.CHANNEL_WORLD:
                preColor = GetWorldColor();
                chatChannel = TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_WORLD);
                break;
            case (byte)ChannelType.CHANNEL_GUILD:
                preColor = GetGuildColor();
                chatChannel = TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_GUILD);
                break;
            case (byte)ChannelType.CHANNEL_TEAM:
                preColor = GetTeamColor();
                chatChannel = TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_TEAM);
                break;
            case (byte)ChannelType.CHANNEL_PERSONAL:
                preColor = GetPersonColor();
                chatChannel = TextConstant.GetValue(TextConstantName.CHAT_CHANNEL_PRIVATE);
                break;
            case (byte)ChannelType.CHANNEL_SYSTEMANNOUNCEMENT:
                preColor = GetSystemMannoucement();
                chatChannel = TextConstant.GetValue(TextConstantName.SYSTEMANNOUNCEMENTTIPS);
                break;
        }
        c.fontColor = preColor;
        attr.Append(chatChannel, c);
        return attr;
    }

    /// <summary>
    ///  解码聊天数据
    /// </summary>
    public static List<ChatBase> DecodeChatInfo(string msg, uint strColor = UInt32.MaxValue)
    {
        // Splits msg on '|', dropping empty pieces, and turns each fragment into the first piece
        // type whose parser accepts it, trying emotion, equipment link, role link, voice, battle
        // record and then plain text, in that order. A fragment that no parser accepts is skipped.
        // For example, "<v>3.5&abc</v>" becomes a voice unless one of the three earlier parsers
        // accepts it first.
        List<ChatBase> chatBaseList = new List<ChatBase>();

        var splitFragement = msg.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string fragmement in splitFragement)
        {
            ChatBase chatElement = null;

            // 表情
            chatElement = ChatEmotion.ParseServerResponse(fragmement);
            if (chatElement != null)
            {
                chatBaseList.Add(chatElement);
                continue;
            }

            // 装备
            chatElement = ChatLinkEquip.ParseServerResponse(fragmement);
            if (chatElement != null)
            {
                chatBaseList.Add(chatElement);
                continue;
            }

            // 人物
            chatElement = ChatLinkRole.ParseServerResponse(fragmement);
            if (chatElement != null)
            {
                chatBaseList.Add(chatElement);
                continue;
            }

            // 语音
            chatElement = ChatVoice.ParseServerResponse(fragmement);
            if (chatElement != null)
            {
                chatBaseList.Add(chatElement);
                continue;
            }
            //战报
            chatElement = ChatLinkBattleRecord.ParseServerResponse(fragmement);
            if (chatElement != null)
            {
                chatBaseList.Add(chatElement);
                continue;
            }

            // 文本
            chatElement = ChatDefault.ParseServerResponse(fragmement);
            if (chatElement != null)
            {
                chatBaseList.Add(chatElement);
                continue;
            }
        }

        return chatBaseList;
    }

    /// <summary>
    /// 将聊天框里的内容解析成结构列表
    /// </summary>
    /// <param name="oldChatList"></param>
    /// <param name="newInputStr"></param>
    /// <returns></returns>
    public static List<ChatBase> DecodeInputStr(List<ChatBase> oldChatList, string newInputStr)
    {
        // Rebuilds a piece list from the edited input text, using the old list to know which
        // placeholders the text holds. Each emotion in oldChatList is matched to the next "/b"
        // marker and each equipment link to the next "/w", and the text before a marker becomes a
        // ChatDefault. Other piece types are ignored, and a piece whose marker is gone from the
        // text is dropped. Example: old list [emotion E, equip W] with the text "hi/bthere/w!"
        // gives [hi, E, there, W, !].
        List<ChatBase> chatBaseList = new List<ChatBase>();
        if (newInputStr == null)
        {
            return chatBaseList;
        }
        if (oldChatList == null)
        {
            oldChatList = new List<ChatBase>();
        }

        foreach (ChatBase chat in oldChatList)
        {
            if (chat is ChatEmotion)
            {
                int len = newInputStr.IndexOf("/b");
                if (len != -1)
                {
                    if (len > 0)
                    {
                        chatBaseList.Add(new ChatDefault(newInputStr.Substring(0, len)));
                    }
                    chatBaseList.Add(chat);
                    // Skips past the two-character marker so the next search starts after it.
                    newInputStr = newInputStr.Substring(len + 2);
                }
            }
            else if (chat is ChatLinkEquip)
            {
                int len = newInputStr.IndexOf("/w");
                if (len != -1)
                {
                    if (len > 0)
                    {
                        chatBaseList.Add(new ChatDefault(newInputStr.Substring(0, len)));
                    }
                    chatBaseList.Add(chat);
                    newInputStr = newInputStr.Substring(len + 2);
                }
            }
        }
        // Any remaining text is kept unless it is only white space; TrimEnd with null trims white
        // space.
        if (newInputStr.TrimEnd((char[])null) != string.Empty)
        {
            chatBaseList.Add(new ChatDefault(newInputStr));
        }
        return chatBaseList;
    }

    /// <summary>
    /// 把链接装备和VIP都变成文字
    /// </summary>
    public List<AttributedString> GetCityLBChat()
    {
        // Builds a second, text-only rendering at font size 15. Role links become role markup,
        // with a VIP icon tag when Vip is above zero, and emotions and voices become fixed
        // placeholder texts. The cached lists are copied first so that the replacements do not
        // alter them, though each role link in the name still has this record's Vip written onto
        // it.
        List<AttributedString> referenceList = new List<AttributedString>();
        // A new channel label is built instead of reusing the cached one, so resizing its font
        // below does not change what Read shows.
        AttributedString referenceChannelAttr = getChannelContent();
        if (nameBaseList == null)
        {
            nameBaseList = DecodeChatInfo(PlayerName, UInt32.MaxValue);
        }
        List<ChatBase> referenceNameBaseList = new List<ChatBase>();
        referenceNameBaseList.AddRange(nameBaseList);
        if (chatBaseList == null)
        {
            chatBaseList = DecodeChatInfo(Content, UInt32.MaxValue);
        }
        List<ChatBase> referenceChatBaseList = new List<ChatBase>();
        referenceChatBaseList.AddRange(chatBaseList);
        referenceList.Add(referenceChannelAttr);

        for (int i = 0; i < referenceNameBaseList.Count; i++)
        {
            if (referenceNameBaseList[i] is ChatLinkRole)
            {
                ChatLinkRole link = referenceNameBaseList[i] as ChatLinkRole;

                link.Vip = this.Vip;
                if (link.Vip > 0)
                {
                    referenceNameBaseList[i] = new ChatDefault(string.Format("<ICO_3_{0}_36_20/><ROL_{1}>{2}</ROL>",
                        link.Vip, link.RoleId, link.PlayerName));
                }
                else
                {
                    referenceNameBaseList[i] = new ChatDefault(string.Format("<ROL_{0}>{1}</ROL>",
                        link.RoleId, link.PlayerName));
                }
            }
            referenceList.Add(referenceNameBaseList[i].GetAttr());
        }
        for (int i = 0; i < referenceChatBaseList.Count; i++)
        {
            if (referenceChatBaseList[i] is ChatEmotion)
            {
                referenceChatBaseList[i] = new ChatDefault(TextConstant.GetValue(TextConstantName.CHAT_TRANS_EXP));
            }
            else if (referenceChatBaseList[i] is ChatVoice)
            {
                referenceChatBaseList[i] = new ChatDefault(TextConstant.GetValue(TextConstantName.CHAT_TRANS_VOICE));
            }
            else if (referenceChatBaseList[i] is ChatLinkRole)
            {
                ChatLinkRole link = referenceChatBaseList[i] as ChatLinkRole;

                referenceChatBaseList[i] = new ChatDefault(string.Format("<ROL_{0}>{1}</ROL>",
                    link.RoleId, link.PlayerName));
            }
            referenceList.Add(referenceChatBaseList[i].GetAttr());
        }

        //调整一下每行显示的字体
        foreach (AttributedString element in referenceList)
        {
            TextAttribute attr = null;
            int index = 0;
            // GetAttribute returns null past the last run, which ends the loop; every run of every
            // string is set to size 15.
            while ((attr = element.GetAttribute(index++)) != null)
            {
                attr.fontSize = 15;
            }
        }

        return referenceList;
    }

    private uint GetPersonColor()
    {
        uint Color = 0xFF00ffff;
        return Color;
    }

    private uint GetComprehensiveColor()
    {
        uint Color = 0xffffffff;
        return Color;
    }

    /// <summary>
    /// Default color for channels not listed in getChannelContent; it equals the value
    /// GetComprehensiveColor returns.
    /// </summary>
    private uint GetCommonColor()
    {
        uint Color = uint.MaxValue;
        return Color;
    }

    private uint GetTeamColor()
    {
        uint Color = 0x2EFF09FF;
        return Color;
    }

    private uint GetGuildColor()
    {
        uint Color = 0xFFC020FF;
        return Color;
    }

    private uint GetWorldColor()
    {
        uint Color = 0x39FFEFFF;
        return Color;
    }

    private uint GetSystemMannoucement()
    {
        uint Color = 0xE9600BC0;
        return Color;
    }

    /// <summary>
    ///  判断新消息有无变化
    /// </summary>
    public bool IsSame(List<ChatBase> tmpChatList)
    {
        // Compares a newly decoded piece list with this record's content, decoding Content first
        // if needed. The lists match only when they have the same count and each pair is equal by
        // IsEqual, where a null entry matches only null; a null argument or different counts give
        // false.
        if (tmpChatList == null)
        {
            return false;
        }
        if (chatBaseList == null)
        {
            chatBaseList = DecodeChatInfo(Content, UInt32.MaxValue);
        }

        if (tmpChatList.Count == chatBaseList.Count)
        {
            for (int i = 0; i < tmpChatList.Count; ++i)
            {
                if (tmpChatList[i] == null)
                {
                    if (chatBaseList[i] != null)
                    {
                        return false;
                    }
                }
                else if (!tmpChatList[i].IsEqual(chatBaseList[i]))
                {
                    return false;
                }
            }
            return true;

        }
        return false;
    }

}
