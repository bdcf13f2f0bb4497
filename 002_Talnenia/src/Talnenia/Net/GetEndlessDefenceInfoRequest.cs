/*
 * Info request 8496 whose only field is openFunId, written as one int.
 * SendGetEndlessDefenceInfoRequest fills it in and sends it, and parsing reads nothing back.
 */
namespace Talnenia.Net
{
	// 8496,客户端发起GraceG请求
    public class GetEndlessDefenceInfoRequest : Protocol
    {
        public int openFunId;

        public GetEndlessDefenceInfoRequest()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8496;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
            stream.writeInt(openFunId);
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
