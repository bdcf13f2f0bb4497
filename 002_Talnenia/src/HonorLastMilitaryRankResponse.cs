/*
 * A response that reads the player's own rank and then a count-prefixed list of rank entries, but
 * only when Opt() is 0. The UI rank page reads rank and rankList from it for the last-season tab.
 */
using Talnenia.Net;
using System.Collections.Generic;


public class HonorLastMilitaryRankResponse : Protocol
{

	public short rank;                                                //玩家自己的排行
	public short thisSeasonRankNumber;                                //本赛季军衔等级排行个数
	public List<HonorMilitaryRankEntity>  rankList = new System.Collections.Generic.List<HonorMilitaryRankEntity> ();                //本赛季上榜名单的信息
	public HonorLastMilitaryRankResponse():base()
	{
	}

	public override ushort MessageId()
	{
		return 12805;
	}
	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream __field_stream = new FieldStream(bytes, 0);
		if(Opt() == 0){
			rank = __field_stream.readShort();

			thisSeasonRankNumber = __field_stream.readShort();
			// The short count decides how many entries are read; for example, 3 reads three
			// entries one after another. A count of 0 or less reads none, and each entry is
			// appended to the list created at construction.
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
