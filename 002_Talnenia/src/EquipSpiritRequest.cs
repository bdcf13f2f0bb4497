/*
 * Encodes a bag slot and a groove id for sending. On the wire the short bag index comes first,
 * then the int groove id, which is the reverse of the declaration order.
 */
using Talnenia.Net;
using System;


using UnityEngine;


public class EquipSpiritRequest : Protocol
{    
    public int grooveId;
    public short bagIndex;
    public EquipSpiritRequest()
    {
        Clear();
    }
    public void Clear()
    {
        grooveId = 0;
        bagIndex = 0;
    }
    public override UInt16 MessageId()
    {
        return 9232;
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
        // EquipSpiritResponse reads these two fields in the opposite order, int first.
        stream.writeShort(bagIndex);
        stream.writeInt(grooveId);
        return stream.toBytes();
    }
}
