/*
 * Request naming an activity and one of its targets.
 */
namespace Talnenia.Net {
public class OperActivityRewardRequest : Protocol {

    public int actId;

    public byte targetId;
	
    public OperActivityRewardRequest() {
	}

	public override ushort MessageId() {
		return 13862;
	}

    public override byte[] toBytes()
    {
		FieldStream stream = new FieldStream();
        stream.writeInt(actId);
        // targetId is widened to int, so target 7 goes out through writeInt(7) rather than as a
        // single byte.
        stream.writeInt((int)targetId);

		return stream.toBytes();
	}
	
	public override int parseBytes(byte[] bytes, int begin) {
		return 0;
	}
}
}
