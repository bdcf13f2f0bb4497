//战斗状态表格	
public class BattleBuffCsv : BattleBuffCsvRaw
{
	public string battleBuffNameLang;
	public string battleBuffDescLang;
	/// <summary>
	/// Set false after the first init, so name and description are looked up once and the first
	/// texts are kept.
	/// </summary>
	private bool canInit = true;
	
	public BattleBuffCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.battleBuffNameLang = ItemManager.getInstance.getLanguageText (this.battleBuffName);
			this.battleBuffDescLang = ItemManager.getInstance.getLanguageText (this.battleBuffDesc);
		}
		this.canInit = false;
	}
}
