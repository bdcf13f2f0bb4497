/*
 * Sends one int groove id. parseBytes consumes nothing and returns the stream position.
 */
using Talnenia.Net;
using System;


using UnityEngine;


public class UpgradeSpiritRequest : Protocol
{	
	public int grooveId;
    public UpgradeSpiritRequest()
    {
    }
    public override UInt16 MessageId()
    {
        return 9238;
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
