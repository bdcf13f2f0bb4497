/// <summary>
/// Resolves an extra-equipment row's colour text through the two-level gameDictMap and its
/// description through the language table, once per instance.
/// </summary>
public class EquipExtraCsv : EquipExtraCsvRaw
{
	public string equipExtraColorLang;
	public string equipExtraDescLang;
	private bool canInit = true;
	
	public EquipExtraCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.equipExtraColorLang = ItemManager.getInstance.gameDictMap.getValue ("equipExtraColor", "gameDictMap1").getValue (this.equipExtraColor, "gameDictMap2");
			this.equipExtraDescLang = ItemManager.getInstance.getLanguageText (this.equipExtraDesc);
			this.canInit = false;
		}
	}
}
