/// <summary>
/// Fills four localized text fields from the chapter row's text ids through ItemManager's
/// getLanguageText, only on the first init call.
/// </summary>
public class ChapterCsv : ChapterCsvRaw
{
	public string chapterDescOpenLang;
	public string chapterTitleLang;
	public string chapterNameLang;
	public string chapterDescLang;
	/// <summary>
	/// Set false after the first call, so later calls leave the texts unchanged.
	/// </summary>
	private bool canInit = true;
	
	public ChapterCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.chapterDescOpenLang = ItemManager.getInstance.getLanguageText (this.chapterDescOpen);
			this.chapterTitleLang = ItemManager.getInstance.getLanguageText (this.chapterTitle);
			this.chapterNameLang = ItemManager.getInstance.getLanguageText (this.chapterName);
			this.chapterDescLang = ItemManager.getInstance.getLanguageText (this.chapterDesc);
		}
		this.canInit = false;
	}
}
