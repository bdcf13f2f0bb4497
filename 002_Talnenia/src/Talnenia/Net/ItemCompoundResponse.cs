/*
 * Parses the compound result as a single Message, which reads itself from the stream;
 * InventorySystem shows that message as a prompt and forwards the reply. Null input returns 0 and
 * leaves message null.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// Compound操作结果应答
    /// </summary>
    public class ItemCompoundResponse : Protocol
    {
        public Message message;
        public ItemCompoundResponse() { }

        public override UInt16 MessageId()
        {
            return 4947;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);
            message = new Message();
            this.message.parserBytes(fs);

            return fs.currentPos();
        }
    }
}
