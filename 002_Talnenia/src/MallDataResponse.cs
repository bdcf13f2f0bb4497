/*
 * Decodes the mall data response (id 5905) into the shop type, tab labels, item list, recommended
 * list and, for some shops, refresh data. When Opt() is 0 it reads the whole listing in one fixed
 * order; when Opt() is 2 it reads only a Message. Each item entry is decoded by
 * MallItemData.parserBytes, which moves through the same FieldStream, so every field read after
 * the lists depends on those entries being read in full.
 */
using System;
using System.Collections.Generic;

using Talnenia.Net;

/// <summary>
/// 5905 商城数据响应
/// </summary>
/// 
public class MallDataResponse : Protocol
{
    public Message msgData;
    public byte shopType;
    public int labelCount;
    public List<StoreLabel> labelList = new List<StoreLabel>();
    public byte currentLabelId;
    public Int16 itemCount;
    public List<MallItemData> itemList = new List<MallItemData>();
    public Int16 recommendItemCount;  /////推荐商品。
    public List<MallItemData> reItemList = new List<MallItemData>();   ////推荐商品。
    /// <summary>
    /// These three values stay 0 unless shopType is 3 or 5.
    /// </summary>
    public int nextRefreshTime;
    public int nextRefreshPrice;
    public int itemId;   ////物品ID.

    /// <summary>
    /// 商品标签
    /// </summary>
    public class StoreLabel
    {
        public byte labelID;    // 标签ID
        public string labelName;    // 标签名字

        public StoreLabel()
        {

        }
    }

	public MallDataResponse()
	{
        
	}

    public override ushort MessageId()
    {
        return 5905;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (null == bytes)
        {
            return 0;
        }

        // The stream starts at offset 0 of bytes, and the position returned at the end is counted
        // from there.
        FieldStream stream = new FieldStream(bytes, 0);
        if (Opt() == 0)
        {
            shopType = stream.readByte();

            // The label count is one byte, so at most 255 labels; each label carries only its id
            // on the wire, and labelName stays null.
            labelCount = stream.readByte();
            for (int i = 0; i < labelCount; ++i)
            {
                StoreLabel temp = new StoreLabel();
                temp.labelID = stream.readByte();
                labelList.Add(temp);
            }

            currentLabelId = stream.readByte();

            // The item count is a signed short, so a negative value reads no items.
            itemCount = stream.readShort();
            for (int j = 0; j < itemCount; ++j)
            {
                MallItemData item = new MallItemData();
                // Each item reads a variable number of bytes, and the stream position it leaves is
                // where the next item starts.
                item.parserBytes(stream);
                itemList.Add(item);
            }

            recommendItemCount = stream.readShort();
            for (int i = 0; i < recommendItemCount; ++i)
            {
                MallItemData ri = new MallItemData();
                ri.parserBytes(stream);
                reItemList.Add(ri);

            }
            

            // Shop types 3 and 5 add three ints after the recommended list: refresh time, refresh
            // price and item id, in that order.
            if (shopType == 5 || shopType == 3)
            {
                nextRefreshTime = stream.readInt();
                nextRefreshPrice = stream.readInt();
                itemId = stream.readInt();
            }
        }
        else if (Opt() == 2)
        {
            msgData = new Message();
            msgData.parserBytes(stream);
        }
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
