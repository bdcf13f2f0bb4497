/*
 * Decodes message 4905 into a single Message record. A new Message is created on each parse, so
 * earlier results are replaced. toBytes returns an empty payload.
 */
using System;

namespace Talnenia.Net
{
    public class ItemIdentifyResponse : Protocol
    {
        public Message message;
        public ItemIdentifyResponse()
        {
        }
        public override ushort MessageId()
        {
            return 4905;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            // Null input returns 0 and leaves message unchanged.
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fStream = new FieldStream(bytes, 0);
            message = new Message();
            message.parserBytes(fStream);
            return fStream.currentPos();
        }
    }
}
