/*
 * Replica result message 8485. It reads a result byte, and only when that byte is 0 does it go on
 * to read four sections, each preceded by a one-byte count: rewards, items, players, and MVP
 * items. Item sections are read as ItemNetData and stored as whatever GetItemBaseByType returns.
 * Any other result leaves all four lists empty.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net 
{
    /*!
     * 副本结果 enum = 8485
     */
    [Serializable]
    public class ReplicaResultResponse : Talnenia.Net.Protocol
    {
        /*!
         * 0-成功  1-失败
         */
        public byte result;

        /*!
         * 奖励
         */
        public List<ItemBaseNetData> resList = new List<ItemBaseNetData>();

        /// <summary>
        /// This list and the two below are appended by parseBytes and never cleared, so parsing the
        /// same instance twice duplicates entries.
        /// </summary>
        public List<ItemBaseNetData> itemList = new List<ItemBaseNetData>();

        public List<ReplicaPlayerInfo> playerList = new List<ReplicaPlayerInfo>();

        public List<ItemBaseNetData> mvpItemList = new List<ItemBaseNetData>();

        public ReplicaResultResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)8485;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
            result = fs.readByte();
            // A non-zero result skips all four sections and returns just past the result byte.
            if(result == 0)
            {
                // Each count is a single byte, so a section holds at most 255 entries. For
                // example, a count of 2 means two ItemNetData records follow before the next
                // count.
                byte reslen = fs.readByte();
                for(int i = 0; i < reslen; i++)
                {
                    ItemNetData data = new ItemNetData();
                    data.parserBytes(fs);
                    resList.Add(data.GetItemBaseByType());
                }

                byte itemLen = fs.readByte();
                for (int i = 0; i < itemLen; i++)
                {
                    ItemNetData data = new ItemNetData();
                    data.parserBytes(fs);
                    itemList.Add(data.GetItemBaseByType());
                }

                // Player entries use ReplicaPlayerInfo's fixed field order.
                byte playLen = fs.readByte();
                for(int i = 0; i < playLen; i++)
                {
                    ReplicaPlayerInfo info = new ReplicaPlayerInfo();
                    info.parserBytes(fs);
                    playerList.Add(info);
                }

                byte mvpItemLen = fs.readByte();
                for(int i = 0; i < mvpItemLen; i++)
                {
                    ItemNetData data = new ItemNetData();
                    data.parserBytes(fs);
                    mvpItemList.Add(data.GetItemBaseByType());
                }
            }
          	return fs.currentPos();
        }
    }
}
