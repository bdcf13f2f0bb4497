/*
 * Incoming message 4373 carrying one Message, which OptionsSystem prompts when the update fails.
 */
namespace Talnenia.Net
{
    [System.Serializable]
    public class OptionsUpdateResponse : Protocol
    {
        public Message msgData = new Message();
		
		public override ushort MessageId()
        {
			return 4373;
		}
		public override byte[] toBytes()
        {
			return null;
		}

		/// <summary>
		/// Returns the stream position after reading, or 0 for null bytes.
		/// </summary>
		public override int parseBytes (byte[] bytes, int begin)
        {
			if( bytes == null ) return 0 ;
			
			FieldStream stream = new FieldStream(bytes);
            msgData.parserBytes(stream);
			return stream.currentPos () ;
		}
	}
}
