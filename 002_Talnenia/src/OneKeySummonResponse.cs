/*
 * Decodes a batch summon result. A Message block always comes first. Only when Success is true
 * does an int count follow, then a summoner id, bag index, item id and level for each entry, and
 * finally one trailing summoner id. Each entry becomes a SummonInfo holding a SpiritData marked as
 * a bag spirit.
 */
using Talnenia.Net;
using System;
using System.Collections.Generic;

using UnityEngine;


public class OneKeySummonResponse : Protocol
{
    /// <summary>
    /// Pairs a summoner id and a bag slot with the spirit built from the same entry.
    /// </summary>
    public class SummonInfo
    {
        public int summonerId;
        public int bagIndex;
        public SpiritData spiritInfo;
        public SummonInfo(int id, int index, SpiritData info)
        {
            summonerId = id;
            bagIndex = index;
            spiritInfo = info;
        }

    }
    public Message msgData;
    public List<SummonInfo> summonInfoList = new List<SummonInfo>();
    public int summonerId;
    public OneKeySummonResponse()
    {
    }
    public override UInt16 MessageId()
    {
        return 9235;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);
        msgData = new Message();
        msgData.parserBytes(stream);
        if (Success)
        {
            // The count here is a four-byte int, unlike the one-byte counts in the other list
            // messages.
            int count = stream.readInt();
            for (int i = 0; i < count; ++i)
            {
                int id = stream.readInt();
                // The index arrives as a short. It is widened to int for SummonInfo.bagIndex,
                // while SpiritData keeps it as a short.
                short index = stream.readShort();
                int itemId = stream.readInt();
                int level = stream.readInt();
                SpiritData info = new SpiritData();
                info.type = SpiritData_Type.SpiritBag;
                info.itemId = itemId;
                info.itemIndex = index;
                info.level = level;

                SummonInfo item = new SummonInfo(id, index, info);
                summonInfoList.Add(item);
            }
            // Read after the loop, so it sits after all entries on the wire.
            summonerId = stream.readInt();
        }
        
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        return null;
    }
}
