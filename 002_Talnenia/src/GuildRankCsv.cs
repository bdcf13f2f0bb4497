//公会职位配置csv
public class GuildRankCsv : GuildRankCsvRaw
{
	public string guildRankeName;   //公会职位名称，从多语言表格里取
	
	public GuildRankCsv()
	{
		
	}
	
	public void init()
	{
		// A stored name doubles as the done flag, so later calls skip the lookup.
		if(this.guildRankeName==null){
			this.guildRankeName = ItemManager.getInstance.getLanguageText(this.guildRankTitle);
		}
	}			
}
