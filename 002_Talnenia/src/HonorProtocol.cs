/*
 * Defines the request and response for the dialog that offers more honor battle attempts. The
 * request writes the menu id and battle type. The response reads either the offer (count, price
 * and currency) or an error code, chosen by Opt().
 */
using Talnenia.Net;

//购买战斗次数弹框请求
public class HonorBattleBuyConfirmRequest : Protocol
{
	public int menuId;										//菜单Id
    public byte battleType;  //活动类型  51:荣誉战斗1V1  53:荣誉战斗3V3   2:荣誉战斗穆罗克
	
	public HonorBattleBuyConfirmRequest(){}

	public override ushort MessageId()
	{
		return 10004;
	}

    /// <summary>
    /// Writes menuId as an int and then battleType as a byte. This field order is the wire layout.
    /// </summary>
    public override byte[] toBytes()
	{
		FieldStream __stream__ = new FieldStream();
        __stream__.writeInt(menuId);
        __stream__.writeByte(battleType);
		return __stream__.toBytes();
	}
	
	public  override int parseBytes(byte[] bytes, int begin)	{ return 0 ;}
}
//购买战斗次数弹框响应
public class HonorBattleBuyConfirmResponse : Protocol
{
	public short msgCode;
	public byte buyCount;
	public int coin;
    public byte coinType;   
	
	public HonorBattleBuyConfirmResponse(){}
	
	public override ushort MessageId()
	{
		return 10005;
	}

    public override int parseBytes(byte[] bytes, int begin)
	{
		if (bytes == null)
			return 0;
		FieldStream __stream__ = new FieldStream(bytes, 0);
		// When Opt() is 0 the body holds buyCount, coin and coinType in that order. Otherwise only
		// a short msgCode follows, and the other fields keep their defaults.
		if (Opt()==0)
		{
            buyCount = __stream__.readByte();
			coin = __stream__.readInt();
            coinType = __stream__.readByte();
		}
		else
		{
			msgCode = __stream__.readShort();
		}
		// Returns the number of bytes consumed, counted from index 0.
		return __stream__.currentPos();
	}
	
	public  override byte[] toBytes(){
		FieldStream __stream__ = new FieldStream();
		return __stream__.toBytes();
	}
	
}
