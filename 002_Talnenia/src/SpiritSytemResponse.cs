/*
 * Decodes the full spirit state. It reads a summoner id, then a one-byte count of bag spirits
 * parsed in bag mode, then a one-byte count of equipped spirits parsed in equip mode. Each list
 * therefore holds at most 255 entries.
 */
using Talnenia.Net;
using System;
using System.Collections.Generic;
using UnityEngine;


public class SpiritSytemResponse : Protocol
{    
    public int summonerID;	//召唤师Id
    public List<SpiritData> spiritBagList = new List<SpiritData>();	//背包魂石信息
    public List<SpiritData> spiritEquipList = new List<SpiritData>();	//魂石信息
    public SpiritSytemResponse()
    {
        Clear();
    }
    public void Clear()
    {
        summonerID = 0;
        spiritBagList.Clear();
        spiritEquipList.Clear();
    }
    public override UInt16 MessageId()
    {
        return 9217;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        // Parsing appends to both lists without clearing them, so call Clear before reusing an
        // instance.
        FieldStream stream = new FieldStream(bytes, 0);

        summonerID = stream.readInt();
        
        byte bagNum = stream.readByte();
        for (int i = 0; i < bagNum; i++)
        {
            SpiritData spiritInfo = new SpiritData();
            spiritInfo.type = SpiritData_Type.SpiritBag;
            spiritInfo.parserBytes(stream);
            spiritBagList.Add(spiritInfo);
        }

        byte spiritNumber = stream.readByte();
        for (int i = 0; i < spiritNumber; i++)
        {
            SpiritData spiritInfo = new SpiritData();
            // Equip mode makes each entry read an int groove id instead of a short bag index.
            spiritInfo.type = SpiritData_Type.SpiritEquip;
            spiritInfo.parserBytes(stream);
            spiritEquipList.Add(spiritInfo);
        }
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        return null;
    }
}
