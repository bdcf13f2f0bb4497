/*
 * Reply that always starts with a message. On Opt() 0 it then carries the updated counts and
 * button state for one target of an activity.
 */
namespace Talnenia.Net {
public class OperActivityRewardResponse : Protocol {

    public int actId;
    public byte xiaohongdian;
    public byte nodeId;
    public int curJoinNum;
    public byte btnState;
    public int skipTarget;

    public Message messageTip = new Message();

    public OperActivityRewardResponse() {
        
    }

    public override ushort MessageId()
    {
        return 13863;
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
        messageTip.parserBytes(stream); 
        if (this.Opt() == 0)
        {
            actId = stream.readInt();
            xiaohongdian = stream.readByte();
            nodeId = stream.readByte();
            curJoinNum = stream.readInt();
            btnState = stream.readByte();
            // As in NormalOperInfo, skipTarget is in the stream only when btnState is 0, so a
            // state of 1 ends the read after btnState.
            if (btnState == 0)
            {
                skipTarget = stream.readInt();
            }
        }
        else if (this.Opt() == 1)
        {
        }
        return 0;
	}
}
}
