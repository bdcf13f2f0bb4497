/*
 * Carries one status byte, read only when Opt() returns 0. Any other option consumes nothing and
 * leaves the field unchanged, which is 0 after construction.
 */
using Talnenia.Net;
using System;


using UnityEngine;


public class SoulTabNotify : Protocol
{    
    public byte soulEquipStatus;
    public SoulTabNotify()
    {
        Clear();
    }
    public void Clear()
    {
        soulEquipStatus = 0;
    }
    public override UInt16 MessageId()
    {
        return 9253;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            soulEquipStatus = stream.readByte();
        }

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
