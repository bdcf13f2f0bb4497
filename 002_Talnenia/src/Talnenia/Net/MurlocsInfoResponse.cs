/*
 * Reply 8529. When Success is already set it reads byte isOpen, int curNum, int maxNum, int price,
 * byte buyNum, byte maxBuyNum. The last five follow the same order as in ActivityInfo.
 */
using System;
using Talnenia.Net;


using UnityEngine;


namespace Talnenia.Net
{
[Serializable]
public class MurlocsInfoResponse : Protocol
{


    public MurlocsInfoResponse()
    {
    }



    override public ushort MessageId()
    {
        return 8529;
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
			this.curNum = stream.readInt();
			this.maxNum = stream.readInt();
			this.price = stream.readInt();
			this.buyNum = stream.readByte();
			this.maxBuyNum = stream.readByte();
        }
        else
        {
			// On failure only the Message is read, and the numeric fields keep their defaults of
			// 0.
			this.message = new Message();
			this.message.parserBytes(stream);
        }

        return stream.currentPos();
    }

	public byte isOpen;
	public int curNum;
	public int maxNum;
	public int price;
	public byte buyNum;
	public byte maxBuyNum;
	public Message message;

}



}
