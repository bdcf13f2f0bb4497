/*
 * Request message carrying one equipment slot byte. toBytes writes only that byte, and parseBytes
 * reads it back from the start of the array.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
    [Serializable]
    public class EquipPromoteRequest:Protocol
    {
        /// <summary>
        /// 装备在玩家身上的位置
        /// </summary>
        public byte equipmentLoc;

        public EquipPromoteRequest():base()
        {
            
        }

        public override ushort MessageId()
        {
            return 4920;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeByte(equipmentLoc);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            // A null array gives 0 bytes consumed and leaves equipmentLoc unchanged.
            if (bytes == null)
                return 0;
            FieldStream stream = new FieldStream(bytes , 0);
            equipmentLoc = stream.readByte();
            return stream.currentPos();
        }
    }
}
