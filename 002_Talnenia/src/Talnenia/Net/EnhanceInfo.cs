/*
 * Holds enhancement data as a byte count, that many EnhanceProp records and a trailing costMoney
 * int. parserBytes and toBytes use this same layout.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class EnhanceInfo : Parserable
    {
        public byte propCount;
        public List<EnhanceProp> propList = new List<EnhanceProp>();
        public int costMoney;
        #region Parserable 成员

        public override void parserBytes(FieldStream stream)
        {
            // The list is cleared first, so a reused instance holds only the records from the
            // latest parse.
            propList.Clear();
            propCount = stream.readByte();
            for (int i = 0; i < propCount; ++i)
            {
                EnhanceProp ep = new EnhanceProp();
                ep.parserBytes(stream);
                propList.Add(ep);
            }
            costMoney = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(propCount);
            // propCount, not propList.Count, drives the loop, so the list must have at least
            // propCount entries before writing.
            for (int i = 0; i < propCount; ++i)
            {
                propList[i].toBytes(stream);
            }
            stream.writeInt(costMoney);
        }

        #endregion
    }
}
