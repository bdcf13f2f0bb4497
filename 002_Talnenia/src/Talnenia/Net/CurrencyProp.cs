/*
 * Both parserBytes and toBytes are empty, so this record reads and writes zero bytes.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
    public class CurrencyProp : Parserable
    {
        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {

        }

        public override void toBytes(FieldStream stream)
        {

        } 
        #endregion
    }
}
