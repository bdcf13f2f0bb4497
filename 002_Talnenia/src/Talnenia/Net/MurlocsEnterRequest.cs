/*
 * Request 8530 whose body is the single exit byte. parseBytes reads nothing and returns the
 * position of a fresh stream.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class MurlocsEnterRequest : Protocol
{
	/** -1退出；1进入 */
	public byte exit;


    public MurlocsEnterRequest()
    {
    }



    override public ushort MessageId()
    {
        return 8530;
    }

    override public byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        // The whole body is this one byte.
        stream.writeByte(exit);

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
