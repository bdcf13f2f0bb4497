//首冲大礼包相关csv
public class AutoShopCsv : AutoShopCsvRaw
{
	public int name;  //名字
	public string nameLang;     //中文显示
	
	public AutoShopCsv ()
	{
	}
	
	public void init ()
	{
		// A name of zero or less leaves nameLang null; there is no once-only guard, so each call
		// repeats the lookup.
		if (this.name > 0) {
			this.nameLang = ItemManager.getInstance.getLanguageText (this.name);
		}
	}
}
