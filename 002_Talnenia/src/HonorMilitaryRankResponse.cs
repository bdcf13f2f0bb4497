/*
 * A response that, when Opt() is 0, reads the player's own rank, a flag byte and a count-prefixed
 * list of rank entries. The UI rank page reads all three for the current-season tab.
 */
using Talnenia.Net;
using System.Collections.Generic;


public class HonorMilitaryRankResponse : Protocol
{

	public short rank;                                            //玩家自己的排行
	public byte isHasPreSeasonRank;                               //是否有上个赛季的排行榜 0:没有 ， 1：有
	public short thisSeasonRankNumber;                            //本赛季军衔等级排行个数
	public List<HonorMilitaryRankEntity>  rankList = new System.Collections.Generic.List<HonorMilitaryRankEntity>();  //本赛季上榜名单的信息
	public HonorMilitaryRankResponse():base()
	{
	}

    public override ushort MessageId()
	{
		return 12803;
	}
	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream __field_stream = new FieldStream(bytes, 0);
		if(this.Opt() == 0){
			this.rank = __field_stream.readShort();
			// refreshScrollPan disables the last-season tab when this byte is 0 and enables it for
			// any other value.
			this.isHasPreSeasonRank = __field_stream.readByte();

			this.thisSeasonRankNumber = __field_stream.readShort();
			// Entries are appended to the list that already exists; the list is not cleared before
			// the loop.
			for(int __i = 0; __i < thisSeasonRankNumber; __i++)
			{
				HonorMilitaryRankEntity __parserVal = new HonorMilitaryRankEntity();
				__parserVal.parserBytes(__field_stream);
				rankList.Add(__parserVal);
			}
		}
		return __field_stream.currentPos();
	}

	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		
		return __field_stream.toBytes();
	}
}
