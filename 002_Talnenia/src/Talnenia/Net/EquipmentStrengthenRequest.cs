/*
 * Request message of two bytes in this order: the equipment slot, then strengthenType, which
 * defaults to 0.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
    [Serializable]
    public class EquipmentStrengthenRequest: Protocol
    {
        /// <summary>
        /// 装备的位置
        /// </summary>
        public byte equipmentLoc;
        /// <summary>
        /// 是否使用祝福道具
        /// </summary>
        public byte strengthenType = 0;

        public EquipmentStrengthenRequest()
            : base()
        {
            
        }

        public override ushort MessageId()
        {
            return 4912;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeByte(equipmentLoc);
            stream.writeByte(strengthenType);
            return stream.toBytes();
        }

        /// <summary>
        /// Reads back only the slot byte; strengthenType keeps its current value. A null array
        /// returns 0.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);
            equipmentLoc = stream.readByte();
            return stream.currentPos();
        }
    }
}
