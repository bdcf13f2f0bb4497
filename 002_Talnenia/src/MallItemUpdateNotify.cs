/*
 * Decodes the stock update notice (id 5910): when Opt() is 0 it reads a label byte, an item id int
 * and a remaining-count short.
 */
using System;

using Talnenia.Net;

/// <summary>
/// 5910 商品更新通知
/// </summary>
public class MallItemUpdateNotify : Protocol
{
    public byte labelId;
    public int itemId;
    public Int16 remainCount;

    public MallItemUpdateNotify()
    { 
        
    }

    public override UInt16 MessageId()
    {
        return 5910;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (null == bytes)
        {
            return 0;
        }
        // This message starts reading at begin, not at 0, so the returned position is measured
        // from that offset.
        FieldStream stream = new FieldStream(bytes, begin);

        if (Opt() == 0)
        {
            labelId = stream.readByte();
            itemId = stream.readInt();
            remainCount = stream.readShort();
        }

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
