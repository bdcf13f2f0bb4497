/*
 * Request 12290 with an empty body; both toBytes and parseBytes leave the stream untouched.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class EudemonsAbyssRequest : Protocol
{


    public EudemonsAbyssRequest()
    {
    }



    override public ushort MessageId()
    {
        return 12290;
    }

    override public byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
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
