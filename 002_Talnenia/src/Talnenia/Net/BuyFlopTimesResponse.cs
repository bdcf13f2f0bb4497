/*
 * Buy-flop-times reply 12565 whose layout depends on Opt(). Value 1 carries only a short code,
 * which ComCode turns into msg. Value 0 carries price, then one GoodProp record, then buyAllPrice.
 * Any other value is logged, and no field is read.
 */
namespace Talnenia.Net
{
    // 12565,服务器发送购买翻牌次数
    public class BuyFlopTimesResponse : Protocol
    {
        public short messageCode;
        public string msg;

        public int price;
        public GoodItemBase itemBase;
        public int buyAllPrice;

        public BuyFlopTimesResponse()
            : base()
        {
        }

        public override ushort MessageId()
        {
            return 12565;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case 1:
                    messageCode = stream.readShort();
                    msg = HerosComAny.ComCode(messageCode);
                    break;

                case 0:
                    price = stream.readInt();
                    itemBase = new GoodItemBase();
                    GoodProp PropData = new GoodProp();
                    PropData.parserBytes(stream);
                    // itemBase ends up as whatever GetItemBaseByType returns for the parsed
                    // record.
                    itemBase = PropData.GetItemBaseByType();
                    buyAllPrice = stream.readInt();
                    break;

                // Unlike the reward and settle replies, an unknown Opt() here is only logged and
                // does not throw.
                default:
                    Debuger.Log("BuyFlopTimesResponse parser error::Unkonw Type");
                    break;
            }
            return stream.currentPos();
        }
    }
}
