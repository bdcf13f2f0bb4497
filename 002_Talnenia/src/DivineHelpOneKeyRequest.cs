/*
 * One-key help request with an empty body: toBytes writes no fields and parseBytes returns 0.
 * DivineSystem.RequestOneKeyHelp sends it.
 */
using Talnenia.Net;

public class DivineHelpOneKeyRequest : Protocol
{
    public DivineHelpOneKeyRequest()
    {
    }


    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_HELP_ONE_KEY_REQUEST;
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
