/*
 * Server notice of a divination cooldown. parseBytes reads a one-byte CD type, then a long
 * countdown in seconds, and returns the reader position as the number of bytes consumed, or 0 for
 * a null buffer. toBytes writes no fields.
 */
using Talnenia.Net;

public class DivineCDTimeNotify : Protocol
{
    public byte mCDtype; //CD类型1：免费占卜刷新时间 5：付费占卜刷新时间
    public long mCDTime; //时间倒数 单位秒
    public DivineCDTimeNotify()
    {
    }


    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_CD_NOTIFY;
    }


    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream reader = new FieldStream(bytes);

        mCDtype = reader.readByte();
        mCDTime = reader.readLong();
        return reader.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }

}
