/*
 * Sends one int groove id. With no Clear method, grooveId starts at the int default of 0.
 */
using Talnenia.Net;
using System;

using UnityEngine;


public class UnEquipSpiritRequest : Protocol
{    
    public int grooveId;
    public UnEquipSpiritRequest()
    {
    }
    public override UInt16 MessageId()
    {
        return 9236;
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
        stream.writeInt(grooveId);
        return stream.toBytes();
    }
}
