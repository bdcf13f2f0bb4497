/*
 * Request with id 13858 and an empty payload; parseBytes reads nothing.
 */
namespace Talnenia.Net {
public class OperActivityInfoListRequest : Protocol {
	
    public OperActivityInfoListRequest() {
	}

	public override ushort MessageId() {
		return 13858;
	}

    public override byte[] toBytes()
    {
		FieldStream stream = new FieldStream();

		return stream.toBytes();
	}
	
	public override int parseBytes(byte[] bytes, int begin) {
		return 0;
	}
}
}
