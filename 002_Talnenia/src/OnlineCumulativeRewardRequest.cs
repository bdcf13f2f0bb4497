/*
 * Request with id 13846 and an empty payload; parseBytes reads nothing and returns 0.
 */
using Talnenia.Net;

public class OnlineCumulativeRewardRequest : Protocol
{
    public OnlineCumulativeRewardRequest()
    {

    }

    public override ushort MessageId()
    {
        return 13846;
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
