/*
 * Decodes the activity list reply 13825: one count byte, then that many ActivityInfo records read
 * one after another from the same stream. ActivityListInfo pairs a record with its CSV row and a
 * level type.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;


using UnityEngine;

namespace Talnenia.Net
{
/// <summary>
/// Fixed record layout: int id, byte state, int curNum, int maxNum, int price, byte buyNum, byte
/// maxBuyNum. The fields are read in this order, so it must match the sender's order.
/// </summary>
public class ActivityInfo : Parserable
{
	public int id;
	public byte state;
	public int curNum;
	public int maxNum;
	public int price;
	public byte buyNum;
	public byte maxBuyNum;
	override public void parserBytes(FieldStream stream)
	{
        id = stream.readInt();
        state = stream.readByte();
        curNum = stream.readInt();
        maxNum = stream.readInt();
        price = stream.readInt();
        buyNum = stream.readByte();
        maxBuyNum = stream.readByte();
	}

	override public void toBytes(FieldStream stream)
	{
	}

}

[Serializable]
public class ActivityListResponse : Protocol
{
	/** 活动种类数，暂时固定为2，即前2个活动默认为市井（精英）活动挑战次数和限时挑战次数 */
	public byte activityCount;
    public List<ActivityInfo> mActivityInfo = new List<ActivityInfo>();

    public ActivityListResponse()
    {
    }



    override public ushort MessageId()
    {
        return 13825;
    }

    override public byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        stream.writeByte(activityCount);
        // mActivityInfo must hold at least activityCount entries, or the indexer throws.
        for (byte n13 = 0; n13 < activityCount; ++n13)
        {
            mActivityInfo[n13].toBytes(stream);
        }

        return stream.toBytes(); ;
    }

    override public int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null) return 0;

        FieldStream stream = new FieldStream(bytes);
        // A count of 0 leaves the list empty. Records are appended without clearing, so parsing
        // twice into one instance keeps the earlier entries.
        activityCount = stream.readByte();
        for (short n14 = 0; n14 < activityCount; ++n14)
        {
            ActivityInfo info = new ActivityInfo();
            info.parserBytes(stream);
            mActivityInfo.Add(info);
        }

        return stream.currentPos();
    }


}


}

/// <summary>
/// Holder that stores the server record, the CSV row and the level type together, as passed to the
/// constructor.
/// </summary>
public class ActivityListInfo
{
    public ActivityCsv csvInfo;
    public int levelType;
    public ActivityInfo buyInfo;
    public ActivityListInfo(ActivityInfo buyInfo_, ActivityCsv csvInfo_,int levelType_)
    {
        this.buyInfo = buyInfo_;
        this.csvInfo = csvInfo_;
        this.levelType = levelType_;
    }
}
