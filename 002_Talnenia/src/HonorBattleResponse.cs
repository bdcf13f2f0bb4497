/*
 * A response whose parseBytes reads curCount, maxCount and menuStatus, one byte each in that
 * order.
 */
using Talnenia.Net;


public class HonorBattleResponse : Protocol
{

	public byte curCount;
	public byte maxCount;
	public byte menuStatus = 0;
	public HonorBattleResponse():base()
	{
	}

	public override ushort MessageId()
	{
		return 10003;
	}
	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream __field_stream = new FieldStream(bytes, 0);
		// Unlike the other responses, these reads do not depend on Opt(); null bytes return 0 and
		// leave the fields unchanged.
		this.curCount = __field_stream.readByte();
		this.maxCount = __field_stream.readByte();
        this.menuStatus = __field_stream.readByte();
		return __field_stream.currentPos();
	}

	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		
		return __field_stream.toBytes();
	}
}
