/*
 * Message 4391 carrying the result of one exchange. parseBytes branches on the base class's Opt()
 * value. A result of 0 reads the gain, the crit image name and the four updated counts. Any other
 * value reads a Message instead and leaves the numeric fields as they were.
 */
using Talnenia.Net;

public class GoldExchangeResponse : Protocol
{
    public int   gainMoney; //获取到的铜钱值
    public string critImg;  //暴击图文件名

    public int curNum;      //当前点金次数
    public int maxNum;      //最大点金次数
    public int diamond;     //花费钻石
    public int money;       //获得铜钱

    public Message message;

    public GoldExchangeResponse()
    {
        Clear();
    }

    public void Clear()
    {

    }

    public override ushort MessageId()
    {
        return 4391;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream input = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            // These six reads must keep this order and these types; reading one int as a string
            // would shift every later field.
            gainMoney = input.readInt();
            critImg   = input.readString();
            curNum    = input.readInt();
            maxNum    = input.readInt();
            diamond   = input.readInt();
            money     = input.readInt();
        }
        else
        {
            message=new Message();
            message.parserBytes(input);
        }

        return input.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream output = new FieldStream();
        return output.toBytes();
    }
}
