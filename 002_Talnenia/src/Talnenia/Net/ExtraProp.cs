/*
 * Reads and writes one extra attribute as key byte, value int and color type byte, in matching
 * order both ways. propKey is 1 until a parse sets it.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class ExtraProp : Parserable
    {
        public byte propKey = 1;
        public int propValue;
        public byte propColorType;
        public ExtraProp()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            propKey = stream.readByte();
            propValue = stream.readInt();
            propColorType = stream.readByte();
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(propKey);
            stream.writeInt(propValue);
            stream.writeByte(propColorType);
        }
    }
}
