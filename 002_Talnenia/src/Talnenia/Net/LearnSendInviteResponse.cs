namespace Talnenia.Net
{
    /// <summary>
    /// Reply to an invitation sent. It carries a Message only on failure, which is then prompted.
    /// </summary>
    public class LearnSendInviteResponse : Protocol
    {
		public Message message;
		
		public override ushort MessageId ()
        {
            return 10017;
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
