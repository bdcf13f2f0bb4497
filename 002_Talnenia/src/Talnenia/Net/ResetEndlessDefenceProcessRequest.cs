/*
 * Reset request 8502 whose only field is openFunId, written as one int and sent by
 * SendResetProcessRequest.
 */
namespace Talnenia.Net
{
	
	
	// 8502,客户端请求重置游戏
	public class ResetEndlessDefenceProcessRequest : Protocol {
		public int openFunId;
		
		public ResetEndlessDefenceProcessRequest()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8502;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
            stream.writeInt(openFunId);
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			// This message is only sent, so parsing throws.
			throw new System.NotSupportedException();
		}
	}
}
