/*
 * Outgoing message with no body. toBytes yields an empty stream, and Clear has nothing to reset.
 */
using Talnenia.Net;
using System;


using UnityEngine;


public class OneKeySummonRequest : Protocol
{    
    public OneKeySummonRequest()
    {
        Clear();
    }
    public void Clear()
    {
    }
    public override UInt16 MessageId()
    {
        return 9234;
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
        return stream.toBytes();
    }
}
