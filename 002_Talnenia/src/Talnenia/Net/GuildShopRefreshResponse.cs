/*
 * Parses the reply to message 10595. The whole body is one Message tip, read whatever the outcome.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildShopRefreshResponse : Protocol
    {
        public GuildShopRefreshResponse()
        {
        }

        public override ushort MessageId()
        {
            return 10595;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes==null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            // A new Message is created on every parse because the messageTip field starts out
            // null, unlike in the other responses here.
            this.messageTip = new Message();
            this.messageTip.parserBytes(stream);

            return stream.currentPos();
        }

        public Message messageTip;
    }
}
