/*
 * Buy-buff request 8500 whose body is only buffID, written as one int.
 * EndlessDefenceSystem.SendBuyGameBuffRequest fills it in and sends it.
 */
namespace Talnenia.Net
{
	
	
	// 8500,客户端请求购买BUFF
	public class BuyEndlessDefenceBuffRequest : Protocol {
		
		
		// buff的ID
		public int buffID;

        public BuyEndlessDefenceBuffRequest()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8500;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeInt(buffID);
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
            if (bytes == null)
            {
                return 0;
            }
			// Parsing reads no fields.
			FieldStream stream = new FieldStream(bytes, 0);
			return stream.currentPos();
		}
	}
}
