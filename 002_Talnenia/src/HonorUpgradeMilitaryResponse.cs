/*
 * A response to the military upgrade request, in which Opt() decides which fields are present.
 * When Opt() is 0 it reads msgCode and then the new rank state, including a count-prefixed
 * property map. When Opt() is 1 it reads only msgCode, and when Opt() is 2 it reads msgCode and
 * the param string. For any other Opt() value nothing is read and all fields keep their defaults.
 */
using System;
using Talnenia.Net;
using System.Collections.Generic;


public class HonorUpgradeMilitaryResponse : Protocol
{

	public short msgCode;                    //0:升级成功   1：不能升级 ， 2：响应参数错误
	public String param;                      //1：不能升级时表示玩家等级不够，2：表示荣誉值不够（服务器返回国际化的参数就行）
	public int militaryRankId;              // 军衔等级ID
	public String militaryRankName;              // 军衔等级名称
	public short militaryRankLevel;             // 玩家军衔等级显示
	public String militarySmallIcon;             // 玩家军衔的小图标
	public int honor;                      // 玩家的荣誉值
	public byte propNumber;                // 属性的个数
	public Dictionary<byte, int>  propList = new System.Collections.Generic.Dictionary<byte, int>();           // 玩家对应的属性
	public byte isHightest;                // 是否是最高等级,1 表示不是最高等级，2表示最高等级
	public int upLvlNeedHonor;             // 升级或维持军衔等级所需要的荣誉
	public int upLvlNeedRank;              // 升级或维持军衔等级所需要的玩家等级
	public HonorUpgradeMilitaryResponse():base()
    {
    }

    public override ushort MessageId()
	{
		return 12807;
	}
	public override int parseBytes(byte[] bytes, int begin)
	{
		if(bytes == null)
	 	{
			return 0;
		}
		FieldStream this_stream = new FieldStream(bytes, 0);
		if(this.Opt() == 0)
		{
			this.msgCode = this_stream.readShort();
			this.militaryRankId = this_stream.readInt();
			this.militaryRankName = this_stream.readString();
			this.militaryRankLevel = this_stream.readShort();
			this.militarySmallIcon = this_stream.readString();
			this.honor = this_stream.readInt();
			this.propNumber = this_stream.readByte();

			// A property key that appears twice makes Dictionary.Add throw.
			for(int __i = 0; __i < propNumber; __i++)
			{
				byte __key = this_stream.readByte();
				int __value = this_stream.readInt();
				propList.Add(__key, __value);
			}
			this.isHightest = this_stream.readByte();
			this.upLvlNeedHonor = this_stream.readInt();
			this.upLvlNeedRank = this_stream.readInt();
		}
		else if(this.Opt() == 1){
			// Only msgCode is present for this option.
			msgCode = this_stream.readShort();
		}
		else if(this.Opt() == 2){
			// param is read only in this branch; for the other options it stays null.
			msgCode = this_stream.readShort();
			param = this_stream.readString();
		}
		return this_stream.currentPos();
	}
	
	public override byte[] toBytes()
	{
		FieldStream __field_stream = new FieldStream();
		
		return __field_stream.toBytes();
	}
}
