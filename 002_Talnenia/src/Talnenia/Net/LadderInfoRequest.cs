/*
 * Request 8560. It writes openFunId as an int, then type as a byte, and that order is the whole
 * wire layout.
 */
namespace Talnenia.Net
{
    public class LadderInfoRequest : Protocol
    {
        public int openFunId;
		
		public byte type;

		
		public override ushort MessageId ()
        {
            return 8560;
        }

        public override byte[] toBytes()
        {
			FieldStream stream = new FieldStream();
			
			stream.writeInt(openFunId);
			// Writing these two fields in the other order would shift the byte the receiver reads.
			stream.writeByte(type);	
				
			return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
           return 0;
        }
    }
}
