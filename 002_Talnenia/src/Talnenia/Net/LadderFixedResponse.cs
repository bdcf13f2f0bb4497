/*
 * Reply 8567. On success nothing is read. On failure, a Message is parsed from the start of the
 * payload.
 */
namespace Talnenia.Net
{
    public class LadderFixedResponse : Protocol
    {
		public Message message;
		
		public override ushort MessageId ()
        {
            return 8567;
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
			
			// Success is checked before any read, so on success no bytes are consumed and the
			// start position is returned.
			if(!this.Success)
			{
				message = new Message();
				message.parserBytes(stream);
			}
		
			return stream.currentPos();
        }
    }
}
