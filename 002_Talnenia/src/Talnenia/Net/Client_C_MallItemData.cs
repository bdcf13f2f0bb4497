/*
 * Decodes one mall item entry from a shared FieldStream, with nested lists of restrictions and
 * prices; some fields are present only when a flag says so. Because the stream is shared, every
 * read here must match the wire layout exactly, or the next item and all later response fields go
 * out of alignment.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

namespace Talnenia.Net
{
    /// <summary>
    /// 寂灵-商城-物品信息
    /// </summary>
    /// 
    public class MallItemData : Parserable
    {
        /// <summary>
        /// The limitType byte; 0 is an item without a purchase limit, 1 to 4 the limited kinds.
        /// </summary>
        public enum LimitType : byte
        {
            None = 0,
        }

        public int itemid;
        /// <summary>
        /// Not filled by parserBytes; labelId is also left at its default.
        /// </summary>
        public ItemBase itemSnap;
        public string itemIcon;
        public int itemCode;
        public Int16 itemNum;
        public string itemTag;
        public byte restrictCount;
        /// <summary>
        /// parserBytes appends to these lists without clearing them, so each instance should be
        /// parsed only once.
        /// </summary>
        public List<MallRestrictData> restrictList = new List<MallRestrictData>();
        public byte limitType;
        public int limitNum;
        public int limitRemainNum;
        public byte priceCount;
        public List<MallPriceData> priceList = new List<MallPriceData>();
        public byte identify;
        public byte labelId;
        public int itempromptId;

        public override void parserBytes(FieldStream stream)
        {
            itemid = stream.readInt();
            itemIcon = stream.readString();
            itemCode = stream.readInt();
            itemNum = stream.readShort();
            itemTag = stream.readString();
            restrictCount = stream.readByte();
            for (int i = 0; i < restrictCount; ++i)
            {
                MallRestrictData restrictData = new MallRestrictData();
                restrictData.restrictType = stream.readByte();
                restrictData.restrictValue = stream.readInt();
                restrictList.Add(restrictData);
            }
            limitType = stream.readByte();
            // Both ints are present only when limitType is above 0; with limitType 0 they stay 0
            // and the next byte is read as priceCount.
            if (limitType > 0)
            {
                limitNum = stream.readInt();
                limitRemainNum = stream.readInt();
            }
            priceCount = stream.readByte();
            for (int j = 0; j < priceCount; ++j)
            {
                MallPriceData priceData = new MallPriceData();
                priceData.itemCode = stream.readInt();
                priceData.priceNum = stream.readInt();
                priceData.discount = stream.readByte();//折扣标识
                // The base price and description follow only when the flag is 1; any other value
                // means the next price entry starts right away.
                if (priceData.discount == 1)//是折扣信息
                {
                    priceData.basePrice = stream.readInt();
                    priceData.discountDesc = stream.readString();
                }
                priceList.Add(priceData);
            }
            // The prompt id comes before identify on the wire, even though the fields are declared
            // in the other order.
            itempromptId = stream.readInt();
            identify = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
            // 暂时不需要自己的toBytes(FieldStream)
        }
    }

    /// <summary>
    /// 寂灵-商城-物品限制信息
    /// </summary>
    public class MallRestrictData
    {
        /// <summary>
        /// Filled from a type byte and a 4-byte value, in that order.
        /// </summary>
        public byte restrictType;
        public int restrictValue;
    }

    /// <summary>
    /// 寂灵-商城-物品价格信息
    /// </summary>
    public class MallPriceData
    {
        /// <summary>
        /// Currency item code and amount, each read as a 4-byte int.
        /// </summary>
        public int itemCode;
        public int priceNum;
        public byte discount;     //是否有折扣标识 1为有折扣信息
        public int basePrice;     //原价
        public string discountDesc; //折扣描述
    }
}
