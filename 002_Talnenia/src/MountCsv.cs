/*
 * Turns one mount row into parsed collections on the first init call, using a null mountNameLang
 * as the not-done marker. Names come from the language table and the mountSeries dictionary. The
 * spall, city effect and battle effect strings become maps, and the skill list becomes ints.
 * String attribute columns found by reflection become int arrays in attrMap.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

//坐骑相关csv
public class MountCsv : MountCsvRaw
{
	public string mountNameLang;
	public string mountSeriesNameLang;
	public int spallId;
	public string[] mountMountingActionArray;
	public Dictionary<int, int> mountSpallMap = new Dictionary<int, int>();
	public List<int> mountSkillLists = new List<int>();
	public Dictionary<int, int> mountEffectCityMap = new Dictionary<int, int>();
	public Dictionary<int, int> mountEffectBattleMap = new Dictionary<int, int>();
	/// <summary>
	/// Replaced by a fresh map inside init.
	/// </summary>
	public ADictionary<int, int[]> attrMap = new ADictionary<int, int[]>();
	public MountCsv ()
	{
	}
	
	public void init ()
	{
		if (this.mountNameLang == null) {
			this.mountNameLang = ItemManager.getInstance.getLanguageText (this.mountName);
			this.mountSeriesNameLang = ItemManager.getInstance.gameDictMap.getValue ("mountSeries", "gameDictMap1").getValue (this.mountSeries, "gameDictMap2");
			foreach (string item in this.mountSpall.Split(';')) {
				string[] itemKV = item.Split(',');
				this.mountSpallMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
				// Overwritten per entry, so spallId ends as the key of the last spall entry.
				this.spallId = int.Parse(itemKV [0]);
			}
			foreach (string item in this.mountSkillList.Split(',')) {
				this.mountSkillLists.Add (int.Parse (item));
			}
			foreach (string item in this.mountEffectCity.Split(';')) {
				string[] itemKV = item.Split(',');
				this.mountEffectCityMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
			}
			foreach (string item in this.mountEffectBattle.Split(';')) {
				string[] itemKV = item.Split(',');
				this.mountEffectBattleMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
			}
			foreach(string item in this.mountMountingAction.Split(';')){
				// Each segment replaces the array, so "a,b;c,d" leaves ["c", "d"].
				this.mountMountingActionArray = item.Split(',');
			}
			this.attrMap = new ADictionary<int, int[]> ();
			System.Type type = typeof(MountCsv);
			foreach (FieldInfo fi in type.GetFields()) {
				if(ItemManager.getInstance.attrMap.ContainsKey(fi.Name)){
					AttrCsv attrCsv = ItemManager.getInstance.attrMap [fi.Name];
					// The as cast yields null for non-string fields, so only non-empty string
					// columns are parsed: "10,20,30" becomes [10, 20, 30].
					string fiValue = fi.GetValue (this) as string;
					if (fiValue!=null&&fiValue.Length>0) {
						string[] fiValueArray = fiValue.Split (',');
						int[] ints = new int[fiValueArray.Length];
						for(int i =0;i<fiValueArray.Length;i++){
							ints[i] = int.Parse(fiValueArray[i]);
						}
						this.attrMap.Add (attrCsv.attrText, ints);
					}
				}
			}
		}
	}
}
