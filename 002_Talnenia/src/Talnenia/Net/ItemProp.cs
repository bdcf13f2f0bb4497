/*
 * Parses and writes an item definition in two parts. The first is a fixed header: code, name,
 * flags, description, price, icon, pack count, type bytes and a counted Prop list. The second is a
 * body chosen by ptype: 0 equipment, 1 avatar, 2 rune, 3 misc, 4 chest; any other value has no
 * body. The body objects are created along with the ItemProp, and the selected one is refilled in
 * place on each parse.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
	[Serializable]
    public class ItemProp : Parserable
    {
        public int code;
        public string name;
        public byte sell;
        public byte canUse;
        public string desc;
        public int price;
        public string iconFile;
        public short packNum;
        public byte ptype;
        public byte ctype = 1;
        public byte qLvl = 1;
        public byte propNum;
        public List<Prop> propList = new List<Prop>();
        public EquipProp equipProp = new EquipProp();
        MiscProp miscProp = new MiscProp();
        GemProp gemProp = new GemProp();
        ChestProp chestProp = new ChestProp();
        CurrencyProp currencyProp = new CurrencyProp();
        EffectProp effectProp = new EffectProp();
        BattleProp battleProp = new BattleProp();
        AvatarProp avatarProp = new AvatarProp();
        RuneProp runeProp = new RuneProp();

        /// <summary>
        /// Returns the value of the first Prop whose key matches, converted to float. With no
        /// match, or an empty list, it returns 0, so a stored 0 and a missing key look the same.
        /// </summary>
        public float GetPropValue(byte propKey)
        {
            foreach (Prop value in propList)
            {
                if (value.propKey == propKey)
                    return value.propValue;
            }
            return 0;
        }
        public override void parserBytes(FieldStream stream)
        {
            // Clearing propList first keeps only the current record's props. The body objects are
            // not reset, so fields a branch does not read keep their earlier values.
            propList.Clear();
            code = stream.readInt();
            name = stream.readString();
            sell = stream.readByte();
            canUse = stream.readByte();
            desc = stream.readString();
            price = stream.readInt();
            iconFile = stream.readString();
            packNum = stream.readShort();
            ptype = stream.readByte();
            ctype = stream.readByte();
            qLvl = stream.readByte();
            // propNum is a byte, so 0 to 255 Prop records follow, each read as a key byte and a
            // value int.
            propNum = stream.readByte();
            for (int i = 0; i < propNum; ++i)
            {
                Prop prop = new Prop();
                prop.parserBytes(stream);
                propList.Add(prop);
            }
            // The body is read last, after ptype is known, and consumes the remaining bytes of the
            // record. An unknown ptype consumes nothing more.
            switch (ptype)
            {
                case 0:
                    equipProp.parserBytes(stream);
                    break;
                case 3:
                    miscProp.parserBytes(stream);
                    break;
                case 4:
                    chestProp.parserBytes(stream);
                    break;
                case 1:
                    avatarProp.parserBytes(stream);
                    break;
                case 2:
                    runeProp.parserBytes(stream);
                    break;
                default:
                    break;
            }
        }
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(code);
            stream.writeString(name);
            stream.writeByte(sell);
            stream.writeByte(canUse);
            stream.writeString(desc);
            stream.writeInt(price);
            stream.writeString(iconFile);
            stream.writeShort(packNum);
            stream.writeByte(ptype);
            // ctype is written as a byte here and read as a byte in parserBytes, so the two
            // layouts match.
            stream.writeByte(ctype);
            stream.writeByte(qLvl);
            stream.writeByte(propNum);
            // propNum drives this loop, so propList needs at least propNum entries when writing.
            for (int i = 0; i < propNum; ++i)
            {
                propList[i].toBytes(stream);
            }

            switch (ptype)
            {
                case 0:
                    equipProp.toBytes(stream);
                    break;
                case 3:
                    miscProp.toBytes(stream);
                    break;
                case 4:
                    chestProp.toBytes(stream);
                    break;
                case 1:
                    avatarProp.toBytes(stream);
                    break;
                case 2:
                    runeProp.toBytes(stream);
                    break;
                default:
                    // Writing an unknown ptype logs a warning; the header above has already been
                    // written by then.
                    DEBUG.NETLogWarning("ItemProp Wrong PType!!!");
                    break;
            }
        }
    }
}
