/*
 * Request whose payload holds only the activity id, written with writeInt.
 */
namespace Talnenia.Net {
public class EatOperRequest : Protocol {

    public int actId;

    public EatOperRequest() {
	}

	public override ushort MessageId() {
		return 13864;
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
