/*
 * Outgoing message with no body. toBytes serialises an empty stream, and parseBytes returns the
 * stream position without reading anything.
 */
using Talnenia.Net;
using System;

using UnityEngine;


public class SpiritSytemRequest : Protocol
{    
    public SpiritSytemRequest()
    {
        Clear();
    }
    public void Clear()
    {

    }
    public override UInt16 MessageId()
    {
        return 9216;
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
