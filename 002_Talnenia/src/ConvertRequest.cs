/*
 * Outgoing message carrying a single short index. toBytes writes just that short, and parseBytes
 * reads the same short back from the start of the buffer.
 */
using Talnenia.Net;
using System;

using UnityEngine;


public class ConvertRequest : Protocol
{
    public short index;
    public ConvertRequest()
    {
        Clear();
    }
    public void Clear()
    {
        index = 0;
    }
    public override UInt16 MessageId()
    {
        return 9222;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);
        
        index = stream.readShort();
        // The stream starts at offset 0, so the returned position is the count of bytes consumed.
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        stream.writeShort(index);
        return stream.toBytes();
    }
}
