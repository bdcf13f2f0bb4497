/*
 * Client request to inlay a backpack gem into an equipment piece. toBytes writes the short
 * packIndex, then the byte equipIndex, and parseBytes reads them back in the same order.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemMosaicRequest : Protocol
    {
        public Int16 packIndex;    //卡片表 Index
        public byte equipIndex;       //要镶嵌的装备

        public GemMosaicRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.CMSG_GEM_MOSAIC_REQUEST;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            stream.writeShort(packIndex);
            stream.writeByte(equipIndex);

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

            packIndex = stream.readShort();
            equipIndex = stream.readByte();

            return stream.currentPos();
        }
    }
}
