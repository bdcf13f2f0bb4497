/*
 * Reply whose payload is a single message.
 */
namespace Talnenia.Net {
public class ExchangeCDKeyResponse : Protocol {

    public int actId;

    public Message messageTip = new Message();

    public ExchangeCDKeyResponse() {
        
    }

    public override ushort MessageId()
    {
        return 13873;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin) {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream stream = new FieldStream(bytes);
        // Neither Opt() branch reads anything, so the message below is parsed for every reply
        // whatever Opt() returns.
        if (this.Opt() == 0)
        {
        }
        else if (this.Opt() == 1)
        {
        }
        messageTip.parserBytes(stream); 
        return 0;
	}
}
}
