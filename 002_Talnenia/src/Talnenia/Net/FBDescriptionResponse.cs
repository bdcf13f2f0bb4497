/*
 * Child dungeon details reply, read according to Opt(); toBytes writes no fields, so only the
 * parsing side carries data.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
	/// 小副本界面返回
	/// </summary>
    [Serializable]
    public class FBDescriptionResponse : Protocol
	{
        //脏字
        public string error;
        private short errorCode;
        //副本的名字
        public string name;
        public short needVit;   //扫荡消耗的体力
        public int awardExp;    //经验
        public int awardMoney;  //金币
        public List<GoodItemBase> itemBaseList = new List<GoodItemBase>();
        public short dropItemSize;//物品个数 
        public byte sweepFlag;  //是否开启体力扫荡，true表示第一次体力扫荡

        public int reComEffect;//推荐战力
		public FBDescriptionResponse()
		{}

		public override ushort MessageId()
		{
			return (ushort)ProtocolMessageEnum.MSG_MF_COMBAT;
		}

		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
            return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
		    if (bytes == null) return 0;

		    FieldStream stream = new FieldStream(bytes, 0);
            // The item list is cleared before either case runs, so an error reply leaves it empty.
            this.itemBaseList.Clear();
		    switch(Opt())
		    {
		    case (int)ProtocolMessageOpt.MSG_RESPONSE:
                this.name = stream.readString();
				//体力消耗
				this.needVit = stream.readShort();
				//副本经验
				this.awardExp = stream.readInt();
				//副本金币
				this.awardMoney = stream.readInt();
				//物品个数
				this.dropItemSize = stream.readShort();
                // Reads dropItemSize goods records in sequence, each converted to its item type by
                // GoodProp; a zero or negative size reads none, and the remaining fields follow
                // the last item.
                for (short i = 0; i < this.dropItemSize; i++)
                {
				    GoodProp itemProp = new GoodProp();
                    itemProp.parserBytes(stream);

				    itemBaseList.Add(itemProp.GetItemBaseByType());
				}

                this.sweepFlag = stream.readByte();
                
                this.reComEffect = stream.readInt();
                break;
		    case (int)ProtocolMessageOpt.MSG_ERROR:
                // An error reply carries only the code, which is mapped to text and logged as a
                // network warning; the other fields keep their earlier values.
                this.errorCode = stream.readShort();
                this.error = HerosComAny.ComCode(this.errorCode);
                DEBUG.NETLogWarning("Error: " + this.error);
				break;
		    }
		    return stream.currentPos();
		}
	}
}
