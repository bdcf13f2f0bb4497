/*
 * A response that carries the player's full military rank state, read in one fixed sequence and
 * only when Opt() is 0. The sequence is: rank fields, a count-prefixed property map, upgrade
 * fields, a count-prefixed daily reward list, a count-prefixed list of rank definitions and a
 * trailing int. Each count byte is read just before its items, so every field after it depends on
 * those counts being right. UIMilitaryPage.setData displays the name, level, rank, honor,
 * properties and upgrade fields from this object.
 */
using Talnenia.Net;
using System.Collections.Generic;


public class HonorMilitaryResponse : Protocol
{

	public int militaryRankId;                  // 军衔等级ID
	public string militaryRankName;                  // 军衔等级名称
	public short milytaryRankLevel;                 // 玩家军衔等级显示
	public int RANK;                           // 玩家等级显示
	public int honor;                          // 玩家的荣誉值
	public byte propNumber;                    // 属性的个数
	public Dictionary<byte, int>  propList = new System.Collections.Generic.Dictionary<byte, int>();               // 玩家对应的属性
	/// <summary>
	/// UIMilitaryPage treats only 1 as upgradable; any other value hides the upgrade panel.
	/// </summary>
	public byte isUpgrade;                     // 是否可以升级 , 1：可以 ， 2：不可以
	public int upLvlNeedHonor;                 // 升级所需要的荣誉
	public int upLvlNeedRank;                  // 升级所需要的玩家等级
	public short win1v1Num;                       // 今日1v1胜利次数
	public byte daily1V1RewardNumber;          // 每日胜利奖励有多少条数据
	public List<DailyRewardEntity>  rewardList = new System.Collections.Generic.List<DailyRewardEntity>();        // 每日胜利对应的信息
	public byte militaryRankNumbers;           // 军衔等级数量
	public List<MilitaryRankEntity>  militaryList = new System.Collections.Generic.List<MilitaryRankEntity>();    //军衔列表信息
    public int openRankListLvl;// 开启排行榜等级限制
	public HonorMilitaryResponse():base()
	{
	}

    public override ushort MessageId()
	{
		return 12801;
	}
	
	public  override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
		{
			return 0;
		}
		FieldStream __field_stream = new FieldStream(bytes, 0);
		if(this.Opt() == 0)
		{
			this.militaryRankId = __field_stream.readInt();
			this.militaryRankName = __field_stream.readString();
			this.milytaryRankLevel = __field_stream.readShort();
			this.RANK = __field_stream.readInt();
			this.honor = __field_stream.readInt();
			this.propNumber = __field_stream.readByte();
			// A property key that appears twice makes Dictionary.Add throw, which stops the parse.
			for(int __i = 0; __i < propNumber; __i++)
			{
				byte __key = __field_stream.readByte();
				int __value = __field_stream.readInt();
				propList.Add(__key, __value);
			}
			this.isUpgrade = __field_stream.readByte();
			this.upLvlNeedHonor = __field_stream.readInt();
			this.upLvlNeedRank = __field_stream.readInt();
			this.win1v1Num = __field_stream.readShort();
			this.daily1V1RewardNumber = __field_stream.readByte();

			// Each DailyRewardEntity reads its own three fields from the same stream, so the
			// position moves on by one entry each time.
			for(int __i = 0; __i < daily1V1RewardNumber; __i++)
			{
				DailyRewardEntity __parserVal = new DailyRewardEntity();
				__parserVal.parserBytes(__field_stream);
				rewardList.Add(__parserVal);
			}
			this.militaryRankNumbers = __field_stream.readByte();
			// Each MilitaryRankEntity reads its own count-prefixed property map, so how long an
			// entry is depends on its own count byte.
			for(int __i = 0;__i < militaryRankNumbers; __i++)
			{
				MilitaryRankEntity __parserVal = new MilitaryRankEntity();
				__parserVal.parserBytes(__field_stream);
				militaryList.Add(__parserVal);
			}
            // Read last, after all three variable-length lists have been read.
            this.openRankListLvl =__field_stream.readInt();

		}
		return __field_stream.currentPos();
	}

	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		
		return __field_stream.toBytes();
	}
}
