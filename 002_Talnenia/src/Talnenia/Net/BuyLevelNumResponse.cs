/*
 * Reply 8471 to BuyLevelNumRequest. Unlike the other replies here, parseBytes reads a Message
 * whatever the value of Success.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class BuyLevelNumResponse : Protocol
{


    public BuyLevelNumResponse()
    {
    }



    override public ushort MessageId()
    {
        return 8471;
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
		// A new Message is made on each parse and filled from the start of the stream.
		this.message = new Message();
		this.message.parserBytes(stream);

        return stream.currentPos();
    }

	public Message message;

}



}
