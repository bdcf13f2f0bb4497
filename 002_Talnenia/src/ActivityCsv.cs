//活动相关csv
public class ActivityCsv : ActLevelCsvRaw
{
	//活动名称
	public string actLevelNameLang;
	//活动简介
	public string actLevelDescLang;
	//活动简介2
	public string actLevelDescOpenLang;
	//活动奖励显示
	public string actLevelRewardShowLang;
	/// <summary>
	/// Set false after the first init call, so the four language lookups run once and their texts
	/// are kept.
	/// </summary>
	private bool canInit = true;
	
	public ActivityCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			// Each Lang field takes the text for the matching int id column of ActLevelCsvRaw.
			this.actLevelNameLang = ItemManager.getInstance.getLanguageText (this.actLevelName);
			this.actLevelDescLang = ItemManager.getInstance.getLanguageText (this.actLevelDesc);
			this.actLevelDescOpenLang = ItemManager.getInstance.getLanguageText (this.actLevelDescOpen);
			this.actLevelRewardShowLang = ItemManager.getInstance.getLanguageText (this.actLevelRewardShow);
		}
		this.canInit = false;
	}
}
