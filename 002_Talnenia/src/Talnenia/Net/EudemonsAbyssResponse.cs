/*
 * Reply 12290 + 1. Parsing depends on Success being set beforehand: on success it reads three
 * bytes in the order isOpen, btnState, challengeNum. Otherwise it reads a Message, and those three
 * fields stay 0.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class EudemonsAbyssResponse : Protocol
{


    public EudemonsAbyssResponse()
    {
    }



    override public ushort MessageId()
    {
        return 12291;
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
        if (this.Success)
        {
			this.isOpen = stream.readByte();
			this.btnState = stream.readByte();
			this.challengeNum = stream.readByte();
        }
        else
        {
			this.message = new Message();
			this.message.parserBytes(stream);
        }

        return stream.currentPos();
    }

	public byte isOpen;
	public byte btnState;
	public byte challengeNum;
	public Message message;

}



}
