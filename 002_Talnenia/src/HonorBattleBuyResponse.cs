/*
 * A response whose parseBytes reads a short msgCode and a byte curCount only when Opt() is 0, and
 * otherwise leaves both unchanged.
 */
using Talnenia.Net;


public class HonorBattleBuyResponse : Protocol
{

	public short msgCode;
	public byte curCount;
	public HonorBattleBuyResponse():base()
	{
	}

	public override ushort MessageId()
	{
		return 10007;
	}
	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream __field_stream = new FieldStream(bytes, 0);
		if(this.Opt() == 0){
			this.msgCode = __field_stream.readShort();
			this.curCount = __field_stream.readByte();
		}
		// Returns the stream position after the reads.
		return __field_stream.currentPos();
	}

	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		
		return __field_stream.toBytes();
	}
}
