/*
 * Request 10020, which answers an invite. It always writes result, and writes state as a second
 * byte only when result is 2.
 */
namespace Talnenia.Net
{
    public class LearnSubmitInviteRequest : Protocol
    {
		public byte result;
		
		public byte state;
		
		public override ushort MessageId ()
        {
            return 10020;
        }

        public override byte[] toBytes()
        {
		 	FieldStream stream = new FieldStream();
			
			stream.writeByte(this.result);
			// LearnSystem sends (1, 1) for agree, which is one byte on the wire, and (2, 1) or (2,
			// 2) otherwise, which is two bytes.
			if(this.result == 2)
			{
				stream.writeByte(this.state);
			}
			
			return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
