/*
 * Declares item id constants for guild donations. For each donation row, parses three
 * "key,value;key,value" strings into cost, reward and income maps on the first init call.
 */
using System;
using System.Collections.Generic;
//公会捐献道具
public class GuildDonateItem{
	public const int badgeDonateCostType=3;//绑定钻石  特殊处理 使用代金券购买
	public const int PRESTIGE = 20100091;		//声望值,
	public const int FEATS = 20100092;		//功勋值
	
	public const int GUILDBADGE = 20100093;	//公会贡献值
}
public class GuildDonateCsv : GuildDonateCsvRaw
{
	private bool isInit = false;
	public int donateCostItemId;
	
	public Dictionary<int, int> donateCostMap = new Dictionary<int, int>();	//捐赠花费类型 - 花费数量
	public Dictionary<int, int> donateRewardMap = new Dictionary<int, int>();	//捐赠类型 - 奖励数
	public Dictionary<int, int> donateIncomeMap = new Dictionary<int, int>();	//捐赠类型 - 获取声望
	
	public GuildDonateCsv()
	{
		
	}

	public void init()
	{
		if(!isInit){
			foreach (string item in this.guildDonateCost.Split(';')) { //公会贡献花费类型
				string[] kv = item.Split(',');
				// Overwritten for each cost entry, so "3,100;5,20" leaves donateCostItemId 5 and
				// donateCostMap {3:100, 5:20}.
				this.donateCostItemId = int.Parse (kv [0]);
				donateCostMap.Add (this.donateCostItemId,int.Parse(kv [1]));
			}
			foreach (string item in this.guildDonateReward.Split(';')) { //公会贡献获得公会贡献数量
				string[] kv = item.Split(',');
				donateRewardMap.Add (int.Parse (kv [0]), int.Parse (kv [1]));
			}
			foreach (string item in this.guildDonateIncome.Split(';')) { //公会贡献获得声望数量
				string[] kv = item.Split(',');
				donateIncomeMap.Add (int.Parse (kv [0]), int.Parse (kv [1]));
			}
			// Set only after all three strings parse, so an exception leaves init able to run
			// again.
			this.isInit = true;
		}
	}			
}
