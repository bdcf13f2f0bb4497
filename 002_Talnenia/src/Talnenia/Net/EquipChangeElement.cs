/*
 * Parses one changed equipment slot in this order: location byte, combat effect int, a flag byte
 * saying whether an item body follows, strength level int, and a counted list of StrengthProp
 * entries. toBytes is empty, so this class is only read from the wire.
 */
using System;
using System.Collections.Generic;

#region EquipChangeElement
namespace Talnenia.Net
{
    [Serializable]
    public class EquipChangeElement : Parserable
    {
        public byte equipLoc = 3;
        public int combatEffect;
        public byte isNeed;
        public int strengthLvl;
        public byte strenthPropCnt;
        public GoodItemBase itemProp = new GoodItemBase();
        public List<StrengthProp> strengthPropList = new List<StrengthProp>();
        public EquipChangeElement()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
                equipLoc = stream.readByte();
                combatEffect = stream.readInt();
                isNeed = stream.readByte();
                // Only a flag of exactly 1 reads a GoodProp. Any other value leaves itemProp as it
                // was, which is a new GoodItemBase on a fresh object.
                if (isNeed == 1)
                {
                    GoodProp prop = new GoodProp();
                    prop.parserBytes(stream);
                    itemProp = prop.GetItemBaseByType();
                }
                strengthLvl = stream.readInt();
                strenthPropCnt = stream.readByte();
                // Entries are appended to whatever strengthPropList already holds, because the
                // list is not cleared before this loop.
                for (int i = 0; i < strenthPropCnt; ++i)
                {
                    StrengthProp sProp = new StrengthProp();
                    sProp.parserBytes(stream);
                    strengthPropList.Add(sProp);
                }
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }//end of EquipChangeElement
}//end of package
#endregion
