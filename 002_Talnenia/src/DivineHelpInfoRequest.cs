/*
 * Divination help-info request with an empty body: toBytes writes no fields, and parseBytes reads
 * nothing and returns 0. DivineSystem.RequestHelpInfo sends it.
 */
using Talnenia.Net;

public class DivineHelpInfoRequest : Protocol
{
    public DivineHelpInfoRequest()
    {

    }


    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_HELP_INFO_REQUEST;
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
