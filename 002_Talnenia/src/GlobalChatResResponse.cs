/*
 * Receives the response for the SC_NoviceChat message: parseBytes reads a VIP value and, when the
 * operation is SMessage, the Message that follows it. toBytes only logs and returns an empty
 * buffer.
 */
using Talnenia.Net;

public class GlobalChatResResponse : Protocol
{
    public Message message = new Message();
    public int Vip;
    public GlobalChatResResponse()
    {
    }

    public override ushort MessageId()
    {
        return (ushort)MsgID.SC_NoviceChat;
    }

    public override byte[] toBytes()
    {
        Debuger.LogError("to");
        FieldStream buff = new FieldStream();
        return buff.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        // Reads from offset 0 of bytes and returns the position after the last field read.
        FieldStream buff = new FieldStream(bytes, 0);
        this.Vip = buff.readInt();
        if (Opt() == (int)OptType.SMessage)
        {
            message.parserBytes(buff);
        }

        return buff.currentPos();
    }
}
