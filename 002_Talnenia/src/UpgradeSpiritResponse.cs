/*
 * Decodes an upgrade result into the preallocated spiritInfo. On option 0 it is switched to equip
 * mode and reads groove id, item id and level, followed by a Message. Any other option reads only
 * the Message and leaves spiritInfo as it was.
 */
using Talnenia.Net;
using System;
using UnityEngine;

public class UpgradeSpiritResponse : Protocol
{
	public SpiritData spiritInfo = new SpiritData();
    public Message msgData;
    public UpgradeSpiritResponse()
    {
    }
    public override UInt16 MessageId()
    {
        return 9239;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            spiritInfo.type = SpiritData_Type.SpiritEquip;
            spiritInfo.parserBytes(stream);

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
