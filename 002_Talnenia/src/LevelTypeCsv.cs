//关卡类型csv
public class LevelTypeCsv : LevelTypeCsvRaw
{
    /// <summary>
    /// How a battle of this level type may be left (the quit button's tag): not at all, a common
    /// leave, leaving a dungeon level (counts as a result), leaving an activity.
    /// </summary>
    public enum QuitMode
    {
        NOBODY = 0,
        COMMOM = 1,
        GUANQIA = 2,
        HUODONG = 3,
    }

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
