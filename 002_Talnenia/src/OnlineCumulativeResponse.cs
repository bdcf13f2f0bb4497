/*
 * Parses a reply that holds a status byte and a counted list of reward items. These are read in
 * that order, and only when Opt() returns 0.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class OnlineCumulativeResponse : Protocol
{
    public byte status;
    public byte num;
    public List<OnlineRewardItem> mRewardItems = new List<OnlineRewardItem>();

    public OnlineCumulativeResponse()
    {

    }

    public override ushort MessageId()
    {
        return 13845;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;

        FieldStream stream = new FieldStream(bytes);

        if (this.Opt() == 0)
        {
            status = stream.readByte();
            num = stream.readByte();
            // Cleared before refilling so that a reused instance does not keep older items.
            // Because num is a byte, at most 255 items are read.
            mRewardItems.Clear();
            for (byte i = 0; i < num; i++)
            {
                OnlineRewardItem reward = new OnlineRewardItem();
                reward.parserBytes(stream);
                mRewardItems.Add(reward);
            }
        }

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
