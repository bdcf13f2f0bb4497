/*
 * Client message that claims one recharge reward: toBytes writes awardId as a single int, and
 * parseBytes reads nothing and reports zero bytes consumed.
 */
using Talnenia.Net;

public class ReceiveRechargeRewardRequest : Protocol
{
    public int awardId;
    public override ushort MessageId()
    {
        return (ushort)MessageID.CS_RECEIVE_RECHARGE_AWARD_REQUEST;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        stream.writeInt(awardId);
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
