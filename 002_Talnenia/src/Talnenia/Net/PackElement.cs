/*
 * Reads a pack slot as an index short followed by a GoodProp item, keeping the object that
 * GetItemBaseByType returns. toBytes writes nothing.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class PackElement : Parserable
    {
        public short packIndex;
        public GoodItemBase itemProp;
        public PackElement()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
                packIndex = stream.readShort();
                GoodProp prop = new GoodProp();
                prop.parserBytes(stream);
                itemProp = prop.GetItemBaseByType();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }
}
