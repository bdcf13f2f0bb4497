/*
 * Reads and writes an effect item as level int, useNum byte and duration int. Both directions use
 * the same order, so a written record parses back unchanged.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class EffectProp : Parserable
    {
        public int level;
        public byte useNum;
        public int duration;

        public override void parserBytes(FieldStream stream)
        {
            level = stream.readInt();
            useNum = stream.readByte();
            duration = stream.readInt();
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(level);
            stream.writeByte(useNum);
            stream.writeInt(duration);
        }
    }
}
