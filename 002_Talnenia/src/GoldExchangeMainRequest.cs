/*
 * Message 4388 with no body: toBytes writes an empty stream, and parseBytes reports zero bytes
 * read.
 */
using Talnenia.Net;

public class GoldExchangeMainRequest : Protocol
{
    public GoldExchangeMainRequest()
    {

    }
    public override ushort MessageId()
    {
        return 4388;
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
