//充值奖励
public class PayRewardCsv : PayRewardCsvRaw
{
	public string payRewardDescLang;
	/// <summary>
	/// Set false after the first init, so the description is looked up once.
	/// </summary>
	private bool canInit = true;
	
	public PayRewardCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.payRewardDescLang = ItemManager.getInstance.getLanguageText (this.payRewardDesc);
		}
		this.canInit = false;
	}
}
