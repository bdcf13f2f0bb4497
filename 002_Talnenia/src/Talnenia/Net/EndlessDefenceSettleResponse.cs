/*
 * Settlement reply 12563. When Opt() is 0, it reads roundCount, freeFlopTimes, price,
 * getAllCardPrice and then a byte count of items. Each item is a reward-flag byte followed by a
 * GoodProp record. Opt() 1 reads nothing, and any other value throws.
 */
using System;
using System.Collections.Generic;
namespace Talnenia.Net
{
    // 12563,结算后数据
    public class EndlessDefenceSettleResponse : Protocol
    {
        public short messageCode;
        public string errorMsg;
        /// <summary>
        /// Both lists start empty for each instance, and parseBytes only appends to them.
        /// </summary>
        public List<GoodItemBase> allItemList = new List<GoodItemBase>();
        public List<GoodItemBase> rewardItemList = new List<GoodItemBase>();
        public int roundCount;

        public int price;
        public byte freeFlopTimes;
        public int getAllCardPrice;

        public EndlessDefenceSettleResponse() : base() { }

        public override ushort MessageId() { return 12563; }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case 1:
                    break;
                case 0:
                    roundCount = stream.readInt();
                    freeFlopTimes = stream.readByte();
                    price = stream.readInt();
                    getAllCardPrice = stream.readInt();
                    byte len = stream.readByte();
                    GoodItemBase itemBase = null; ;
                        GoodProp itemData = null;
                    for (int i = 0; i < len; i++)
                    {
                        // Each item goes into allItemList, and flag 0 also puts the same object
                        // into rewardItemList. Example: len 3 with flags 0, 1, 0 gives three
                        // entries in allItemList, and the first and third also go into
                        // rewardItemList.
                        byte isReward = stream.readByte();
                        itemBase = new GoodItemBase();
                        itemData = new GoodProp();
                        itemData.parserBytes(stream);
                        itemBase = itemData.GetItemBaseByType();
                        allItemList.Add(itemBase);
                        if (isReward == 0)
                        {
                            rewardItemList.Add(itemBase);
                        }
                    }
                    break;

                default:
                    throw new Exception("GetEndlessDefenceInfoResponse parser error::Unkonw Type");
            }
            return stream.currentPos();
        }
    }
}
