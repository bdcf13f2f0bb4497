/*
 * Request 8562. Its whole payload is one byte, exit. It never parses incoming bytes, and
 * parseBytes reports zero consumed.
 */
namespace Talnenia.Net
{
    public class LadderEnterRequest : Protocol
    {
        public byte exit;
		
		public override ushort MessageId ()
        {
            return 8562;
        }

        public override byte[] toBytes()
        {
			FieldStream stream = new FieldStream();
			
			stream.writeByte(exit);
				
			return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
           return 0;
        }
    }
}
