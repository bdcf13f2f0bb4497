/*
 * Reads one int into useLevel. toBytes writes nothing, so this record is carried only in the read
 * direction.
 */
using System;

#region CellProp
namespace Talnenia.Net
{
	[Serializable]
    public class CellProp : Parserable
    {
        public int useLevel;

        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            useLevel = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
            
        }

        #endregion
    }//end of CellProp
}//end of package
#endregion
