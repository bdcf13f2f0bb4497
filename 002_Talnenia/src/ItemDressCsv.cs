/// <summary>
/// Adds localized profession text, a parsed renewal price map and an attribute map to a dress row,
/// filled once by init.
/// </summary>
public class ItemDressCsv : DressCsvRaw
{
	public string dressProfLang;
	public ADictionary<int, int> attrMap;
	public System.Collections.Generic.Dictionary<int, int> dressRenewPriceMap = new System.Collections.Generic.Dictionary<int, int>();
	private bool canInit = true;
	
	public ItemDressCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.dressProfLang = ItemManager.getInstance.gameDictMap.getValue ("dressProf", "gameDictMap1").getValue (this.dressProf, "gameDictMap2");
			// RemoveEmptyEntries drops blanks, so "1,100;7,300;" gives {1:100, 7:300} and an empty
			// string gives no entries.
			foreach (string priceString in this.dressRenewPrice.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)) {
				string[] priceArray = priceString.Split(',');
				this.dressRenewPriceMap.Add (int.Parse (priceArray [0]), int.Parse (priceArray [1]));
			}
			
			this.attrMap = new ADictionary<int, int> ();
			System.Type type = typeof(ItemDressCsv);
			// GetFields also returns public fields inherited from DressCsvRaw, so columns such as
			// dressHp are candidates for matching ItemManager's attrMap keys.
			foreach (System.Reflection.FieldInfo fi in type.GetFields()) {
				if (ItemManager.getInstance.attrMap.ContainsKey (fi.Name)) {
					AttrCsv attrCsv = ItemManager.getInstance.attrMap [fi.Name];
					if (fi.GetValue (this) != null && (int)fi.GetValue (this) > 0) {
						this.attrMap.Add (attrCsv.attrText, (int)fi.GetValue (this));
					}
				}
			}
		}
		this.canInit = false;
	}
}
