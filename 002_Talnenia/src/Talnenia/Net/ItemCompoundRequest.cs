/*
 * Sends the compound request under message id 4946 as short, byte, short in that order, five bytes
 * in all. parseBytes only checks for null input and reads no fields.
 */
using System;

namespace Talnenia.Net
{
    [System.Serializable]
    public class ItemCompoundRequest : Protocol
    {
        public short mIndex;//要合成物品在背包位置
        public byte selectType;//选择合成主料类型
        public short selectPlace;//选择合成主料在背包位置
        public ItemCompoundRequest() { }

        public override UInt16 MessageId()
        {
            return 4946;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeShort(this.mIndex);
            fs.writeByte(this.selectType);
            fs.writeShort(this.selectPlace);

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }
}
