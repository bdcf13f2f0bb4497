/*
 * Reply 10021. On failure, a Message is parsed for LearnSystem to prompt. On success nothing is
 * read, and LearnSystem opens a UI panel.
 */
namespace Talnenia.Net
{
    public class LearnSubmitInviteResponse : Protocol
    {
		public Message message;
		
		public override ushort MessageId ()
        {
            return 10021;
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
			
			if(!this.Success)
			{
				message = new Message();
				message.parserBytes(stream);
			}
				
			return stream.currentPos();
        }
    }
}
