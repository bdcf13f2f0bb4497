/*
 * Parses an equipment-set row on its first init call: member ids become equipGroupIdList, the
 * attribute string becomes equipGroupAttrMap, name and description are localized, and positive
 * attribute columns go into attrMap by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

//装备套装相关csv
public class EquipGroupCsv : EquipGroupCsvRaw
{
	public string equipGroupNameLang;
	public string equipGroupDescLang;
	public ADictionary<int,int> attrMap;
	public List<int> equipGroupIdList = new List<int>();
	public Dictionary<int,int> equipGroupAttrMap = new Dictionary<int, int>();
	/// <summary>
	/// Public, so other code can reset it; a rerun appends the ids again and re-adds existing keys,
	/// where Dictionary.Add throws.
	/// </summary>
	public bool canInit = true;
	
	public EquipGroupCsv ()
	{
	}
	
	public void init ()
	{
		if (this.canInit) {
			// Example: "101,102" gives [101, 102]; an attribute string "5,20;6,30" gives {5:20,
			// 6:30}.
			foreach (string str in this.equipGroupList.Split(',')) {
				this.equipGroupIdList.Add (int.Parse (str));
			}
			foreach (string item in this.equipGroupAttr.Split(';')) {
				string[] itemKV = item.Split(',');
				this.equipGroupAttrMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
			}
			this.equipGroupNameLang = ItemManager.getInstance.getLanguageText (this.equipGroupName);
			this.equipGroupDescLang = ItemManager.getInstance.getLanguageText (this.equipGroupDesc);

			this.attrMap = new ADictionary<int, int>();
			System.Type type = typeof(EquipGroupCsv);
			foreach( FieldInfo fi in type.GetFields() )
			{
				if( ItemManager.getInstance.attrMap.ContainsKey(fi.Name) )
				{
					AttrCsv attrCsv = ItemManager.getInstance.attrMap[fi.Name];
					if( fi.GetValue(this) != null && (int)fi.GetValue(this) > 0 )
					{
						this.attrMap.Add(attrCsv.attrText, (int)fi.GetValue(this));
					}
				}
			}
			this.canInit = false;
		}
	}
}
