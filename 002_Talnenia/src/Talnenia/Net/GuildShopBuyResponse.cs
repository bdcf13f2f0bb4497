/*
 * Parses the reply to message 10593. A Message tip always comes first. On Success, the product id
 * and limit type follow, plus the remaining limit only when limitType is above 0.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildShopBuyResponse : Protocol
    {
        public GuildShopBuyResponse()
        {
        }

        public override ushort MessageId()
        {
            return 10593;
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


            this.messageTip.parserBytes(stream);

            if (this.Success)
            {
                this.productId      = stream.readInt();
                this.limitType      = stream.readByte();

                // When limitType is 0, limitRemainNum is not on the wire and keeps its earlier
                // value. GuildItemData follows the same rule.
                if (limitType > 0)
                {
                    this.limitRemainNum = stream.readInt();
                }
                
            }

            return stream.currentPos();
        }

        public Message messageTip = new Message();

        public int  productId;

        public byte limitType;

        public int  limitRemainNum;
    }
}
