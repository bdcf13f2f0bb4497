/*
 * Serializes a battle item's level and 3D effect name as an int followed by a string. Both methods
 * use the same order, so a written record parses back unchanged.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class BattleProp : Parserable
    {
        public int level;
        public string effect3DName;
        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            level = stream.readInt();
            effect3DName = stream.readString();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(level);
            stream.writeString(effect3DName);
        }

        #endregion
    }
}
