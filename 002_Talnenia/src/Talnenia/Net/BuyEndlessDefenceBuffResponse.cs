/*
 * Buy-buff reply 8501. A Message is read first, and buffID follows only when the base Success flag
 * is set.
 */
namespace Talnenia.Net
{
	
	
	// 8501,服务器返回购买BUFF消息
	public class BuyEndlessDefenceBuffResponse : Protocol {
		public Message message;
		
		// buff的ID
		public int buffID;

        public BuyEndlessDefenceBuffResponse()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8501;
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
			message = new Message();
			message.parserBytes(stream);
            // On failure, buffID keeps its default value of 0.
            if (Success)
            {
                buffID = stream.readInt();
            }
			return stream.currentPos();
		}
	}
}
