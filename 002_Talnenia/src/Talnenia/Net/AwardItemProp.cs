/*
 * Reads and writes reward entries and economy entries in a field stream; in each class, the write
 * order in toBytes matches the read order in parserBytes.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class AwardItemProp : Parserable
    {
        public byte awardType;
        public string awardItemName = string.Empty;
        public string awardItemFile = string.Empty;
        public byte ctype;
        public int awardNumber;

        public AwardItemProp()
        { }

        #region implemented abstract members of Parserable

        public override void toBytes(FieldStream stream)
        {
            stream.writeByte(this.awardType);
            // The type byte decides the payload: 7 adds one ctype byte, 0 adds the name and file
            // strings, and any other type logs an error and writes no payload. The award number
            // follows in every case. Example: type 7, ctype 3 and number 10 write byte 7, byte 3,
            // then int 10.
            switch (this.awardType)
            {
                case 7:
                    stream.writeByte(this.ctype);
                    break;
                case 0:
                    stream.writeString(this.awardItemName);
                    stream.writeString(this.awardItemFile);
                    break;
                default:
                    DEBUG.LogError("[FBAwardListResponse][AwardItem] error!!!");
                    break;
            }
            stream.writeInt(this.awardNumber);
        }

        public override void parserBytes(FieldStream stream)
        {
            this.awardType = stream.readByte();
            // Reading mirrors toBytes, so an unknown type reads no payload and takes the next int
            // as the award number.
            switch (this.awardType)
            {
                case 7:
                    this.ctype = stream.readByte();
                    break;
                case 0:
                    this.awardItemName = stream.readString();
                    this.awardItemFile = stream.readString();
                    break;
                default:
                    DEBUG.LogError("[FBAwardListResponse][AwardItem] error!!!");
                    break;
            }
            this.awardNumber = stream.readInt();
        }
        #endregion
    }

    /// <summary>
    /// 经济道具
    /// </summary>
    [Serializable]
    public class EconomyItemProp : Parserable
    {
        //经济类型
        public byte economyType;
        //奖励数量
        public int economyNum;

        public EconomyItemProp()
        { }

        #region implemented abstract members of Parserable

        public override void toBytes(FieldStream stream)
        {
            // One type byte followed by an int amount.
            stream.writeByte(this.economyType);
            stream.writeInt(this.economyNum);
        }

        public override void parserBytes(FieldStream stream)
        {
            this.economyType = stream.readByte();
            this.economyNum = stream.readInt();
        }
        #endregion
    }
}
