/*
 * Request 10592 to buy from the guild shop. toBytes writes productId as an int, then count as a
 * short, so set both before sending.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildShopBuyRequest : Protocol
    {
        public GuildShopBuyRequest()
        {
        }

        public override ushort MessageId()
        {
            return 10592;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            stream.writeInt(productId);
            stream.writeShort(count);

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }

        public int  productId;

        public short count;
    }
}
