/*
 * Request 13824, one below ActivityListResponse's id, with an empty body: toBytes writes nothing
 * and parseBytes reads nothing and returns the position of a fresh stream.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class ActivityListRequest : Protocol
{

    public ActivityListRequest()
    {
    }



    override public ushort MessageId()
    {
        return 13824;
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
