/*
 * Request 8470 whose body is the single levelType byte. parseBytes reads nothing back and returns
 * the position of a fresh stream.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class BuyLevelNumRequest : Protocol
{
	/** 1市井2限时3铜钱士兵4血战无双 */
	public byte levelType;


    public BuyLevelNumRequest()
    {
    }



    override public ushort MessageId()
    {
        return 8470;
    }

    override public byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        // The whole body is this one byte.
        stream.writeByte(levelType);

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
