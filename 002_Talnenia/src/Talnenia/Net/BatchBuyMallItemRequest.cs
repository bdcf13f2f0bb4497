/*
 * Builds the batch buy request (id 5908): the shop type, a one-byte count, then a label byte and
 * an item id int for each item.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// 5908 [瑞士]批量购买商城物品申请通知
    /// </summary>
    public class BatchBuyMallItemRequest : Protocol
    {
        public byte shopType;
        public List<byte> labelList;
        public List<int> itemList;

        public BatchBuyMallItemRequest()
        {

        }

        public override UInt16 MessageId()
        {
            return 5908;
        }
        
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            // The body is written only when both lists exist and have equal length; otherwise the
            // request has no bytes at all.
            if (itemList != null && labelList != null && itemList.Count == labelList.Count)
            {
                stream.writeByte(shopType);

                // The count is truncated to one byte, so 300 items become 44 and only the first 44
                // pairs are written, keeping the count and the data in agreement.
                byte count = (byte)itemList.Count;
                stream.writeByte(count);
                for (int i = 0; i < count; ++i)
                {
                    // labelList[i] pairs with itemList[i], so both lists must be in the same
                    // order.
                    stream.writeByte(labelList[i]);
                    stream.writeInt(itemList[i]);
                }
            }
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    } // class BatchBuyMallItemRequest
}
