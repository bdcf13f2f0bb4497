/*
 * Builds message 4904, which carries only the pack slot index as a short. parseBytes reads nothing
 * and returns 0, so this class is only sent.
 */
using System;

namespace Talnenia.Net
{
    public class ItemIdentifyRequest : Protocol
    {
        public short packIndex;
        public ItemIdentifyRequest()
        {
        }
        public override ushort MessageId()
        {
            return 4904;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            fStream.writeShort(packIndex);
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
