/*
 * Reads and writes a gem item's level and combat effect as ints, followed by a synthesis count
 * byte. Both methods use the same field order.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class GemProp : Parserable
    {
        public int level;
        public int combatEffect;
        public byte SynthesisNum;

        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            level = stream.readInt();
            combatEffect = stream.readInt();
            SynthesisNum = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {

            stream.writeInt(level);
            stream.writeInt(combatEffect);
            stream.writeByte(SynthesisNum);
        }

        #endregion
    }
}
