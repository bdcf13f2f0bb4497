/*
 * Request for one activity's details; its payload is only the activity id, written with writeInt.
 */
namespace Talnenia.Net {
public class OperActivityInfoRequest : Protocol {

    public int actId;

    public OperActivityInfoRequest() {
	}

	public override ushort MessageId() {
		return 13860;
	}

    public override byte[] toBytes()
    {
		FieldStream stream = new FieldStream();
        stream.writeInt(actId);
		return stream.toBytes();
	}
	
	public override int parseBytes(byte[] bytes, int begin) {
		return 0;
	}
}
}
