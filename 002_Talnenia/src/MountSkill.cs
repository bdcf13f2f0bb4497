/*
 * MountSkill pairs a SkillCsv row with a level, which starts at 1 and can be replaced by the
 * server's level through SetSkillLv; its cost, next cost and battle worth come from the row's
 * arrays indexed by that level, and its descriptions are the row's text formatted with per-level
 * variables.
 */
using UnityEngine;

/// <summary>
/// 坐骑技能
/// </summary>
public class MountSkill {

	private string mSkillDesc;//技能描述

	private short mInitLv = 1; //初始lv
	private short mSkillLv = 1;//实际技能lv
	private short mInitCostLv; //花费lv
	private SkillCsv mSkillCsv; //技能表
	//初始化
	public MountSkill(SkillCsv _skillCsv ){
		mInitLv = 1;
		mSkillLv =1;
		mSkillCsv = _skillCsv;
		mSkillDesc = mSkillCsv.skillDescLang;
		short i = 1;
		mInitCostLv = (short)(mInitLv + i);
	}

	/// <summary>
	/// 技能表格
	/// </summary>
	/// <returns>The skill csv.</returns>
	public SkillCsv GetSkillCsv(){
		return mSkillCsv;
	}

	/// <summary>
	/// 获取技能升级花费
	/// </summary>
	/// <returns>The all cost number.</returns>
	public int getSkillCost(){
		int cost = 0;//花费
		
		if(mSkillCsv.skillUpgradeCostCoinArray!=null){
			// Sums the cost entries from index mInitLv up to level − 1, e.g. level 4 adds entries
			// 1, 2 and 3; a level of 1 or less costs 0.
			for(short i=mInitLv;i<GetSkillLv();i++){
				int tmp = int.Parse(mSkillCsv.skillUpgradeCostCoinArray[i] );//升级花费
				cost = cost+tmp;
			}
		}
		return cost;
	}

	/// <summary>
	/// 服务器设定的技能lv
	/// </summary>
	/// <returns>The skill lv.</returns>
	public short GetSkillLv(){
		return mSkillLv;
	}

	public void SetSkillLv(short Lv){
		mSkillLv = Lv;
	}

	public int getSkillId(){
		return mSkillCsv.skillId;
	}

	public string getSkillName(){
		return mSkillCsv.skillNameLang;
	}

	public string getSkillIcon(){
		return mSkillCsv.skillIcon;
	}
	public int getSkillColor(){
		return mSkillCsv.skillColor;
	}
	public string getLevelStr(){
		return "Lv "+mSkillLv;
	}

	public string getNextSkillGold()
	{
		string skillGold = "0";
		if(mSkillCsv.skillUpgradeCostCoinArray!= null){
			// Takes the entry at the current level index, which is the next one getSkillCost adds
			// once the level goes up.
			skillGold = mSkillCsv.skillUpgradeCostCoinArray[mSkillLv];
		}else{
			DEBUG.LogError("ce hua biao mei pei hao a ,skillCsv.skillUpgradeCostCoinArray is empty!!");
		}
		return skillGold;
	}
	private	string getSkillDesc(){
		return mSkillDesc;
	}
	/// <summary>
	/// 在技能描述中进行格式化描述
	/// </summary>
	/// <returns>The skill var desc.</returns>
	/// <param name="skillLv">Skill lv.</param>
	private string[] getSkillDescVar(int skillLv){
		return DictionaryTools.getValue(mSkillCsv.skillDescVarMap,skillLv,null);
	}

	/// <summary>
	/// 整合格式化技能描述
	/// </summary>
	/// <returns>The skill detail desc.</returns>
	public string GetSkillDetailDesc(){
		string skillDesc = getSkillDesc();
		
		string[] skillDescVar = getSkillDescVar(mSkillLv);
		if(skillDescVar != null){
			// Fills the description's format slots with this level's variables; with no variables
			// the raw text is returned.
			skillDesc = string.Format(skillDesc,skillDescVar);
		}
		
		return skillDesc;
	}
	/// <summary>
	/// 已经满级获取到下一级的技能描述有误
	/// </summary>
	/// <returns>The next skill detail desc.</returns>
	public string GetNextSkillDetailDesc(){

		string error = ItemManager.getInstance.gameDictMap.getValue("mountSkillError","gameDictMap1").getValue(4,"gameDictMap2");
		string skillDesc = getSkillDesc();
		// Uses the next level's variables; if there are none and the level is above 0, the
		// localized mountSkillError text is returned in place of a description.
		string[] skillDescVar = getSkillDescVar(mSkillLv+1);
		if(skillDescVar != null){
			skillDesc = string.Format(skillDesc,skillDescVar);
		}else if(mSkillLv >0){
			error = ItemManager.getInstance.gameDictMap.getValue("mountSkillError","gameDictMap1").getValue(4,"gameDictMap2");
			return error;
		}
		return skillDesc;
	}

	/// <summary>
	/// 获取技能增加的战力
	/// </summary>
	/// <returns></returns>
	public int getAttrBpWorth() {
		// Level 0 adds no battle power; any other level parses skillBpWorthArray at that level's
		// index.
		if (mSkillLv == 0) {
			return 0;
		}

		string bpWorth = mSkillCsv.skillBpWorthArray [mSkillLv];
		int worth = int.Parse(bpWorth);

		return worth;
	}
}
