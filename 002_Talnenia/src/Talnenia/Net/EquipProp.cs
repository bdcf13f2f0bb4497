/*
 * Parses an equipment item's body in this order: level, prof, combat effect, two strings, bind and
 * identify bytes, a branch chosen by the identify byte, and finally suitId. toBytes is empty, so
 * this class is only read. ItemProp calls it for ptype 0.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class EquipProp : Parserable
    {
        public int level;
        public byte prof;
        public int combatEffect;
        public string effect3DName;
        public string chartlet;
        public byte bindStatus;
        public byte isIdentify;
        public byte identifyCostType;
        public int identifyPrice;
        public int suitId = 0;
        public List<ExtraProp> extraPropList = new List<ExtraProp>();//存储扩展属性
        public List<string> propList = new List<string>();//存储字符串类型的属性
        public EquipProp()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            level = stream.readInt();
            prof = stream.readByte();
            combatEffect = stream.readInt();
            effect3DName = stream.readString();
            chartlet = stream.readString();
            bindStatus = stream.readByte();
            isIdentify = stream.readByte();
            // A value of 0 means an identify cost type byte and a price int follow. A value of 1
            // means extra props and text props follow. Any other value reads neither branch and
            // goes straight to suitId.
            if (isIdentify == 0)
            {
                identifyCostType = stream.readByte();
                identifyPrice = stream.readInt();
            }
            else
                if (isIdentify == 1)
                {
                    // extraPropList is appended to without clearing, while propList below is
                    // cleared first. On a reused object, only the text props reflect just this
                    // parse.
                    byte extraPropCnt = stream.readByte();
                    for (int i = 0; i < extraPropCnt; ++i)
                    {
                        ExtraProp eProp = new ExtraProp();
                        eProp.parserBytes(stream);
                        extraPropList.Add(eProp);
                    }

                    propList.Clear();
                    byte propNum = stream.readByte();
                    string tempString = null;
                    for (int i = 0; i < propNum; i++)
                    {
                        tempString = stream.readString();
                        propList.Add(tempString);
                    }
                }
            suitId = stream.readInt();
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }
}
