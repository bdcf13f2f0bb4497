/*
 * Message 4390 with no body: toBytes yields an empty stream, and parseBytes reports zero bytes
 * read.
 */
using Talnenia.Net;

public class GoldExchangeRequest : Protocol
{
    public GoldExchangeRequest()
    {

    }
    public override ushort MessageId()
    {
        return 4390;
    }

    public override byte[] toBytes()
    {
        FieldStream output = new FieldStream();
        return output.toBytes();
    }
    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
