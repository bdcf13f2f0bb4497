/*
 * Item code and count record: toBytes writes itemCode as an int and then itemNum as a short, and
 * parserBytes reads them back in that same order.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class ItemBaseProp : Parserable
    {
        public int itemCode;
        public short itemNum;

        public ItemBaseProp()
        { }

        #region implemented abstract members of Parserable

        public override void parserBytes(FieldStream stream)
        {
            this.itemCode = stream.readInt();
            this.itemNum = stream.readShort();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(this.itemCode);
            stream.writeShort(this.itemNum);
        }
        #endregion
    }
}
