/*
 * Reads one attribute as a key byte and a value int. additionalValue and ratio are not read, and
 * toBytes writes nothing.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class Prop : Parserable
    {
        public byte propKey = 1;
        public int propValue;
        public int additionalValue;
        public int ratio;
        public Prop()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            propKey = stream.readByte();
            propValue = stream.readInt();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }
}
