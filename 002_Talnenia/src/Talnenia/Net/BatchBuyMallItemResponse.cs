/*
 * Decodes the batch buy reply (id 5909): a Message always comes first, then, when Success is true,
 * a one-byte count followed by a label, item id and remaining count for each purchased item.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// 5909 [瑞士]批量购买商城物品响应
    /// </summary>
    public class BatchBuyMallItemResponse : Protocol
    {
        public Message msgData;
        public byte fashionCount;
        /// <summary>
        /// Stays null when Success is false; MallSystem reads it only after checking Success.
        /// </summary>
        public List<BatchResultData> resultList;

        public class BatchResultData
        {
            /// <summary>
            /// One result per item bought, wire order byte, int, short.
            /// </summary>
            public byte labelId;
            public int itemId;
            public Int16 remainCount;

            public BatchResultData()
            {

            }
        }

        public BatchBuyMallItemResponse()
        { 
            
        }

        public override UInt16 MessageId()
        {
            return 5909;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
            {
                return 0;
            }
            // Reading starts at offset 0 of bytes.
            FieldStream stream = new FieldStream(bytes, 0);

            msgData = new Message();
            msgData.parserBytes(stream);

            if (Success)
            {
                resultList = new List<BatchResultData>();
                // Count and index are both bytes; with the maximum count of 255 the loop ends when
                // i reaches 255, so the index never wraps.
                byte count = stream.readByte();
                BatchResultData data = null;
                for (byte i = 0; i < count; ++i)
                {
                    data = new BatchResultData();
                    data.labelId = stream.readByte();
                    data.itemId = stream.readInt();
                    data.remainCount = stream.readShort();
                    resultList.Add(data);
                }
            }

            return stream.currentPos();
        }

    } // class BatchBuyMallItemResponse
}
