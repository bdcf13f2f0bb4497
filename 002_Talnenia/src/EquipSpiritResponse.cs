/*
 * Decodes the equip result, with the header option returned by Opt() choosing the layout. Option 0
 * carries an int groove id, a short bag index and then a Message. Any other option carries only
 * the Message. toBytes returns null.
 */
using Talnenia.Net;
using System;


using UnityEngine;


public class EquipSpiritResponse : Protocol
{
    public Message msgData;	
    public int grooveId;
    public short bagIndex;	
    public EquipSpiritResponse()
    {
    }
    public override UInt16 MessageId()
    {
        return 9233;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            grooveId = stream.readInt();
            bagIndex = stream.readShort();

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
        return null;
    }
}
