/*
 * Decodes spirits added to the bag. When Opt() returns 0, a count byte is followed by that many
 * SpiritData records, each parsed in bag mode. Any other option reads nothing. The list is
 * appended to and never cleared here.
 */
using Talnenia.Net;
using System;
using System.Collections.Generic;


using UnityEngine;


public class SpiritAddtoBagNotify : Protocol
{    
    public byte soulNumber;
    public List<SpiritData> spiritDataList = new List<SpiritData>();
    public SpiritAddtoBagNotify()
    {
    }
    public override UInt16 MessageId()
    {
        return 9241;
    }

    public override Int32 parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream stream = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            soulNumber = stream.readByte();
            for (int i = 0; i < soulNumber; i++)
            {
                SpiritData info = new SpiritData();
                // type must be set before parserBytes, because it decides whether the leading
                // field is read as a short item index or an int groove id.
                info.type = SpiritData_Type.SpiritBag;
                info.parserBytes(stream);
                spiritDataList.Add(info);
            }
        }

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
