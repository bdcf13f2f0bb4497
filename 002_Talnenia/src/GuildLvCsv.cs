/*
 * Parses a guild level row's upgrade cost string into guildUpCostMap once, on the first init call.
 */
using System;
using System.Collections.Generic;

//公会升级表格
public class GuildLvCsv : GuildLvCsvRaw
{
	private bool isInit = false;		
	public Dictionary<int, int> guildUpCostMap = new Dictionary<int, int>();	//升级花费 声望值
	public void init()
	{
		if(isInit==false){
			foreach(string guildLevelData in this.guildUpgradeCost.Split(';')){	//升级花费，类型，数量
				string[] guildLevelArray = guildLevelData.Split(',');
				// Example: "1,500" gives {1:500}.
				this.guildUpCostMap.Add(int.Parse(guildLevelArray[0]),int.Parse(guildLevelArray[1]));
			}			
			this.isInit = true;
		}
	}			
}
