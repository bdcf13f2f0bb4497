/*
 * Request 12292 whose body is the single step byte. parseBytes reads nothing and returns the
 * position of a fresh stream.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class EudemonsAbyssEnterRequest : Protocol
{
	/** -1退出；1进入 */
	public byte step;


    public EudemonsAbyssEnterRequest()
    {
    }



    override public ushort MessageId()
    {
        return 12292;
    }

    override public byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        // The whole body is this one byte.
        stream.writeByte(step);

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
