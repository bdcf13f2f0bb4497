/*
 * Defines the honor-shop refresh message pair. The request writes its two byte fields, flag then
 * shopType, into a FieldStream, and the response decodes one Message, the failure reason, from the
 * received bytes.
 */
using System;
using Talnenia.Net;

public class HonorShopRefreshRequest : Talnenia.Net.Protocol
{
    public byte flag;
    public byte shopType;

    public HonorShopRefreshRequest()
    {
    }
    public override UInt16 MessageId()
    {
        return 5912;
    }
    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        // flag is written before shopType, and swapping these writes changes the byte layout of
        // the message.
        stream.writeByte(flag);
        stream.writeByte(shopType);
        return stream.toBytes();

    }
    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class HonorShopRefreshResponse : Talnenia.Net.Protocol
{
    public Message msgData;           //失败原因

    public HonorShopRefreshResponse()
    {
    }
    public override UInt16 MessageId()
    {
        return 5913;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            // On null input nothing is read, and msgData stays null.
            return 0;
        }
        FieldStream stream = new FieldStream(bytes, 0);

        msgData = new Message();
        msgData.parserBytes(stream);
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
