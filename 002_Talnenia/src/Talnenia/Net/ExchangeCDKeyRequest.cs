/*
 * Request for redeeming a code; toBytes writes the code field with writeString.
 */
namespace Talnenia.Net {
public class ExchangeCDKeyRequest : Protocol
{
    public int actId;
    public string code = string.Empty;
    
    public ExchangeCDKeyRequest()
    {
    }

    public override ushort MessageId()
    {
		return 13872;
	}

    public override byte[] toBytes()
    {
		FieldStream stream = new FieldStream();

        stream.writeString(code);
		return stream.toBytes();
	}
	
	public override int parseBytes(byte[] bytes, int begin) {
		return 0;
	}
}
}
