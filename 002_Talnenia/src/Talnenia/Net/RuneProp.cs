/*
 * Reads and writes a rune item's level and combat effect ints and its synthesis count byte in one
 * shared order. ItemProp reads this as the body for ptype 2.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class RuneProp : Parserable
    {
        public int level;
        public int combatEffect;
        public byte synthesisCnt;

        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            level = stream.readInt();
            combatEffect = stream.readInt();
            synthesisCnt = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {

            stream.writeInt(level);
            stream.writeInt(combatEffect);
            stream.writeByte(synthesisCnt);
        }

        #endregion
    }
}
