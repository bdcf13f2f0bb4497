/*
 * Request that lists a pack item for auction, carrying its pack slot, quantity, starting bid,
 * buyout price, duration flag and notice flag under message id 14088. Only serialization is done
 * here; parseBytes reads nothing and returns 0.
 */
using Talnenia.Net;

/**用于玩家拍卖物品
*/
public class AuctionHouseAuctionRequest : Protocol
{
    public int index; //行囊位置
    public int num; //物品数量
    public int offerPrice; //竞拍价,默认0
    public int price; //一口价
    public byte timeFlag; //时间标记.0-6小时 1-12小时 2-24小时
    public byte noticeFlag; //公告标记 0-否； 1-是

    public AuctionHouseAuctionRequest()
        : base()
    {
    }

    public override ushort MessageId()
    {
        return 14088;
    }

    public override byte[] toBytes()
    {
        // Fields are written in declaration order, four ints then two bytes; this order is the
        // message layout, so reordering changes what is sent.
        FieldStream _mstream = new FieldStream();
        _mstream.writeInt(index);
        _mstream.writeInt(num);
        _mstream.writeInt(offerPrice);
        _mstream.writeInt(price);
        _mstream.writeByte(timeFlag);
        _mstream.writeByte(noticeFlag);

        return _mstream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
