/*
 * Decodes the unequip result, branching on header.option directly rather than on Opt(). Option 0
 * gives a short bag position and an int groove id followed by a Message. Any other option gives
 * only the Message. toBytes yields an empty stream.
 */
using Talnenia.Net;
using System;

using UnityEngine;


public class UnEquipSpiritResponse : Protocol
{
    public Message msgData;
    public short packIndex; //背包的位置
    public int grooveId;	//魂符卸下槽的位置
    public UnEquipSpiritResponse()
    {
    }
    public override UInt16 MessageId()
    {
        return 9237;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        if (header.option == 0)
        {
            packIndex = stream.readShort();
            grooveId = stream.readInt();
            msgData = new Message();
            msgData.parserBytes(stream);
        }
        else
        {
            msgData = new Message();
            msgData.parserBytes(stream);
        }

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
