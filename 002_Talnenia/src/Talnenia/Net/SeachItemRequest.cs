/*
 * Request protocol whose body is one long, unique, written by toBytes and read back by parseBytes.
 */
using System;
namespace Talnenia.Net
{
    [Serializable]
    public class SeachItemRequest : Protocol
    {
        
        public long unique = 0;
        
        public SeachItemRequest ()
        {
        }
        
        public override ushort MessageId()
        {
            return 8198;
        }
        
        public override byte[] toBytes()
        {
            FieldStream tempStream = new FieldStream();
            tempStream.writeLong(unique);
            
            return tempStream.toBytes();
        }
        
        /// <summary>
        /// Starts reading at offset 0, not begin, and returns the position after the long, or 0 for
        /// null input.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;
            
            FieldStream fStream = new FieldStream(bytes, 0);
            unique = fStream.readLong();
            
            return fStream.currentPos();
        }
    }
}
