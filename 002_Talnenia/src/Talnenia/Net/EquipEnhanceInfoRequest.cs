/*
 * Builds and reads message 39312: roleType byte, locType byte, then index, whose width depends on
 * locType. toBytes and parseBytes share this layout, so a written request parses back to the same
 * fields.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class EquipEnhanceInfoRequest : Protocol
    {
        public byte roleType;
        public short index;
        public byte locType = 1;
        public EquipEnhanceInfoRequest()
        {
        }
        public override ushort MessageId()
        {
            return 39312;
        }
        public override byte[] toBytes()
        {
            FieldStream fStream = new FieldStream();
            fStream.writeByte(roleType);
            fStream.writeByte(locType);
            // locType 1 sends index as a single byte, so only values 0 to 255 survive; for
            // example, 300 is cast to 44. Any other locType sends the full short.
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
