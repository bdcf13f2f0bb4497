/*
 * Request 10584 for the guild shop listing. It sends an empty body, and parseBytes returns 0
 * because nothing is parsed here.
 */
namespace Talnenia.Net
{
    using System;
    

    [Serializable]
    public class GuildShopRequest : Protocol
    {
        public GuildShopRequest()
        {
        }
        public override ushort MessageId()
        {
            return 10584;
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
