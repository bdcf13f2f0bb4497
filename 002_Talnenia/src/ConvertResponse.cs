/*
 * Decodes a short index followed by a Message block. Serialising produces only an empty stream.
 */
using Talnenia.Net;
using System;

using UnityEngine;


public class ConvertResponse : Protocol
{    
    public short index;
    public Message msgData;
    public ConvertResponse()
    {
    }
    public override UInt16 MessageId()
    {
        return 9223;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        index = stream.readShort();
        // A fresh Message is built on each parse, so an earlier result is replaced rather than
        // merged.
        msgData = new Message();
        msgData.parserBytes(stream);

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
