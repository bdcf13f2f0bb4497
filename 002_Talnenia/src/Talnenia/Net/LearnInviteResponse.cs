/*
 * Incoming invite 10019. Its Message is parsed only when Success is true, and LearnSystem shows
 * that message in the agree and refuse prompt.
 */
namespace Talnenia.Net
{
    public class LearnInviteResponse : Protocol
    {
		public Message message;
		
		public override ushort MessageId ()
        {
            return 10019;
        }

        public override byte[] toBytes()
        {
		 	FieldStream stream = new FieldStream();
			
			
			return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
			if(bytes == null)
				return 0;
			FieldStream stream = new FieldStream(bytes,0);
			
			// This check is the reverse of the other responses, which read a message only on
			// failure.
			if(this.Success)
			{
				message = new Message();
				message.parserBytes(stream);
			}
				
			return stream.currentPos();
        }
    }
}
