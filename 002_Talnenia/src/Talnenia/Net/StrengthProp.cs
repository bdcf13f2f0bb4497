/*
 * Reads and writes one strengthening bonus as key byte, ratio int and additional value int. Both
 * methods use that order, so the record parses back unchanged.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class StrengthProp : Parserable
    {
        public byte propKey;
        public int ratio;
        public int additionalValue;
        public StrengthProp()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            propKey = stream.readByte();
            ratio = stream.readInt();
            additionalValue = stream.readInt();
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(propKey);
            stream.writeInt(ratio);
            stream.writeInt(additionalValue);
        }
    }
}
