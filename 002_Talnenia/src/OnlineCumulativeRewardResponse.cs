/*
 * Reads a single message from the reply payload under id 13847.
 */
using Talnenia.Net;

public class OnlineCumulativeRewardResponse : Protocol
{

    public Message messageTip = new Message();
    public OnlineCumulativeRewardResponse()
    {

    }

    public override ushort MessageId()
    {
        return 13847;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream stream = new FieldStream(bytes);
        if (this.Opt() == 0)
        {
            
        }
        else if (this.Opt() == 1)
        {
        }
        // Runs whatever Opt() returns, so the message is parsed for replies with 0, 1 or any other
        // value.
        messageTip.parserBytes(stream);

        return stream.currentPos();

    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();

    }
}
