/*
 * Message 39314 carries a roleType byte, a locType byte and an index whose size follows locType.
 * It is read and written symmetrically.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class EquipEnhanceRequest : Protocol
    {
        public byte roleType;
        public short index;
        public byte locType = 1;
        public EquipEnhanceRequest()
        {
        }
        public override ushort MessageId()
        {
            return 39314;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            fStream.writeByte(roleType);
            fStream.writeByte(locType);
            // With locType 1 the index is narrowed to a byte, keeping only its low eight bits; for
            // example, 260 becomes 4. Other locType values write it as a short, which parseBytes
            // reads back using the same test.
            if (locType == 1)
                fStream.writeByte((byte)index);
            else
                fStream.writeShort(index);
            return fStream.toBytes();
        }
        public override int parseBytes(Byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fStream = new FieldStream(bytes, 0);
            roleType = fStream.readByte();
            locType = fStream.readByte();
            if (locType == 1)
                index = fStream.readByte();
            else
                index = fStream.readShort();
            return fStream.currentPos();
        }
    }
}
