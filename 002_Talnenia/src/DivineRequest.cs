/*
 * Divination request carrying one byte. setDivineType stores the kDivineType value narrowed to a
 * byte, and toBytes writes only that byte, so the byte sent is 0 if setDivineType was never
 * called.
 */
using Talnenia.Net;

/**
 * 占卜请求
 */
public class DivineRequest : Protocol
{
    private byte mDivineType;

    public DivineRequest()
    {
    }

    public void setDivineType(kDivineType divineType)
    {
        mDivineType = (byte)divineType;
    }

    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_REQUEST;
    }


    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        stream.writeByte(mDivineType);
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
