/*
 * Builds message 4886 as a pack index short followed by an int count. parseBytes reads no fields.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class UseItemRequest : Protocol
    {
        public short mIndex;
        public int num;
        public UseItemRequest()
        {
        }
        public override ushort MessageId()
        {
            return 4886;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            fStream.writeShort(mIndex);
            fStream.writeInt(num);
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            // No field is read, so the returned position is the stream's starting position, and
            // mIndex and num keep their values.
            FieldStream fStream = new FieldStream(bytes, 0);
            return fStream.currentPos();
        }
    }
}
