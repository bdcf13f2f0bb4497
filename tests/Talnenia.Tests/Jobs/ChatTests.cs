using System.Collections.Generic;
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
            chat.SetPrivateChat(42, "Bo");
            chat.HandleClickSender(new List<ChatBase> { new ChatDefault("hi "), new ChatEmotion("smile") });

            FieldStream sent = mClient.Sent((ushort)MsgID.CS_ChatMsg);
            Assert.Equal(CHANNEL_CHANNEL_ID.CHANNEL_CHANNEL_ID_PRIVATE, sent.readByte());
            Assert.Equal(42, sent.readLong());
            Assert.Equal((byte)chatTextType.isText, sent.readByte());
            Assert.Equal("hi |<q>/smile</q>|", sent.readString());
            Assert.Equal(1, sent.readByte());
            Assert.Equal(0, sent.readByte());
        }
    }
}
