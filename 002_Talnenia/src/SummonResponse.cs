/*
 * Decodes a single summon result. When Success is true, four fields are read: next summoner id, a
 * short item index, item id and level. Otherwise only an option of 1 yields a Message, and any
 * other failing option reads nothing.
 */
using Talnenia.Net;
using System;

using UnityEngine;

public class SummonResponse : Protocol {
    public int nextSummonerId;
    public short itemIndex;
    public int itemId;
    public int level;
    public Message messageData;
	public SummonResponse()
    {
    }
    public override UInt16 MessageId()
    {
        return 9221;
    }   

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
		FieldStream stream = new FieldStream(bytes, 0);

        if(Success)
        {
            nextSummonerId = stream.readInt();
            itemIndex = stream.readShort();
            itemId = stream.readInt();
            level = stream.readInt();
        }
        else if(Opt() == 1)
        {
            messageData = new Message();
            messageData.parserBytes(stream);
        }

		return stream.currentPos();
	}

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
