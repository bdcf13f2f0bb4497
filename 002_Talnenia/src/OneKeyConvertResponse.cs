/*
 * Decodes a batch conversion result: a one-byte count, that many short indices, and then a Message
 * block.
 */
using Talnenia.Net;
using System;
using System.Collections.Generic;

using UnityEngine;


public class OneKeyConvertResponse : Protocol
{    
    //删除的道具索引
    public List<short> indices = new List<short>();
    public Message msgData;
    public OneKeyConvertResponse()
    {

    }
    public override UInt16 MessageId()
    {
        return 9225;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        // indices is never cleared here, so parsing twice into the same instance appends to the
        // earlier list. The count allows at most 255 entries.
        byte indexLen = stream.readByte();
        for (byte i = 0; i < indexLen; i++)
        {
            short index = stream.readShort();
            indices.Add(index);
        }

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
