/*
 * A send-only request that writes menuId as an int and then menuType as a byte; parseBytes reads
 * nothing.
 */
using Talnenia.Net;


public class HonorBattleRequest : Protocol
{

	public int menuId;
	public byte menuType;
	public HonorBattleRequest():base()
	{
	}

	public  override ushort  MessageId()
	{
		return 10002;
	}
	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		__field_stream.writeInt(menuId);
		__field_stream.writeByte(menuType);
		return __field_stream.toBytes();
	}

	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}
}
