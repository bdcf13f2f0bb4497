/*
 * Server reply to a reward claim: parseBytes reads one Message from the buffer's start and returns
 * the stream position, or 0 for a null buffer; toBytes writes nothing.
 */
using Talnenia.Net;
    
public class ReceiveRechargeRewardResponse:Protocol
{
    public Message message;
    public override ushort MessageId()
    {
        return (ushort)MessageID.SC_RECEIVE_RECHARGE_AWARD_RESPONSE;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if(bytes==null)
        {
            return 0;
        }
        FieldStream stream=new FieldStream(bytes,0);
        message=new Message();
        message.parserBytes(stream);
        return stream.currentPos();  
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
