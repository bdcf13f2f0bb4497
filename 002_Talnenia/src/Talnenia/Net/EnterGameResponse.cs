/*
 * Reply with message id 0x1017; its body carries a Message only when the reply is not a success,
 * and toBytes writes nothing.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class EnterGameResponse : Protocol
    {
        public Message message;
        public EnterGameResponse()
        {
        }

        override public UInt16 MessageId()
        {
            return 0x1017;
        }

        override public byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            // Parsing starts at offset begin.
            FieldStream fs = new FieldStream(bytes, begin);

            // Success comes from the Protocol base; a failed reply is expected to carry a Message
            // at begin.
            if (!Success)
            {
                message = new Message();
                message.parserBytes(fs);
            }

            return fs.currentPos();
        }
    }
}
