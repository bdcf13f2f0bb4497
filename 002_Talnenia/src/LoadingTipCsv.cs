//加载提示相关csv
public class LoadingTipCsv : LoadingTipCsvRaw
{
	public string tipsTextLang = string.Empty;
	/// <summary>
	/// Cleared inside the if, so only the first init call looks up tipsText.
	/// </summary>
	private bool canInit = true;
	
	public LoadingTipCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.tipsTextLang = ItemManager.getInstance.getLanguageText (this.tipsText);
			this.canInit = false;
		}
	}
}
