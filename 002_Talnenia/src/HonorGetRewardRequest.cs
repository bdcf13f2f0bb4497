/*
 * A send-only request that writes needWinNum as a single short; parseBytes reads nothing.
 */
using Talnenia.Net;


public class HonorGetRewardRequest : Protocol
{

	public short needWinNum;
	public HonorGetRewardRequest():base()
	{
	}

	public  override ushort  MessageId()
	{
		return 12808;
	}
	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		__field_stream.writeShort(needWinNum);
		return __field_stream.toBytes();
	}

	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}
}
