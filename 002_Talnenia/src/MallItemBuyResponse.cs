/*
 * Decodes the single-item buy reply (id 5907): a Message always comes first, then the label, item
 * id, remaining limit and shop type when Opt() is 0.
 */
using System;

using Talnenia.Net;

/// <summary>
/// 5907 商城购买物品响应
/// </summary>
/// 
public class MallItemBuyResponse : Protocol
{
    public Message msgData;
    public byte labelId;
    public int itemId;
    public Int16 limitRemainCount;
    public byte shopType;

	public MallItemBuyResponse()
	{
        
	}

    public override ushort MessageId()
    {
        return 5907;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (null == bytes)
        {
            return 0;
        }
        FieldStream stream = new FieldStream(bytes, 0);

        // The Message is read before the result fields, so it must be fully read for the later
        // fields to line up.
        msgData = new Message();
        msgData.parserBytes(stream);

        if (Opt() == 0)
        {
            // Wire order is byte, int, short, byte, which differs from the order the fields are
            // declared in.
            labelId = stream.readByte();
            itemId = stream.readInt();
            limitRemainCount = stream.readShort();
            shopType = stream.readByte();
        }
        
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
