/*
 * Request message written as the slot byte, then the target level int, then the item id int. The
 * write order differs from the field declaration order, so the reader must expect this sequence.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 强化道具
    /// </summary>
    [Serializable]
    public class StrengthenMaterialRequest: Protocol
    {
        /// <summary>
        /// 道具id
        /// </summary>
        public int propID;

        /// <summary>
        /// 装备的位置
        /// </summary>
        public byte equipLoc;

        /// <summary>
        /// 装备要强化到的等级
        /// </summary>
        public int strengthenLev;
        

        public StrengthenMaterialRequest()
            : base()
        {

        }

        public override UInt16 MessageId()
        {
            return 0x1332;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeByte(equipLoc);
            stream.writeInt(strengthenLev);
            stream.writeInt(propID);
            return stream.toBytes();
        }

        /// <summary>
        /// Nothing is read back; it returns the new stream's position, or 0 for a null array.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream_ = new FieldStream(bytes, 0);
            return stream_.currentPos();
        }
    }
}
