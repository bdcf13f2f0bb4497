/*
 * Encodes a batch conversion request as one flag byte, a one-byte count, and then one byte per
 * requested quality.
 */
using Talnenia.Net;
using System;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;


public class OneKeyConvertRequest : Protocol
{    
    //是兑换魂值还是分解
    public byte isExchange;
    public List<byte> reqQualityList = new List<byte>();
    public OneKeyConvertRequest()
    {
        Clear();
    }
    public void Clear()
    {
        isExchange = 0;
        reqQualityList.Clear();
    }
    public override UInt16 MessageId()
    {
        return 9224;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();        
        stream.writeByte(isExchange);
        // The count is cast to byte, so larger lists wrap. A list of 300 entries gives a count of
        // 44, and the byte loop then writes only the first 44 qualities, so the count and the
        // payload still agree.
        byte reqLen = (byte)(reqQualityList.Count);
        stream.writeByte(reqLen);

        for (byte i = 0; i < reqLen; i++)
        {
            stream.writeByte(reqQualityList[i]);
        }

        return stream.toBytes();
    }
}
