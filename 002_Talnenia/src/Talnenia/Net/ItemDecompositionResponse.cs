/*
 * Parses the decomposition result, id 4929, as a single self-reading Message. Null input returns 0
 * and leaves message null, and InventorySystem forwards the reply without prompting it.
 */
using System;

namespace Talnenia.Net
{
    public class ItemDecompositionResponse : Protocol
    {
        public Message message;
        public ItemDecompositionResponse() { }

        public override UInt16 MessageId()
        {
            return 4929;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 00;
            FieldStream fs = new FieldStream(bytes, 0);
            message = new Message();
            this.message.parserBytes(fs);

            return fs.currentPos();
        }
    }
}
