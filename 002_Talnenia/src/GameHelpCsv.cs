/*
 * Resolves a help row's linked open-function description, icon and level text through
 * ItemManager's maps, and parses its item list into a map, all on the first init call.
 */
using System;
using System.Collections.Generic;

//游戏帮助
public class GameHelpCsv : GameHelpCsvRaw
{
	private bool isInit = false;	
	public string openFunDesc = string.Empty;
	public string openLvDesc = string.Empty;
	public string openFunIcon = string.Empty;
	public Dictionary<int, int> gameHelpItems = new Dictionary<int, int>();

		
	public GameHelpCsv()
	{
		
	}
	
	public void init( )
	{		
		if(!isInit){
			openFunDesc = ItemManager.getInstance.languageMap[ItemManager.getInstance.openFunMap[this.gameHelpOpenFun].openFunDesc];
			openLvDesc = ItemManager.getInstance.languageMap[this.gameHelpDescOpen];
			openFunIcon = ItemManager.getInstance.openFunMap[this.gameHelpOpenFun].openFunIcon;
			
			// Example: "1001,2;1002,5" gives {1001:2, 1002:5}; a repeated item id makes
			// Dictionary.Add throw.
			foreach(string itemValue in this.gameHelpItem.Split(';')){	//item,num
				string[] value = itemValue.Split(',');
				this.gameHelpItems.Add(int.Parse(value[0]),int.Parse(value[1]));
			}
			this.isInit = true;
		}
	}
	
}
