/*
 * Reply 12293 to EudemonsAbyssEnterRequest. Parsing relies on Success already holding the result:
 * on failure a Message is read, and on success the body is empty and message stays null.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class EudemonsAbyssEnterResponse : Protocol
{


    public EudemonsAbyssEnterResponse()
    {
    }



    override public ushort MessageId()
    {
        return 12293;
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
        if (!this.Success)
        {
			this.message = new Message();
			this.message.parserBytes(stream);
        }

        return stream.currentPos();
    }

	public Message message;

}



}
