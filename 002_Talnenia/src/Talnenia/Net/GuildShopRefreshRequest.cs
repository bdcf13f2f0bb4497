/*
 * Request 10594 to refresh the guild shop. The body is empty, and parseBytes returns 0 because
 * this message is only sent.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildShopRefreshRequest : Protocol
    {
        public GuildShopRefreshRequest()
        {
        }
        public override ushort MessageId()
        {
            return 10594;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
