/*
 * Holds a material name string and a count int, read in that order and written back in the same
 * order with writeString and writeInt.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class ItemMaterialProp : Parserable
    {
        public string mateName;
        public int mateCount;
        public ItemMaterialProp()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            mateName = stream.readString(mateName);
            mateCount = stream.readInt();
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeString(mateName);
            stream.writeInt(mateCount);
        }
    }
}
