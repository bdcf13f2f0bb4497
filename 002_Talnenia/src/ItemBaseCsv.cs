//所有物品的公共属性
public class ItemBaseCsv : ItemCsvRaw
{
	public string itemNameLang;
	public string itemTypeLang;
	public string itemColorLang;
	public string itemBindLang;
	public string itemDescLang;
	/// <summary>
	/// Cleared at the end of the first init, so later calls do no new lookups.
	/// </summary>
	private bool canInit = true;

	public ItemBaseCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.itemNameLang = ItemManager.getInstance.getLanguageText (this.itemName);
			// Type and colour use a two-step gameDictMap lookup: the outer key is the column name,
			// and the inner key is this row's value.
			this.itemTypeLang = ItemManager.getInstance.gameDictMap.getValue ("itemType", "gameDictMap1").getValue (this.itemType, "gameDictMap2");
			this.itemColorLang = ItemManager.getInstance.gameDictMap.getValue ("itemColor", "gameDictMap1").getValue (this.itemColor, "gameDictMap2");
			this.itemDescLang = ItemManager.getInstance.getLanguageText (this.itemDesc);
			this.canInit = false;
		}
	}
}
