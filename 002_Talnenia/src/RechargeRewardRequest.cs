/*
 * Client message asking for the recharge reward list of one type; toBytes writes the type as one
 * byte and parseBytes consumes nothing.
 */
using Talnenia.Net;

public class RechargeRewardRequest : Protocol
{
     public byte type;
    public override ushort MessageId()
    {
        return (ushort)MessageID.CS_RECHARGE_AWARD_REQUEST;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        stream.writeByte(type);
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
