//关卡相关csv
using System;
/// <summary>
/// Adds localized name and description plus a daily count and price parsed from levelDailyLimit.
/// </summary>
public class LevelCsv : LevelCsvRaw
{
	public string levelNameLang;
	public string levelDescLang;
	public int levelCount;     //每日剩余次数
	public int levelPrice;     //购买价格
	private bool canInit = true;
	
	public LevelCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.levelNameLang = ItemManager.getInstance.getLanguageText (this.levelName);
			this.levelDescLang = ItemManager.getInstance.getLanguageText (this.levelDesc);
			this.InitCount ();
		}
		this.canInit = false;
	}
	
	private void InitCount ()
	{
		if (!string.IsNullOrEmpty (this.levelDailyLimit)) {
			int index = 0;
			string[] limit = this.levelDailyLimit.Split(new char[] { ',' });
			foreach (string str in limit) {
				if (index == 0) {
					// Only the first token sets levelCount, and every later token overwrites
					// levelPrice: "3,50" gives 3 and 50, while "3,50,80" gives price 80. A token
					// that fails TryParse sets its field to 0.
					int.TryParse (str, out this.levelCount);
				} else {
					int.TryParse (str, out this.levelPrice);
				}
				
				index++;
			}
		}
	}
}
