/*
 * Builds cost and attribute lookups for one equipment-star row the first time init runs, guarded
 * by canInit. The baptize string becomes a base map, and each of equipExtraLockNum extra locks
 * gets a copy with one surcharge from the equipExtraLockCost config added. The inherit string
 * becomes its own map, and positive int columns matched by name in ItemManager's attrMap fill
 * attrMap.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

//装备星级相关csv
public class EquipStarCsv : EquipStarCsvRaw
{
	public string equipStarLang;
	public ADictionary<int, int> attrMap;
	/// <summary>
	/// Holds the base cost first when equipBaptizeCost is non-empty; otherwise the extra-lock maps
	/// start at index 0.
	/// </summary>
	public List<Dictionary<int, int>> equipBaptizeCostList = new List<Dictionary<int, int>>();
	public Dictionary<int, int> equipInheritCostMap = new Dictionary<int, int>();
	private bool canInit = true;
	
	public EquipStarCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			Dictionary<int, int> equipBaptizeCostMap = new Dictionary<int, int>();
			if (this.equipBaptizeCost != null && this.equipBaptizeCost.Length > 0) {
				foreach (string item in this.equipBaptizeCost.Split(';')) {
					string[] itemKV = item.Split(',');
					equipBaptizeCostMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
				}
				this.equipBaptizeCostList.Add (equipBaptizeCostMap);
			}
			if (this.equipExtraLockNum > 0) {
				string[] equipExtraLockCostItems = ItemManager.getInstance.gameConfigMap.getValue ("equipExtraLockCost", "gameConfigMap").gameConfigValue.Split(';');
				// Surcharges are not cumulative: base "2,8" with config "2,4;3,1" gives {2:12}
				// then {2:8, 3:1}. Fewer config entries than equipExtraLockNum would overrun the
				// array.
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
			System.Type type = typeof(EquipStarCsv);
			foreach (FieldInfo fi in type.GetFields()) {
				if (ItemManager.getInstance.attrMap.ContainsKey (fi.Name)) {
					AttrCsv attrCsv = ItemManager.getInstance.attrMap [fi.Name];
					// Unboxing with (int) means a matched field must be an int; values of zero or
					// below are left out.
					if (fi.GetValue (this) != null && (int)fi.GetValue (this) > 0) {
						this.attrMap.Add (attrCsv.attrText, (int)fi.GetValue (this));
					}
				}
			}
		}
		this.canInit = false;
	}
}
