/*
 * Mount wraps the server's MountInfo and pulls its config rows from ItemManager tables: the base
 * row by mount id, the promotion row for color + 1, the domes row for level + 1, and the star rows
 * for the current and next star. The constructor copies the action and owned flags, looks up the
 * color name, then calls init, which builds the skill objects, the fragment counts and every
 * property's derived values. setLv, setStar and setColor write into mountInfo and then refresh
 * only the rows and values that depend on that field, and setSkill replaces skill levels and
 * rebuilds the skill objects. The getters feed display code and the battle power sum, and they all
 * assume init has already run.
 */
using UnityEngine;
using System.Collections.Generic;

using Talnenia.Net;

/// <summary>
/// 坐骑类
/// </summary>
public class Mount {
	//服务器映射
	private MountInfo mountInfo;
	//策划配置
	private MountCsv mountCsv;
	//下一级的策划配置
	private MountDomesCsv mountDomesCsv;
	//下一阶
	private MountPromCsv mountPromCsv;
	//当前星级
	private MountStarCsv mountStarCsv;
	//下一星级
	private MountStarCsv nextMountStarCsv;
	//所有技能

	private ADictionary<int ,MountSkill> allSkillMap = new ADictionary<int, MountSkill>();
	/// <summary>
	/// allSkillMap and allSkillList hold the same MountSkill objects in config order, so a level
	/// changed through the map also shows in the list; both are cleared and refilled in place,
	/// never replaced.
	/// </summary>
	private List<MountSkill> allSkillList = new List<MountSkill>();

	//碎片物品容量
	private int[] getMountSpallsArray = new int[2];
	//升阶所需碎片物品的容量
	private int[] promMountSpallsArray = new int[2];

	/// <summary>
	/// Holds the next star row's mountStarCost, or 0 at the top star.
	/// </summary>
	private int breakSpall;//升星所需碎片

	//技能颜色开启
	private int[] skillColor = new int []{2,3,4,5};

	/// <summary>
	/// Any nonzero value counts as deployed in getIsAction; setAction keeps it in step with
	/// mountInfo.action.
	/// </summary>
	private int action; //是否出征
	/// <summary>
	/// True only when mountInfo.isHave equals 1; any other value reads as not unlocked.
	/// </summary>
	private bool isHave; //是否解锁

	/// <summary>
	/// Set by init to the key of the last entry in mountCsv.mountSpallMap; stays 0 when that map is
	/// empty.
	/// </summary>
	private int spallId;  //坐骑碎片id

	private List<int> skillList; //所有技能id
	private List<ItemBase.BaseProperty> basePList; //坐骑属性列表

	/// <summary>
	/// Filled from the "mountColor" group of gameDictMap, keyed by the mount's color, here and
	/// again in setColor.
	/// </summary>
	public string mountColorNameLang;

	/// <summary>
	/// 坐骑
	/// </summary>
	/// <param name="_mountInfo">坐骑信息.</param>
	public Mount( MountInfo _mountInfo ){
		mountInfo = _mountInfo;
		action = _mountInfo.action;
		isHave = _mountInfo.isHave == 1?true:false;
		mountColorNameLang = ItemManager.getInstance.gameDictMap.getValue("mountColor", "gameDictMap1").getValue(mountInfo.color,"gameDictMap2");

		// init reads mountInfo, so it has to run after the assignment above; the getters and
		// setters rely on the rows and basePList it sets up.
		init();
	}
	public int getMountId(){
		return mountInfo.mountId;
	}
	public string getMountModule(){
		return mountCsv.mountModule;
	}
	/// <summary>
	/// 坐骑名字
	/// </summary>
	/// <returns>The name.</returns>
	public string getName(){
		return mountCsv.mountNameLang;
	}

	public string getIcon(){
		return mountCsv.mountIcon;
	}
	public string getPic(){
		return mountCsv.mountPic;
	}
	/// <summary>
	/// 坐骑等级
	/// </summary>
	/// <returns>The level.</returns>
	public int getLevel(){
		return mountInfo.mountLevel;
	}
	/// <summary>
	/// 升级阶所需的等级
	/// </summary>
	/// <returns>The domes level.</returns>
	public int getDomesNeedLv(){
		// Reads the promotion row for the current color, whereas getAdvanceNeedLv reads the cached
		// row for color + 1.
		MountPromCsv  mountPromCsvTemp = ItemManager.getInstance.mountPromMap [mountInfo.color];
		return mountPromCsvTemp.mountDomesLvNeed;
	}
	/// <summary>
	/// 当前坐骑已进阶所需的坐骑等级已达到最大等级
	/// </summary>
	/// <returns>The advance level.</returns>
	public int getAdvanceNeedLv(){
		if (mountPromCsv == null) {
			// 65536 stands in as a level that can never be reached when no promotion row exists.
			return 65536;
		}
		// mountDomesLvMax from the color + 1 promotion row cached by init or setColor.
		return mountPromCsv.mountDomesLvMax;
	}
	/// <summary>
	/// 品系
	/// </summary>
	/// <returns>The series.</returns>
	public int getSeries(){
		return mountCsv.mountSeries;
	}
	/// <summary>
	/// 品系名字
	/// </summary>
	/// <returns>The series name.</returns>
	public string getSeriesName(){
		return mountCsv.mountSeriesNameLang;
	}
	/// <summary>
	/// 坐骑品质
	/// </summary>
	/// <returns>The color.</returns>
	public byte getColor(){
		return mountInfo.color;
	}
	public string getColorName(){
		return mountColorNameLang;
	}
	/// <summary>
	/// 坐骑星级
	/// </summary>
	/// <returns>The star.</returns>
	public int getStar(){
		return mountInfo.star;
	}

	public bool getIsHave(){
		return isHave;
	}
	public int getHave(){
		// Returns the raw byte, unlike getIsHave, which applies the == 1 rule.
		return mountInfo.isHave;
	}
	public  bool getIsAction(){
		return action == 0?false:true;
	}

	public  int getAction(){
		return mountInfo.action;
	}
	public  List<int> getSkillList(){
		return skillList;
	}
	public List<ItemBase.BaseProperty> getBasePList(){
		return basePList;
	}
	
	public void setAction( byte _action ){
		mountInfo.action = _action;
		// Both copies are written so that getAction and getIsAction stay in agreement.
		action = _action;
	}

	public void setHave(byte have){
		mountInfo.isHave = have;
		// Same == 1 rule as the constructor, so values such as 2 count as not unlocked.
		isHave =  have == 1?true:false;
	}

	public void setCostNum( short num ){
		mountInfo.costNum = num;
	}
	public short getCostNum(){
		return mountInfo.costNum;
	}

	/// <summary>
	/// 设置坐骑的技能<技能id,技能等级>
	/// </summary>
	/// <param name="skillMap">Skill map.</param>
	public void setSkill(Dictionary<int,short> skillMap)
	{
		// The server map is cleared before copying, so any skill missing from the argument falls
		// back to MountSkill's default level 1 when resetSkill rebuilds.
		mountInfo.skillMap.Clear();
		foreach(KeyValuePair<int,short> v in skillMap){
			int skillId = v.Key;
			short skillLv = v.Value;
			mountInfo.skillMap.Add(skillId,skillLv);
		}
		resetSkill();
		
	}
	private void resetSkill(){
		allSkillMap.Clear();
		allSkillList.Clear();
		// Builds one MountSkill per id in the config list and sets its level from
		// mountInfo.skillMap when present; the steps are the same as the skill part of init.
		foreach(int item in mountCsv.mountSkillLists ){
			SkillCsv skillCsv = ItemManager.getInstance.skillMap.getValue(item,"skillMap");
			
			MountSkill mountSkill = new MountSkill(skillCsv);
			if(mountInfo.skillMap.ContainsKey(item)){
				short skillLv = mountInfo.skillMap[item];
				mountSkill.SetSkillLv(skillLv);
			}
			
			allSkillList.Add(mountSkill);
			allSkillMap.Add(item,mountSkill);
		}
	}

	/// <summary>
	/// 获取坐骑技能ID<技能ID,技能表>
	/// </summary>
	/// <returns>The skill id.</returns>
	public  ADictionary<int,MountSkill> getSkillMap(){
		return allSkillMap;
	}
	public List<MountSkill> getSkillLists(){
		return allSkillList;
	}
	public void updateSkillMap(int skillId,short skillLevel){
		//这张表留着做只读，和后面界面传递使用
		MountSkill mountSkill = DictionaryTools.getValue(allSkillMap, skillId, null);
		if(mountSkill != null){
			// The object is shared with allSkillList, so getSkillLists sees the new level too.
			mountSkill.SetSkillLv( skillLevel);
		}
	}

	/// <summary>
	/// 获取坐骑战斗力
	/// </summary>
	/// <returns></returns>
	public int getBattle(){
		int battle = 0;
		foreach(ItemBase.BaseProperty tempProperty in basePList){
			// Each property adds its current value times its attribute's attrBpWorth, e.g.
			// nowBaseP 120 with worth 2 adds 240.
			int mountBattleTemp = tempProperty.nowBaseP * ItemManager.getInstance.attrMapById[tempProperty.pId].attrBpWorth;
			battle = battle + mountBattleTemp;
		}
		int mySkillColor = 0;
		foreach(MountSkill tempSkill in allSkillList){
			// The i-th skill counts only while skillColor[i] is at most the mount's color, with
			// thresholds 2, 3, 4 and 5: color 3 counts the first two skills, and color 1 counts
			// none.
			if(skillColor[mySkillColor] > getColor()){
				break;
			}
			battle += tempSkill.getAttrBpWorth();
			mySkillColor++;
		}

		return battle;
	}

	/// <summary>
	/// 初始化 坐骑
	/// </summary>
	private void init()
	{
		//基础数据
		mountCsv = ItemManager.getInstance.mountMap[mountInfo.mountId];
		
		//技能配置
		allSkillMap.Clear();
		allSkillList.Clear();
		// Skill objects are built the same way as in resetSkill; levels come from
		// mountInfo.skillMap, and the MountSkill default is kept when an id has no entry.
		foreach(int item in mountCsv.mountSkillLists ){
			SkillCsv skillCsv = ItemManager.getInstance.skillMap.getValue(item,"skillMap");
			
			MountSkill mountSkill = new MountSkill(skillCsv);
			if(mountInfo.skillMap.ContainsKey(item)){
				short skillLv = mountInfo.skillMap[item];
				mountSkill.SetSkillLv(skillLv);
			}
			
			allSkillList.Add(mountSkill);
			allSkillMap.Add(item,mountSkill);
		}
		
		//进阶策划配置
		if (ItemManager.getInstance.mountPromMap.ContainsKey(mountInfo.color + 1)) {
			mountPromCsv = ItemManager.getInstance.mountPromMap [mountInfo.color+1];
		}else{
			mountPromCsv = null;
		}
		// The domes row for the next level; it is null at the highest level, and getNeedItemMap
		// then returns null.
		if (ItemManager.getInstance.mountDomesMap.ContainsKey(mountInfo.mountLevel+1)) {
			mountDomesCsv = ItemManager.getInstance.mountDomesMap[mountInfo.mountLevel+1];
			mountDomesCsv.init();
		}else
		{
				mountDomesCsv = null;
		}

		// The current star row is read without a ContainsKey check, so every star a mount can hold
		// must be in mountStarMap.
		mountStarCsv = ItemManager.getInstance.mountStarMap[mountInfo.star];
		mountStarCsv.init();
		
		// When there is no next star, nextAdvP is set to 0 below and breakSpall becomes 0.
		if (ItemManager.getInstance.mountStarMap.ContainsKey(mountInfo.star+1)) {
			nextMountStarCsv = ItemManager.getInstance.mountStarMap[mountInfo.star+1];
			nextMountStarCsv.init();			
			breakSpall = nextMountStarCsv.mountStarCost;
		}else
		{
			nextMountStarCsv = null;
			breakSpall  = 0;
		}

		basePList = new List<ItemBase.BaseProperty>();
		// Every entry overwrites spallId and both counts, so only the last enumerated fragment
		// entry stays in effect.
		foreach( KeyValuePair<int,int> item in mountCsv.mountSpallMap ){

			spallId = item.Key;
			
			// Slot 0 holds how many fragments the role owns; negative counts are clamped to 0 just
			// below.
			getMountSpallsArray[0] = RoleDataManager.getInstance().getItemCount(item.Key);
			if(getMountSpallsArray[0] < 0)
			{
				getMountSpallsArray[0] = 0;
			}
			// Slot 1 holds how many fragments activation needs.
			getMountSpallsArray[1] = item.Value;
		}
		
		// Promotion checks against the same owned count; init and setMountSpall keep both slot 0
		// values equal.
		promMountSpallsArray[0] = getMountSpallsArray[0];
		
		if(mountPromCsv != null){
			// mountPromCost is applied as a percentage and the result truncated: 30 × 150 × 0.01 =
			// 45, and 25 × 33 × 0.01 = 8.25 becomes 8.
			promMountSpallsArray[1] = (int)(getMountSpallsArray[1] * mountPromCsv.mountPromCost * 0.01);
		}else
		{
			promMountSpallsArray[1] = 0;
		}

		foreach (KeyValuePair<int,int[]> item in mountCsv.attrMap) {
			// One BaseProperty per attrMap entry, built from the attribute id and the first two
			// values of its array.
			basePList.Add(new ItemBase.BaseProperty("语言包名称",item.Key,item.Value[0],item.Value[1]));
		}

		// 基础属性
		foreach (ItemBase.BaseProperty item in basePList) {
			int starTemp = 0;
			if(mountStarCsv.attrMap.ContainsKey(item.pId)){
				starTemp = mountStarCsv.attrMap[item.pId];
			}
			// Level 1 gives baseP, and each further level adds advP plus the star bonus, e.g.
			// baseP 100, advP 5, star bonus 3, level 10 gives 100 + 8 × 9 = 172.
			item.nowBaseP = item.baseP + ( item.advP+starTemp) * ( mountInfo.mountLevel-1);
			// nowAdvP is the growth per level at the current star.
			item.nowAdvP = item.advP+ starTemp;

			if(nextMountStarCsv != null){
				int nextStarTemp =0;
				if(nextMountStarCsv.attrMap.ContainsKey(item.pId)){
					nextStarTemp = nextMountStarCsv.attrMap[item.pId];
				}
				// nextAdvP is the growth per level at the next star, with 0 meaning there is no
				// next star.
				item.nextAdvP = item.advP + nextStarTemp;
			}else{
				item.nextAdvP = 0;
			}
		}

	}

	/// <summary>
	/// Changes the level, then refreshes the next-level domes row and recomputes every property
	/// with the same formula as init; star rows and skills stay unchanged.
	/// </summary>
	public void setLv(int _mountLv){
		mountInfo.mountLevel = _mountLv;
		if (ItemManager.getInstance.mountDomesMap.ContainsKey(mountInfo.mountLevel+1)) {
			mountDomesCsv = ItemManager.getInstance.mountDomesMap[mountInfo.mountLevel+1];
			mountDomesCsv.init();
		}else
		{
			mountDomesCsv = null;
		}
		// 基础属性
		foreach (ItemBase.BaseProperty item in basePList) {
			int starTemp = 0;
			if(mountStarCsv.attrMap.ContainsKey(item.pId)){
				starTemp = mountStarCsv.attrMap[item.pId];
			}
			item.nowBaseP = item.baseP + ( item.advP + starTemp ) * ( mountInfo.mountLevel-1);
			item.nowAdvP = item.advP + starTemp;

			if(nextMountStarCsv != null){
				int nextStarTemp =0;
				if(nextMountStarCsv.attrMap.ContainsKey(item.pId)){
					nextStarTemp = nextMountStarCsv.attrMap[item.pId];
				}
				item.nextAdvP = item.advP + nextStarTemp;
			}else{
				item.nextAdvP = 0;
			}
		}
	}

	public void setStar(byte _star){
		mountInfo.star = _star;
		// The new star has to exist in mountStarMap because it is indexed directly.
		mountStarCsv = ItemManager.getInstance.mountStarMap[mountInfo.star];
		mountStarCsv.init();

		if (ItemManager.getInstance.mountStarMap.ContainsKey(mountInfo.star+1)) {
			nextMountStarCsv = ItemManager.getInstance.mountStarMap[mountInfo.star+1];
			nextMountStarCsv.init();			
			// The cost of the new next star replaces breakSpall, so getBreakSpall changes with the
			// star.
			breakSpall = nextMountStarCsv.mountStarCost;
		}else
		{
			nextMountStarCsv = null;
			breakSpall  = 0;
		}

		// 基础属性
		foreach (ItemBase.BaseProperty item in basePList) {
			int starTemp = 0;
			if(mountStarCsv.attrMap.ContainsKey(item.pId)){
				starTemp = mountStarCsv.attrMap[item.pId];
			}
			item.nowBaseP = item.baseP + ( item.advP+starTemp ) * ( mountInfo.mountLevel-1);
			item.nowAdvP = item.advP+ starTemp;

			if(nextMountStarCsv != null){
				int nextStarTemp =0;
				if(nextMountStarCsv.attrMap.ContainsKey(item.pId)){
					nextStarTemp = nextMountStarCsv.attrMap[item.pId];
				}
				item.nextAdvP = item.advP + nextStarTemp;
			}else{
				item.nextAdvP = 0;
			}
		}

	}

	/// <summary>
	/// 设置颜色及颜色名称
	/// </summary>
	/// <param name="_color">Color.</param>
	public void setColor(byte _color){
		// Updates the color, its display name and the promotion row, then recomputes the promotion
		// fragment cost; properties and skills are not recomputed.
		mountInfo.color = _color;
		mountPromCsv =  ItemManager.getInstance.mountPromMap [mountInfo.color];
		mountColorNameLang = ItemManager.getInstance.gameDictMap.getValue("mountColor", "gameDictMap1").getValue(mountInfo.color,"gameDictMap2");
		// After this branch mountPromCsv holds the color + 1 row, or null at the highest color.
		if (ItemManager.getInstance.mountPromMap.ContainsKey(mountInfo.color + 1)) {
			mountPromCsv = ItemManager.getInstance.mountPromMap [mountInfo.color+1];
		}else{
			mountPromCsv = null;
		}
		
		if(mountPromCsv != null){
			// Uses the unchanged activation count in slot 1 with the new row's percentage, as in
			// init.
			promMountSpallsArray[1] = (int)(getMountSpallsArray[1] * mountPromCsv.mountPromCost * 0.01);
		}else
		{
			promMountSpallsArray[1] = 0;
		}

	}

	/// <summary>
	/// 获取坐骑碎片ID
	/// </summary>
	/// <returns></returns>
	public int getSpallId(){
		return spallId;
	}
	/// <summary>
	/// 设置坐骑碎片
	/// </summary>
	/// <param name="count"></param>
	public void setMountSpall(int count){

		// Both slot 0 values are written because getCanComp reads one array and getMountSpall
		// reads the other.
		promMountSpallsArray[0] = count;
		getMountSpallsArray[0] = count;
	}

	/// <summary>
	/// 0 激活条件不足 , 1 可激活
	/// </summary>
	/// <returns></returns>
	public int getCanComp(){
		// Owned minus needed, e.g. 18 owned and 20 needed gives −2, so the result is 0 unless the
		// mount is already unlocked.
		int spellCount = getMountSpallsArray [0] - getMountSpallsArray [1];
		if (getIsHave ()||spellCount>=0) {
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// 已有多少碎片
	/// </summary>
	/// <returns>The mount spall.</returns>
	public int getMountSpall(){
		return promMountSpallsArray[0];
	}
	/// <summary>
	/// 激活所需碎片数量
	/// </summary>
	/// <returns>The comp spall.</returns>
	public int getCompSpall(){
		return getMountSpallsArray[1];
	}
	/// <summary>
	/// 进阶所需碎片数量
	/// </summary>
	/// <returns>The advance spall.</returns>
	public int getAdvanceSpall(){
		return promMountSpallsArray[1];
	}
	/// <summary>
	/// 升星需要的碎片数量
	/// </summary>
	/// <returns>The break spall.</returns>
	public int getBreakSpall(){
		return breakSpall;
	}

	/// <summary>
	/// 进阶所需的材料
	/// </summary>
	/// <returns>The need item map.</returns>
	public Dictionary<int,int> getNeedItemMap(){

		// Returns null when init or setLv found no domes row for the next level.
		if (mountDomesCsv != null) {
			return mountDomesCsv.needItemMap;
		}
		else {	
			return null;
		}

	}
}
