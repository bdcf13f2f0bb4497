/*
 * A send-only request that writes menuId as an int and then battleType as a byte; parseBytes reads
 * nothing.
 */
using Talnenia.Net;


public class HonorBattleBuyRequest : Protocol
{

	public int menuId;
	public byte battleType;
	public HonorBattleBuyRequest():base()
	{
	}

	public  override ushort  MessageId()
	{
		return 10006;
	}
	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		__field_stream.writeInt(menuId);
		__field_stream.writeByte(battleType);
		return __field_stream.toBytes();
	}

	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}
}
