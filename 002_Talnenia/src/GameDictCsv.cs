//描述相关csv
public class GameDictCsv : GameDictCsvRaw
{
	public string gameDictTextLang;
	
	public GameDictCsv ()
	{
	}
	
	public void init()
	{
		// No once-only guard: every call repeats the language lookup.
		this.gameDictTextLang = ItemManager.getInstance.getLanguageText(gameDictText);
	}
}
