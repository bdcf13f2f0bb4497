/*
 * Builds the single-item buy request (id 5906): shop type, tab label, item id and count, written
 * in that order.
 */
using System;

using Talnenia.Net;

/// <summary>
/// 5906 商城购买物品请求
/// </summary>
public class MallItemBuyRequest : Protocol
{
    public byte shopType;
    public byte labelId;
    public int itemId;
    public Int16 count;

	public MallItemBuyRequest()
	{
        
	}

    public override ushort MessageId()
    {
        return 5906;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        // Wire layout is byte, byte, 4-byte int, 2-byte short, eight bytes in all.
        stream.writeByte(shopType);
        stream.writeByte(labelId);
        stream.writeInt(itemId);
        stream.writeShort(count);
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
