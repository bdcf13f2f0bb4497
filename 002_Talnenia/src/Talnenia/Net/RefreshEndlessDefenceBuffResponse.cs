/*
 * Buff-refresh reply 8499. A Message is read first; only when Success is set do a byte count and
 * that many buff ID ints follow into buffList.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
	
	
	// 8499,服务器返回刷新BUFF消息
	public class RefreshEndlessDefenceBuffResponse : Protocol {
		public Message message;
        public List<int> buffList = new List<int>();

		public RefreshEndlessDefenceBuffResponse()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8499;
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
			// The Message is read on success and failure alike, unlike the info reply, which reads
			// it only on failure.
			message = new Message();
			message.parserBytes(stream);
            if (Success)
            {
                byte buffLen = stream.readByte();
                for (int i = 0; i < buffLen; i++)
                {
                    int buffId = stream.readInt();
                    buffList.Add(buffId);
                }
            }
			return stream.currentPos();
		}
	}
}
