/*
 * Buff-refresh request 8498 with no fields. SendRefreshBuffListRequest sends it, and parsing reads
 * nothing.
 */
namespace Talnenia.Net
{
	
	
	// 8498,客户端请求刷新BUFF
	public class RefreshEndlessDefenceBuffRequest : Protocol {
		
		public RefreshEndlessDefenceBuffRequest()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8498;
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
