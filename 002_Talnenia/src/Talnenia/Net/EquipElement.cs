/*
 * Parses one worn equipment slot into plain fields and three lists: strength bonuses, opened rune
 * holes, and holes still locked by level. Update later moves locked holes into the opened list
 * once the character level reaches their openLv. Holes are moved, never copied or dropped, so the
 * two hole lists together keep every hole that was parsed. toBytes is empty, so this class is only
 * read.
 */
using System;
using System.Collections.Generic;

#region EquipElement
namespace Talnenia.Net
{
	[Serializable]
    public class EquipElement : Parserable
    {
        public byte equipLoc = 3;
        public byte isNeed;
        public int combatEffect;
        public int strengthLevel;
        public byte strenthPropCnt;
        public byte holeCnt;
        public GoodItemBase itemProp;
        public List<StrengthProp> strengthPropList = new List<StrengthProp>();
        public List<RuneHoleProp> runeHoleList = new List<RuneHoleProp>();
        public List<RuneHoleProp> unopenRuneHoleList = new List<RuneHoleProp>();//未开启的孔
        public EquipElement()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            // Clearing first means a reused element reflects only the latest record.
            strengthPropList.Clear();
            runeHoleList.Clear();
            unopenRuneHoleList.Clear();
            equipLoc = stream.readByte();
            isNeed = stream.readByte();
            // Only a flag of 1 carries a GoodProp body. Otherwise itemProp keeps its old value,
            // which is null on a fresh object.
            if (isNeed == 1)
            {
                GoodProp prop = new GoodProp();
                prop.parserBytes(stream);
                this.itemProp = prop.GetItemBaseByType();

            }
            combatEffect = stream.readInt();
            strengthLevel = stream.readInt();
            strenthPropCnt = stream.readByte();
            for (int i = 0; i < strenthPropCnt; ++i)
            {
                StrengthProp sProp = new StrengthProp();
                sProp.parserBytes(stream);
                strengthPropList.Add(sProp);
            }
            holeCnt = stream.readByte();
            for (int i = 0; i < holeCnt; ++i)
            {
                RuneHoleProp hole = new RuneHoleProp();
                hole.parserBytes(stream);
                runeHoleList.Add(hole);
            }
            // Locked holes are read as just a holeIndex byte and an openLv int, not through
            // RuneHoleProp.parserBytes, so their rune fields stay empty.
            byte unopenRuneHoleCount = stream.readByte();
            for (int i = 0; i < unopenRuneHoleCount; i++)
            {
                RuneHoleProp tempHole = new RuneHoleProp();
                tempHole.holeIndex = stream.readByte();
                tempHole.openLv = stream.readInt();
                unopenRuneHoleList.Add(tempHole);
            }
        }

        public override void toBytes(FieldStream stream)
        {
        }
        /// <summary>
        /// Moves every locked hole whose openLv is at or below currentLV into runeHoleList.
        /// </summary>
        public void Update(int currentLV)
        {
            if(null != unopenRuneHoleList && unopenRuneHoleList.Count > 0)
            {
                int count = unopenRuneHoleList.Count;
                RuneHoleProp tempHole = null;
                // Walking backwards lets RemoveAt(i) drop an entry without shifting the ones still
                // to be visited. Example: locked holes with openLv 10, 20 and 30 and currentLV 20
                // keep 30 locked. The loop appends 20 and then 10 to runeHoleList, the reverse of
                // their locked order.
                for (int i = count - 1; i >= 0; i--)
                {
                    tempHole = unopenRuneHoleList[i];
                    if(tempHole.openLv <= currentLV)
                    {
                        if(null == runeHoleList)
                        {
                            runeHoleList = new List<RuneHoleProp>();
                        }
                        runeHoleList.Add(tempHole);
                        unopenRuneHoleList.RemoveAt(i);
                    }
                }
            }
        }
    }//end of EquipElement
}//end of package
#endregion
