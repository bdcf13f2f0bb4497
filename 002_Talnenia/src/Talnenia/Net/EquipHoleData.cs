/*
 * Reads and writes a gem socketed in an equipment hole in this order: name string, type byte,
 * quality byte, icon string, level and combat effect ints, then a counted list of Prop entries.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class EquipHoleData : Parserable
    {
        public string gemName;
        public byte gemCtype;
        public byte qualityLvl;
        public string gemIcon;
        public int	level;
        public int combatEffect;
        public byte gemPropNum;
        public List<Prop> gemPropList = new List<Prop>();
        public EquipHoleData()
        {
        }
        public override void parserBytes(FieldStream stream)
        {
            gemName = stream.readString();
            gemCtype = stream.readByte();
            qualityLvl = stream.readByte();
            gemIcon = stream.readString();
            level = stream.readInt();
            combatEffect = stream.readInt();
            // gemPropNum is a byte, so it says how many Prop records follow, from 0 to 255.
            gemPropNum = stream.readByte();

            // gemPropList is not cleared here, so parsing into a reused object appends to the
            // earlier entries.
            for (int i = 0; i < gemPropNum; i++)
            {
                Prop itemprop = new Prop();
                itemprop.parserBytes(stream);
                gemPropList.Add(itemprop);
            }
        }
        /// <summary>
        /// The prop count comes from gemPropList.Count rather than gemPropNum.
        /// </summary>
        public override void toBytes(FieldStream stream)
        {
            stream.writeString(gemName);
            stream.writeByte(gemCtype);
            stream.writeByte(qualityLvl);
            stream.writeString(gemIcon);
            stream.writeInt(level);
            stream.writeInt(combatEffect);
            // The count byte is taken from the list at write time, so edits to gemPropList after
            // parsing are reflected without updating gemPropNum.
            stream.writeByte((byte)gemPropList.Count);
            for (int i = 0; i < gemPropList.Count; i++)
            {
                gemPropList[i].toBytes(stream);
            }
        }
    }
}
