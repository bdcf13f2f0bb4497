/*
 * Reads and writes one rune hole: an index byte and a flag byte, then, when the flag is 1, the
 * rune's type, name, icons, combat effect and a counted Prop list. openLv is not part of this
 * layout; EquipElement fills it separately for locked holes.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class RuneHoleProp : Parserable
    {
        public int openLv;
        public byte holeIndex;
        public byte isNeed;
        public byte runeType;
        public string runeName;
        public string runeIcon;
        public string holeIcon;
        public int runeCombatEffect;
        public byte runePropNum;
        public List<Prop> propList = new List<Prop>(); 
        public RuneHoleProp()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            // Clearing first keeps a reused hole from mixing old and new props, and leaves the
            // list empty when the flag is not 1.
            propList.Clear();
            holeIndex = stream.readByte();
            isNeed = stream.readByte();
            // Any flag other than 1 means an empty hole: the rune fields keep their previous
            // values and nothing more is read.
            if (isNeed == 1)
            {
                runeType = stream.readByte();
                runeName = stream.readString();
                runeIcon = stream.readString();
                holeIcon = stream.readString();
                runeCombatEffect = stream.readInt();
                runePropNum = stream.readByte();
                for (int i = 0; i < runePropNum; ++i)
                {
                    Prop prop = new Prop();
                    prop.parserBytes(stream);
                    propList.Add(prop);
                }
            }
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(holeIndex);
            stream.writeByte(isNeed);
            // runeType is read in parserBytes and written here, so this output matches
            // that reader's layout.
            if (isNeed == 1)
            {
                stream.writeByte(runeType);
                stream.writeString(runeName);
                stream.writeString(runeIcon);
                stream.writeString(holeIcon);
                stream.writeInt(runeCombatEffect);
                stream.writeByte(runePropNum);
                // runePropNum drives the loop, so propList must hold that many entries when
                // writing.
                for (int i = 0; i < runePropNum; ++i)
                {
                    propList[i].toBytes(stream);
                }
            }
        }
    }
}
