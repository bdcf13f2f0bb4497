/*
 * Request and reply for item details. GoodsRequest sends a short count followed by that many int
 * ids. GoodsResponse reads a short count of GoodProp records, then a short count of int ids it
 * records as failed. Both report message id 0.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

namespace Talnenia.Net
{
    /// <summary>
    /// 7.4.9支药商店物品详细属性
    /// </summary>
    [Serializable]
    public class GoodsRequest : Protocol
    {
        Int16 count = 0;
        List<int> itemIDs = new List<int>();

        public GoodsRequest()
        {
        }

        /// <summary>
        /// Replaces any earlier ids with a copy of the contents of datas.
        /// </summary>
        public void SetIDData(List<int> datas)
        {
            itemIDs.Clear();
            itemIDs.AddRange(datas);
        }

        override public UInt16 MessageId()
        {
            return 0;
        }

        override public byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            count = (byte)itemIDs.Count;
            stream.writeShort(count);
            for (int i = 0; i < count; i++)
            {
                stream.writeInt(itemIDs[i]);
            }

            return stream.toBytes();
        }

        override public int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }

    /// <summary>
    /// 7.4.10支药商店物品详细属性
    /// </summary>
    [Serializable]
    public class GoodsResponse : Protocol
    {
        public Int16 successcount;
        public List<GoodProp> mSuccessItems = new List<GoodProp>();
        public Int16 failedcount;
        public List<int> mFailedItems = new List<int>();

        public GoodsResponse()
        {
        }

        override public UInt16 MessageId()
        {
            return 0;
        }

        override public byte[] toBytes()
        {
            return null;
        }

        /// <summary>
        /// The failed-id section starts right after the last GoodProp, so each GoodProp must
        /// consume exactly its own bytes, including its ptype tail. With successcount 2 and
        /// failedcount 1, two full item records are read, then one int id.
        /// </summary>
        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream stream = new FieldStream(bytes, 0);

            successcount = stream.readShort();
            // Both lists are cleared before filling, so a reparse does not keep old entries.
            mSuccessItems.Clear();
            for (int i = 0; i < successcount; ++i)
            {
                GoodProp item = new GoodProp();
                item.parserBytes(stream);
                mSuccessItems.Add(item);
            }
            failedcount = stream.readShort();
            mFailedItems.Clear();
            for (int j = 0; j < failedcount; j++)
            {
                int goodId = stream.readInt();
                mFailedItems.Add(goodId);
            }
            return stream.currentPos();
        }
    }
}
