/*
 * Drives the shared ChatSystem from both ends. Sending builds a chat packet whose fields are read
 * back in order, while server lines come in through Push and reach the tests through
 * ReceiveChatMsgCallback. Link taps, item searches and voice sends are checked by the request they
 * produce and the state they leave on the system. The selected channel and the callbacks live on
 * that one shared system, so each test sets what it relies on first.
 */
using System.Collections.Generic;
using System.Linq;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class ChatTests
    {
        private readonly JobClient mClient;

        public ChatTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void APrivateLineWithAnEmotionNamesTheReceiverAndFlagsTheFace()
        {
            ChatSystem chat = JobClient.Sys<ChatSystem>();
            chat.CurrentSelectChannel = CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE;
            // The private target's id, 42, is what goes out after the channel byte.
            chat.SetPrivateChat(42, "Bo");
            chat.HandleClickSender(new List<ChatBase> { new ChatDefault("hi "), new ChatEmotion("smile") });

            FieldStream sent = mClient.Sent((ushort)MsgID.CS_ChatMsg);
            Assert.Equal(CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE, sent.readByte());
            Assert.Equal(42, sent.readLong());
            Assert.Equal((byte)chatTextType.isText, sent.readByte());
            // Plain text is sent as is, and the emotion is wrapped as |<q>/smile</q>| after it,
            // giving one content string.
            Assert.Equal("hi |<q>/smile</q>|", sent.readString());
            // The byte after the content is 1 for this line with an emotion; the byte after that
            // is 0.
            Assert.Equal(1, sent.readByte());
            Assert.Equal(0, sent.readByte());
        }

        /// <summary>A text line of role 42 ("Bo") from the server on a channel.</summary>
        private void PushLine(string content, byte channel)
        {
            mClient.Push((ushort)MsgID.SC_ChatMsg, 0, s =>
            {
                s.writeLong(42);
                s.writeString("Bo");
                s.writeInt(0);
                s.writeByte((byte)chatTextType.isText);
                s.writeString(content);
                s.writeByte(channel);
            });
        }

        [Fact]
        public void APrivateLineFromTheServerShowsInEveryChannelAndMarksTheCity()
        {
            ChatSystem chat = JobClient.Sys<ChatSystem>();
            List<byte> shownIn = new List<byte>();
            chat.ReceiveChatMsgCallback = (record, channel) => shownIn.Add(channel);
            // Cleared first, so the assertion shows that the private line is what sets it.
            chat.CurrentPrivateMainCity = false;

            PushLine("psst", CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE);

            // One private line reaches the callback five times, once for each channel it is shown
            // in.
            Assert.Equal(5, shownIn.Count);
            Assert.True(chat.CurrentPrivateMainCity);
        }

        [Fact]
        public void AnItemLinkInAnAllLineAsksForItsItemWhenTapped()
        {
            ChatSystem chat = JobClient.Sys<ChatSystem>();
            ChatRecord line = null;
            chat.ReceiveChatMsgCallback = (record, channel) => line = record;

            PushLine("|<a>1,42,7,Iron Ore,1</a>|", CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_COMPREHENSIVE);
            // Decoding the received content back into parts must yield exactly one equipment link;
            // Single fails otherwise.
            ChatLinkEquip link = ChatRecord.DecodeChatInfo(line.Content).OfType<ChatLinkEquip>().Single();
            chat.RichTextOnLinkClick(link.GetAttr().GetAttribute(0).link, null);

            // Of the link's numbers, 7 ends up as the unique of the search request.
            Assert.Equal(7, mClient.Sent<SeachItemRequest>().unique);
            mClient.Push((ushort)MsgID.SC_SearchItem, 0, s =>
            {
                s.writeInt(20400001);
                s.writeByte(0);
                s.writeInt(20);
                s.writeByte(0);
                s.writeByte(0);
                s.writeInt(0);
                s.writeInt(0);
            });
            Assert.Equal(20400001, chat.m_SeachItemResponse.item.itemId);
        }

        [Fact]
        public void AVoiceClipGoesOutAsAVoiceLineWithoutItsSamples()
        {
            ChatSystem chat = JobClient.Sys<ChatSystem>();
            chat.CurrentSelectChannel = CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD;
            chat.HandleClickSender(new List<ChatBase> { new ChatVoice(0, new byte[12000], CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD, 1.5f) });

            FieldStream sent = mClient.Sent((ushort)MsgID.CS_ChatMsg);
            Assert.Equal(CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD, sent.readByte());
            Assert.Equal((byte)chatTextType.isVoice, sent.readByte());
            // The content is the word Voice, not the 12000 sample bytes.
            Assert.Equal("Voice", sent.readString());
            // voiceData is cleared on the shared system so later tests do not start with it set.
            chat.voiceData = null;
        }

        [Fact]
        public void AFailedVoiceSendLeavesNoVoiceLineForTheNextTextSent()
        {
            ChatSystem chat = JobClient.Sys<ChatSystem>();
            List<ChatRecord> shown = new List<ChatRecord>();
            chat.ReceiveChatMsgCallback = (record, channel) => shown.Add(record);
            chat.CurrentSelectChannel = CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD;
            chat.HandleClickSender(new List<ChatBase> { new ChatVoice(0, new byte[12000], CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_WORLD, 1.5f) });
            mClient.Sent((ushort)MsgID.CS_ChatMsg);
            // Option 1 marks the voice send as refused; the body carries a zero and a server
            // message.
            mClient.Push((ushort)MsgID.SC_NoviceChat, 1, s => { s.writeInt(0); MailTests.WriteMessage(s); });

            chat.HandleClickSender(new List<ChatBase> { new ChatDefault("hi") });
            mClient.Sent((ushort)MsgID.CS_ChatMsg);
            mClient.Push((ushort)MsgID.SC_NoviceChat, 0, s => s.writeInt(0));

            // Neither the refused voice nor the accepted text reaches the callback, so no voice
            // line is shown.
            Assert.Empty(shown);
        }
    }
}
