/*
 * Request 8528 whose body is one int, openFunId. parseBytes reads nothing and returns the position
 * of a fresh stream.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class MurlocsInfoRequest : Protocol
{
    public int openFunId;

    public MurlocsInfoRequest()
    {
    }



    override public ushort MessageId()
    {
        return 8528;
    }

    override public byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        // The whole body is this single int.
        stream.writeInt(openFunId);

        return stream.toBytes(); ;
    }

    override public int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null) return 0;

        FieldStream stream = new FieldStream(bytes);
        

        return stream.currentPos();
    }


}



}
