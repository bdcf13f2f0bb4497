/*
 * A request with no fields: toBytes writes nothing and parseBytes reads nothing.
 */
using Talnenia.Net;


public class HonorMilitaryRankRequest : Protocol
{

	public HonorMilitaryRankRequest():base()
	{
	}

	public  override ushort  MessageId()
	{
		return 12802;
	}
	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		
		return __field_stream.toBytes();
	}

	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}
}
