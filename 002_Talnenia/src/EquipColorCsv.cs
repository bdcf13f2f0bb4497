/*
 * Turns one equipment-colour row into lookup structures on the first init call. It parses the
 * baptize cost into a base map and derives one cost map per extra lock from the equipExtraLockCost
 * game config entry. It also parses the inherit cost and gathers positive attribute columns into
 * attrMap by reflection. ItemManager.getInstance must already hold gameConfigMap and attrMap,
 * since init reads both.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

//装备颜色相关csv
public class EquipColorCsv : EquipColorCsvRaw
{
	public string equipColorLang;
	public ADictionary<int, int> attrMap;
	/// <summary>
	/// Index 0 is the base baptize cost when equipBaptizeCost is non-empty; each later entry is a
	/// copy of that base plus one extra lock's surcharge.
	/// </summary>
	public List<Dictionary<int, int>> equipBaptizeCostList = new List<Dictionary<int, int>> ();
	public Dictionary<int, int> equipInheritCostMap = new Dictionary<int, int> ();
	private bool canInit = true;

	public EquipColorCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			Dictionary<int, int> equipBaptizeCostMap = new Dictionary<int,int> ();
			if (this.equipBaptizeCost != null && this.equipBaptizeCost.Length > 0) {
				foreach (string item in this.equipBaptizeCost.Split(';')) {
					string[] itemKV = item.Split(',');
					equipBaptizeCostMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
				}
				this.equipBaptizeCostList.Add (equipBaptizeCostMap);
			}
			if (this.equipExtraLockNum > 0) {
				string[] equipExtraLockCostItems = ItemManager.getInstance.gameConfigMap.getValue ("equipExtraLockCost", "gameConfigMap").gameConfigValue.Split(';');
				// Each copy gets only its own config entry: base "1,10", config "1,5;2,3" and
				// equipExtraLockNum 2 give [{1:10}, {1:15}, {1:10, 2:3}]. The config needs at
				// least equipExtraLockNum entries.
				for (int i = 0; i < this.equipExtraLockNum; i++) {
					Dictionary<int, int> costClone = new Dictionary<int, int> ();
					foreach (var item in equipBaptizeCostMap) {
						costClone.Add (item.Key, item.Value);
					}
					string[] equipExtraLockCostItem = equipExtraLockCostItems [i].Split(',');
					int costKey = int.Parse (equipExtraLockCostItem [0]);
					int costValue = int.Parse (equipExtraLockCostItem [1]);
					if (costClone.ContainsKey (costKey)) {
						costClone [costKey] = costClone [costKey] + costValue;
					} else {
						costClone.Add (costKey, costValue);
					}
					this.equipBaptizeCostList.Add (costClone);
				}
			}
			if (this.equipInheritCost != null && this.equipInheritCost.Length > 0) {
				foreach (string item in this.equipInheritCost.Split(';')) {
					string[] itemKV = item.Split(',');
					this.equipInheritCostMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
				}
			}
			
			this.attrMap = new ADictionary<int, int> ();
			System.Type type = typeof(EquipColorCsv);
			foreach (FieldInfo fi in type.GetFields()) {
				if (ItemManager.getInstance.attrMap.ContainsKey (fi.Name)) {
					AttrCsv attrCsv = ItemManager.getInstance.attrMap [fi.Name];
					// A matched field must be an int, because its boxed value is unboxed with
					// (int); zero and negative values are skipped.
					if (fi.GetValue (this) != null && (int)fi.GetValue (this) > 0) {
						this.attrMap.Add (attrCsv.attrText, (int)fi.GetValue (this));
					}
				}
			}
		}
		this.canInit = false;
	}
}
