//充值相关csv
public class PayCsv : PayCsvRaw
{
	public string packageNameLang;
	public string packageDescLang;
	public string packageDescFirstLang;
	/// <summary>
	/// Set false after the first init, so the package texts are looked up once and kept.
	/// </summary>
	private bool canInit = true;
	
	public PayCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.packageNameLang = ItemManager.getInstance.getLanguageText (this.packageName);
			this.packageDescLang = ItemManager.getInstance.getLanguageText (this.packageDesc);
			// A zero or negative packageDescFirst skips the lookup, leaving packageDescFirstLang
			// null.
			if (this.packageDescFirst > 0) {
				this.packageDescFirstLang = ItemManager.getInstance.getLanguageText (this.packageDescFirst);
			}
		}
		this.canInit = false;
	}
}
