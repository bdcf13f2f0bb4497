/*
 * Client request for a gem's info by id; the payload is the single int gemId, written and read
 * back in the same layout.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemInfoRequest : Protocol
    {
        public Int32  gemId = 0;  

        public GemInfoRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.CMSG_GEM_INFO_REQUEST;
        }

        public override byte[] toBytes()
        { 
            FieldStream stream = new FieldStream();
            stream.writeInt(gemId);

            return stream.toBytes();
        }


        /// <summary>
        /// Null input returns 0 and leaves gemId unchanged; otherwise the result is the stream
        /// position after the int.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes);

            gemId = stream.readInt();
            return stream.currentPos();
        }
    }
}
