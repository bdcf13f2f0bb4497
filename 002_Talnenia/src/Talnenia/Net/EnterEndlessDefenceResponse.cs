/*
 * Enter reply 8505. A Message is read only when the base Success flag is not set.
 */
namespace Talnenia.Net
{
	// 8505,服务器返回开始游戏
	public class EnterEndlessDefenceResponse : Protocol {
		public Message message;

		public EnterEndlessDefenceResponse()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8505;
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
            // On success the body is empty and message stays null.
            if (!Success)
            {
                message = new Message();
                message.parserBytes(stream);
            }
			return stream.currentPos();
		}
	}
}
