/*
 * Decodes message 4887 as a count byte followed by that many Message records. toBytes returns an
 * empty payload.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class UseItemResponse : Protocol
    {
        public List<Message> message = new List<Message>();
        public UseItemResponse()
        {
        }
        public override ushort MessageId()
        {
            return 4887;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fStream = new FieldStream(bytes, 0);
            // The list is not cleared before this loop, so parsing twice into one object appends
            // the second batch after the first. A count of 0 adds nothing.
            byte size = fStream.readByte();
            for (int i = 0; i < size; ++i)
            {
                Message msg = new Message();
                msg.parserBytes(fStream);
                message.Add(msg);
            }
            return fStream.currentPos();
        }
    }
}
