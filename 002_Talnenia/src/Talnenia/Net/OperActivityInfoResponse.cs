/*
 * Parses one activity's details, whose layout depends on a style byte that follows the activity
 * number and picture name. Style 1 carries description fields and a byte-counted list of
 * NormalOperInfo targets. Style 3 carries a single btnState byte. Style 5 carries the same
 * description fields and a list of ExchangeOperInfo targets. Each target reads its own reward list
 * through OperReward. The MFUI panels read actPic for their background, and MFUIEatOper also reads
 * btnState.
 */
namespace Talnenia.Net {
using System.Collections.Generic;



public class OperReward : Parserable
{
    public int itemId;
    public int itemNum;

    public OperReward()
    {

    }
    public override void toBytes(FieldStream stream)
    {

    }
    public override void parserBytes(FieldStream stream)
    {
        itemId = stream.readInt();
        itemNum = stream.readInt();
    }
}
public class ExchangeOperInfo : Parserable
{
    public byte targetId;
    public string actAimDesc = string.Empty;
    public int curJoinNum;
    public byte awardNum;
    public List<OperReward> exchangeItems = new List<OperReward>();

    /// <summary>
    /// Read right after the exchangeItems list, so it follows the awardNum items in the stream.
    /// </summary>
    public OperReward rewardItem = new OperReward();
    public byte isHideButton;
    public byte btnState;
    public string buttonName;

    public ExchangeOperInfo()
    {

    }
    public override void toBytes(FieldStream stream)
    {

    }
    public override void parserBytes(FieldStream stream)
    {
        targetId = stream.readByte();
        actAimDesc = stream.readString();
        curJoinNum = stream.readInt();
        awardNum = stream.readByte();
        exchangeItems.Clear();
        // awardNum is a byte, so 0 to 255 items are read. With 2, the loop reads four ints for the
        // two OperReward entries before rewardItem.
        for (byte i = 0; i < awardNum; i++)
        {
            OperReward operReward = new OperReward();
            operReward.parserBytes(stream);
            exchangeItems.Add(operReward);
        }
        rewardItem.parserBytes(stream);
        isHideButton = stream.readByte();
        btnState = stream.readByte();
        buttonName = stream.readString();
    }
}
public class NormalOperInfo : Parserable
{
    public byte targetId;
    public string actAimDesc = string.Empty;
    public int curPro;
    public int pro;
    public int curJoinNum;
    public byte awardNum;
    public List<OperReward> operRewards = new List<OperReward>();
    public byte isHideButton;
    public byte btnState;
    public string buttonName;

    /// <summary>
    /// Present in the stream only when btnState is 0; otherwise it keeps the 0 of a freshly built
    /// instance.
    /// </summary>
    public int skipTarget;

    public NormalOperInfo(){

    }
    public override void toBytes(FieldStream stream)
    {

    }
    public override void parserBytes(FieldStream stream)
    {
        targetId = stream.readByte();
        actAimDesc = stream.readString();
        curPro = stream.readInt();
        pro = stream.readInt();
        curJoinNum = stream.readInt();
        awardNum = stream.readByte();
        operRewards.Clear();
        for (byte i = 0; i < awardNum;i++ )
        {
            OperReward operReward = new OperReward();
            operReward.parserBytes(stream);
            operRewards.Add(operReward);
        }
        isHideButton = stream.readByte();
        btnState = stream.readByte();
        buttonName = stream.readString();
        // This conditional int follows buttonName, so it must stay the last read, or every later
        // target's fields would shift.
        if (btnState == 0)
        {
            skipTarget = stream.readInt();
        }
    }
}

public class OperActivityInfoResponse : Protocol {

    public int actBianhao;
    public byte style;
    public string actPic = string.Empty;
    public string actTime = string.Empty;
    public string actDesc = string.Empty;

    public int joinNum;
    public byte actTargetNum;
    public List<NormalOperInfo> normalOperInfoList = new List<NormalOperInfo>();


    public List<ExchangeOperInfo> exchangeInfoList = new List<ExchangeOperInfo>();

    /// <summary>
    /// Filled only for style 3. MFUIEatOper treats 0 as inactive and any other value as active.
    /// </summary>
    public byte btnState;

    public Message messageTip = new Message();
    public OperActivityInfoResponse() {
        
    }

    public override ushort MessageId()
    {
        return 13861;
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin) {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream stream = new FieldStream(bytes);
        if (this.Opt() == 0)
        {
            actBianhao = stream.readInt();
            actPic = stream.readString();
            // The style is read after actPic, so the picture name is set for every style. Values
            // other than 1, 3 and 5 read nothing further.
            style = stream.readByte();

            if (style == 1)
            {
                actTime = stream.readString();
                actDesc = stream.readString();
                joinNum = stream.readInt();
                actTargetNum = stream.readByte();
                // Cleared before refilling so that a reused instance does not append to the
                // previous targets. The style 5 list is not touched in this branch.
                normalOperInfoList.Clear();
                for (byte i = 0; i < actTargetNum; i++)
                {
                    NormalOperInfo normalOperInfo = new NormalOperInfo();
                    normalOperInfo.parserBytes(stream);
                    normalOperInfoList.Add(normalOperInfo);
                }
            }
            else if (style == 3)
            {
                btnState = stream.readByte();
            }
            else if (style == 5)
            {
                actTime = stream.readString();
                actDesc = stream.readString();
                joinNum = stream.readInt();
                actTargetNum = stream.readByte();

                exchangeInfoList.Clear();

                for (byte i = 0; i < actTargetNum; i++)
                {
                    ExchangeOperInfo exchangeOperInfo = new ExchangeOperInfo();
                    exchangeOperInfo.parserBytes(stream);
                    exchangeInfoList.Add(exchangeOperInfo);
                }
            }
        }
        else if (this.Opt() == 1)
        {
            // On Opt() 1 the payload is only a message; any other Opt() value reads nothing before
            // returning the position.
            messageTip.parserBytes(stream);
        }
        return stream.currentPos();
	}
}
}
