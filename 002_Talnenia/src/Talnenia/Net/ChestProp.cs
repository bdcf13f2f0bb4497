/*
 * Reads and writes a chest item's level as an int and its prof value as a byte, in the same order
 * both ways. ItemProp reads this as the body for ptype 4.
 */
using System;

#region ChestProp
namespace Talnenia.Net
{
	[Serializable]
    public class ChestProp : Parserable
    {
        public int level;
        public byte prof;
        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            level = stream.readInt();
            prof = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(level);
            stream.writeByte(prof);
        }

        #endregion
    }//end of ChestProp
}//end of package
#endregion
