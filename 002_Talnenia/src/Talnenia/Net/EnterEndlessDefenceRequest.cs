/*
 * Enter request 8504 whose body is only the exit byte, set by SendEnterEndlessDefenceRequest.
 */
namespace Talnenia.Net
{
    [System.Serializable]
	// 8504,客户端请求开始graceG游戏
	public class EnterEndlessDefenceRequest : Protocol {
        public byte exit;

        public EnterEndlessDefenceRequest()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8504;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
            // exit is written as given; any byte value goes out unchanged.
            stream.writeByte(exit);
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
