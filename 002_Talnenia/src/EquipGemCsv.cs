/*
 * On the first init call, copies each public field whose name is a key in ItemManager's attrMap
 * and whose int value is positive into attrMap, keyed by that attribute's attrText.
 */
using System;
using System.Reflection;

//装备宝石相关csv
public class EquipGemCsv : GemCsvRaw
{
	public ADictionary<int, int> attrMap;
	private bool canInit = true;
	
	public EquipGemCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.attrMap = new ADictionary<int, int> ();
			System.Type type = typeof(EquipGemCsv);
			foreach (FieldInfo fi in type.GetFields()) {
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
