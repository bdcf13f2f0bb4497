/*
 * Holds one daily reward entry and fills it from a shared FieldStream by reading a short, an int
 * and a byte in that order.
 */
using Talnenia.Net;


//封装每日荣誉奖励信息
public class DailyRewardEntity : Parserable
{
	public short needWinNumber;     //多少次1v1胜利之后可以获得奖励
	public int honorValue;         //奖励荣誉值
	public byte isReceive;         //1:可领取 0：不可领取
	public DailyRewardEntity():base()
	{
	}

	public override void parserBytes(FieldStream stream)
	{
		this.needWinNumber = stream.readShort();
		this.honorValue = stream.readInt();
		this.isReceive = stream.readByte();
	}

	public override void toBytes(FieldStream stream)
	{
	}

}
