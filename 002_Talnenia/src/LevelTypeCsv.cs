//关卡类型csv
public class LevelTypeCsv : LevelTypeCsvRaw
{
	public string levelTypeNameLang;
	private bool canInit = true;
	
	public LevelTypeCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			// Looked up on the first call only.
			this.levelTypeNameLang = ItemManager.getInstance.getLanguageText (this.levelTypeName);
		}
		this.canInit = false;
	}
}
