/*
 * Client request to inspect the gem in one hole of one equipment piece: two bytes, equipment index
 * then gem index, in the same order for writing and reading.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GemViewRequest : Protocol
    {
        public byte equipIndex;       //要镶嵌的装备
        public byte gemIndex;    //宝石表 Index

        public GemViewRequest()
        {
        }

        public override UInt16 MessageId()
        {
            return (UInt16)Talnenia.Net.MessageID.CMSG_GEM_VIEW_REQUEST;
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
