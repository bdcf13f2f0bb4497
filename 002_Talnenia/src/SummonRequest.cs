/*
 * Sends one summoner id as an int. parseBytes ignores its input and returns 0.
 */
using Talnenia.Net;
using System;

using UnityEngine;


public class SummonRequest : Protocol
{    
    public int summonerId;              //召唤师Id
    public SummonRequest()
    {
        Clear();
    }
    public void Clear()
    {
        summonerId = 0;
    }
    public override UInt16 MessageId()
    {
        return 9220;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        stream.writeInt(summonerId);
        return stream.toBytes();
    }
}
