/*
 * Parses the reply to a one-key help request. The Opt 0 and Opt 1 branches read nothing, and
 * messageTip is then parsed in every case; DivineSystem prompts it.
 */
using Talnenia.Net;

/// <summary>
/// 占卜一键求助
/// </summary>
public class DivineHelpOneKeyResponse : Protocol
{
    private const int DIVINE_HELP_ONE_KEY_RESPONSE = 0; //一键求助返回
    private const int ERROR_RESPONSE = 1; //错误码返回
    public Message messageTip = new Message(); //错误码

    public DivineHelpOneKeyResponse()
    {
    }


    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_HELP_ONE_KEY_RESPONSE;
    }


    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream reader = new FieldStream(bytes);

        if (Opt() == DIVINE_HELP_ONE_KEY_RESPONSE)
        {
        }
        else if (Opt() == ERROR_RESPONSE)
        {
        }

        // Runs after the Opt checks whatever their result, so every reply, success included, must
        // carry a message record.
        messageTip.parserBytes(reader);
        return reader.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }

}
