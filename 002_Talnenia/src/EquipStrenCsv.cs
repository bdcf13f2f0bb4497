/*
 * On the first init call, builds a map from attribute text id to each positive attribute column of
 * an equipment-strengthen row, matching field names against ItemManager's attrMap.
 */
using System;
using System.Reflection;

//装备强化相关csv
public class EquipStrenCsv : EquipStrenCsvRaw
{
	public ADictionary<int, int> attrMap;
	/// <summary>
	/// Set false after the first call, so attrMap is built once.
	/// </summary>
	private bool canInit = true;
	
	public EquipStrenCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			this.attrMap = new ADictionary<int, int> ();
			System.Type type = typeof(EquipStrenCsv);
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
