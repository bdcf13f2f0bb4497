/*
 * A response that always reads msgCode; when Opt() is 0 it also reads honor as an int and
 * rewardNum as a short.
 */
using Talnenia.Net;


public class HonorGetRewardResponse : Protocol
{

    public short msgCode;//0:领取奖励成功，2:响应参数错误
	public int honor;// opt = 0时 获取的荣誉
	public short rewardNum;// opt = 0时 日常奖励个数
	public HonorGetRewardResponse():base()
	{
	}

    public override ushort MessageId()
	{
		return 12809;
	}
	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		// Reading starts at offset 0 of bytes, and begin is not used.
		FieldStream __field_stream = new FieldStream(bytes, 0);
		if(this.Opt() == 0)
		{
			this.msgCode = __field_stream.readShort();
			this.honor = __field_stream.readInt();
			this.rewardNum = __field_stream.readShort();
		} else {
			// For any other Opt() value only msgCode is present.
			this.msgCode = __field_stream.readShort();
		}
		return __field_stream.currentPos();
	}

	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		
		return __field_stream.toBytes();
	}
}
