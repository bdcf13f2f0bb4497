/*
 * Buy-flop-times request 12564 with no fields. SendBuyFlopTimesRequest sends it, and parsing reads
 * nothing.
 */
namespace Talnenia.Net
{
	
	
	// 12564,客户端请求购买翻牌次数
	public class BuyFlopTimesRequest : Protocol {
		
		public BuyFlopTimesRequest()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 12564;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
            if (bytes == null)
            {
                return 0;
            }
			FieldStream stream = new FieldStream(bytes, 0);
			return stream.currentPos();
		}
	}
}
