/*
 * Builds attrMap once from the row's positive attribute columns, matched by field name against
 * ItemManager's attrMap. A non-null attrMap marks the work as done.
 */
using System;
using System.Reflection;

public class MountStarCsv : MountStarCsvRaw
{
	public ADictionary<int, int> attrMap;
		
	public MountStarCsv ()
	{
	}
	
	public void init ()
	{
		if (this.attrMap == null) {
			this.attrMap = new ADictionary<int, int> ();
			System.Type type = typeof(MountStarCsv);
			foreach (FieldInfo fi in type.GetFields()) {
				if (ItemManager.getInstance.attrMap.ContainsKey (fi.Name)) {
					AttrCsv attrCsv = ItemManager.getInstance.attrMap [fi.Name];
					if (fi.GetValue (this) != null && (int)fi.GetValue (this) > 0) {
						this.attrMap.Add (attrCsv.attrText, (int)fi.GetValue (this));
					}
				}
			}
		}
	}
}
