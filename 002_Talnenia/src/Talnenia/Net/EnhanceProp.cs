/*
 * Reads and writes one enhancement entry as a key byte and two ints, curValue then nextValue. key
 * starts at 1 until a parse overwrites it.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class EnhanceProp : Parserable
    {
        public byte key = 1;
        public int curValue;
        public int nextValue;
        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            key = stream.readByte();
            curValue = stream.readInt();
            nextValue = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(key);
            stream.writeInt(curValue);
            stream.writeInt(nextValue);
        }

        #endregion
    }
}
