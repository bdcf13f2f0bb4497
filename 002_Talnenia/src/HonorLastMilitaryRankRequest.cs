/*
 * A request with no fields: toBytes writes nothing and parseBytes reads nothing.
 */
using Talnenia.Net;


// 上赛季军衔等级排行版
public class HonorLastMilitaryRankRequest : Protocol
{

	public HonorLastMilitaryRankRequest():base()
	{
	}

	public  override ushort  MessageId()
	{
		return 12804;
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
