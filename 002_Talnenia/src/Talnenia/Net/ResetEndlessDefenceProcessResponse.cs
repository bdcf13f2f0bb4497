/*
 * Reset reply 8503 whose body is only a Message, read whatever the outcome. EndlessDefenceSystem
 * forwards it unchanged to its listener.
 */
namespace Talnenia.Net
{
	
	
	// 8503,服务器返回开始游戏
	public class ResetEndlessDefenceProcessResponse : Protocol {
		public Message message;

		public ResetEndlessDefenceProcessResponse()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8503;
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
			return stream.currentPos();
		}
	}
}
