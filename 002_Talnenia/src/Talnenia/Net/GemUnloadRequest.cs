/*
 * Client request to take a gem out of equipment: two bytes, the equipment position then the gem
 * hole. toBytes writes them and parseBytes reads them back in that order.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemUnloadRequest : Protocol
    {
        public byte equipIndex;     //位置
        public byte gemIndex;      //宝石编号

        public GemUnloadRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.CMSG_GEM_UNLOAD_REQUEST;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            stream.writeByte(equipIndex);
            stream.writeByte(gemIndex);

            return stream.toBytes();
        }

        /// <summary>
        /// Null input returns 0 without changing fields.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes);


            equipIndex = stream.readByte();
            gemIndex = stream.readByte();
            return stream.currentPos();
        }
    }
}
