//邮件相关csv
public class MailCsv : MailCsvRaw
{
	public string mailSenderLang;
	public string mailTitleLang;
	public string mailTextLang;
	/// <summary>
	/// Cleared after the first init, so later calls keep the sender, title and body texts already
	/// looked up.
	/// </summary>
	private bool canInit = true;
	
	public MailCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.mailSenderLang = ItemManager.getInstance.getLanguageText (this.mailSender);
			this.mailTitleLang = ItemManager.getInstance.getLanguageText (this.mailTitle);
			this.mailTextLang = ItemManager.getInstance.getLanguageText (this.mailText);
			this.canInit = false;
		}
	}
}
