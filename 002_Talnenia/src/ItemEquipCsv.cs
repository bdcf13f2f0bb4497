/*
 * Gives an equipment row its localized profession text and a map from attribute text id to value.
 * init builds both once, finding the positive attribute columns by reflection.
 */
using System;
using System.Reflection;

//装备物品相关csv
public class ItemEquipCsv : EquipCsvRaw
{
	public string equipProfLang;
	public ADictionary<int, int> attrMap;
	private bool canInit = true;
	
	public ItemEquipCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.equipProfLang = ItemManager.getInstance.gameDictMap.getValue ("equipProf", "gameDictMap1").getValue (this.equipProf, "gameDictMap2");
			this.attrMap = new ADictionary<int, int> ();
			System.Type type = typeof(ItemEquipCsv);
			foreach (FieldInfo fi in type.GetFields()) {
				if (ItemManager.getInstance.attrMap.ContainsKey (fi.Name)) {
					AttrCsv attrCsv = ItemManager.getInstance.attrMap [fi.Name];
					// Matched fields must be ints, as the value is unboxed with (int).
					if (fi.GetValue (this) != null && (int)fi.GetValue (this) > 0) {
						this.attrMap.Add (attrCsv.attrText, (int)fi.GetValue (this));
					}
				}
			}
		}
		this.canInit = false;
	}
}
