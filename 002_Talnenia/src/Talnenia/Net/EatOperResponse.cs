/*
 * Reply read by MFUIEatOper.HandlerEatOper. A message comes first, then on Opt() 0 the activity id
 * and the xiaohongdian byte that decides whether the button stays active.
 */
namespace Talnenia.Net {
public class EatOperResponse : Protocol {

    public int actId;
    public byte xiaohongdian;

    public Message messageTip = new Message();

    public EatOperResponse() {
        
    }

    public override ushort MessageId()
    {
        return 13865;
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
        // The message is read before the Opt() check, so every reply carries it.
        messageTip.parserBytes(stream); 
        if (this.Opt() == 0)
        {
            actId = stream.readInt();
            xiaohongdian = stream.readByte();
        }
        else if (this.Opt() == 1)
        {
        }
        return 0;
	}
}
}
