/*
 * Reads a pack slot as a short index followed by an item record parsed with ItemNetData. itemData
 * is replaced with the object that GetItemBaseByType returns. toBytes writes nothing, so this
 * class is only read.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class PackItem : Parserable
    {
        public short packIndex;
        public ItemBaseNetData itemData = new ItemBaseNetData();

        public PackItem()
        {

        }

        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            packIndex = stream.readShort();
            ItemNetData netData = new ItemNetData();
            netData.parserBytes(stream);
            itemData = netData.GetItemBaseByType();
        }

        public override void toBytes(FieldStream stream)
        {
            
        }
        #endregion
    }
}
