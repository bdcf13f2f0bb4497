/*
 * A send-only request that writes menuId as a single int; parseBytes reads nothing.
 */
using Talnenia.Net;


public class HonorMilitaryRequest : Protocol
{

	public int menuId;
	public HonorMilitaryRequest():base()
	{
	}

	public  override ushort  MessageId()
	{
		return 12800;
	}
	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		__field_stream.writeInt(menuId);
		return __field_stream.toBytes();
	}

	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		return 0;
	}
}
