/*
 * Reads a single int into denomination. toBytes writes nothing, so a written CoinProp adds no
 * bytes to the stream.
 */
using System;

#region CoinProp
namespace Talnenia.Net
{
	[Serializable]
    public class CoinProp : Parserable
    {
        public int denomination;

        #region Parserable 成员
        
        public override void parserBytes(FieldStream stream)
        {
            denomination = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
            
        }

        #endregion
    }//end of CoinProp
}//end of package
#endregion
