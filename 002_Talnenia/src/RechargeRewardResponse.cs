/*
 * Decodes the server's recharge reward list: an int running total, a one-byte record count, then
 * that many RechargeRewardInfo records read back to back from the same stream. Each record is an
 * int id, a state byte, a one-byte item count and one int pair per item. Neither class writes any
 * bytes.
 */
using System.Collections.Generic;
using Talnenia.Net;
public class RechargeRewardInfo : Parserable
{
    /// <summary>
    /// The state byte: not reached yet, reached and waiting to be taken, taken.
    /// </summary>
    public enum RewardGotState
    {
        NotGot = 0,
        CanGot = 1,
        Got = 2,
    }

    public int id;
    public byte state;
    public int[] itemId;
    public int[] itemNum;
    public override void parserBytes(FieldStream stream)
    { 
        id = stream.readInt();
        state = stream.readByte();
        // Item id and count are interleaved per item, so with len 2 the reads go id0, num0, id1,
        // num1; a byte count caps items at 255.
        byte len = stream.readByte();
        itemId = new int[len];
        itemNum = new int[len];
        for (int i = 0; i < len; i++)
        {
            itemId[i] = stream.readInt();
            itemNum[i] = stream.readInt();
        } 
    }

    public override void toBytes(FieldStream stream)
    {
    }
}


public class RechargeRewardResponse : Protocol
{
    public int curAdd;
    public  List <RechargeRewardInfo> awardInfoList=new List<RechargeRewardInfo>();
    public override ushort MessageId()
    {
        return (ushort)MessageID.SC_RECHARGE_AWARD_RESPONSE;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if(bytes==null)
        {
            return 0;
        }
        FieldStream stream=new FieldStream(bytes,0);
        curAdd = stream.readInt();
        byte arrayLen= stream.readByte();
        // A byte count caps the list at 255 records per message.
        for(int i=0;i<arrayLen;i++)
        {
            RechargeRewardInfo  info=new RechargeRewardInfo();
            info.parserBytes(stream);
            // awardInfoList is created with the object and only appended to, so parsing twice into
            // one instance keeps the earlier entries.
            awardInfoList.Add(info);
        }
        return stream.currentPos(); 
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
}
