/*
 * Sends the pack index of the item to decompose under message id 4928 as one short; the reply
 * comes back as ItemDecompositionResponse.
 */
using System;

namespace Talnenia.Net
{
    public class ItemDecompositionRequest : Protocol
    {
        public short packIndex;
        public ItemDecompositionRequest() { }

        public override UInt16 MessageId()
        {
            return 4928;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeShort(packIndex);

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
