/*
 * Holds the client-side state of the local character in one shared instance reached through
 * getInstance: attribute and combat values, backpack slots, equipped items keyed by place, dress
 * items, currency and fragment counts, and mounts. Network handlers feed it through the Set, Add,
 * Delete and Init methods, which replace or patch the stored lists. Equipment and dress changes
 * rebuild two cached AssemblerInfo avatars, and GetPlayerAvatatr picks one of them using
 * characterInfo.isDress. initPlayer must run after characterInfo is filled, because it builds the
 * Player from that data and then clears every store before rebuilding the currency and fragment
 * maps from the item table. The power helpers compute equipment power from table rows and flag
 * backpack equipment that would raise total power, and checkStuffIsEnough turns a material
 * requirement into prompts before calling back.
 */
using System;
using System.Collections.Generic;

public class RoleDataManager
{
	/// <summary>
	/// Created on the first getInstance call and then reused; the constructor is private, so
	/// getInstance is the only place an instance is made.
	/// </summary>
	private static RoleDataManager instance;
	
	/// <summary>
	/// Starts as an empty notify object; prof, isDress and characterAbility are read below by the
	/// avatar builders and the attribute lookups.
	/// </summary>
	public Talnenia.Net.CharacterInitInfoNotify characterInfo = new Talnenia.Net.CharacterInitInfoNotify ();

	private RoleDataManager()
	{
	}

    #region 属性

    /// <summary>
    /// Only patches entries that already exist: an incoming key with no match in characterInfo is
    /// dropped, never added. Example: stored keys 1 and 2, incoming key 2 = 50 and key 7 = 9, so
    /// key 2 becomes 50 and key 7 is ignored. Combat entries are matched the same way by type.
    /// </summary>
    public void AttrAndCombatNotify(Talnenia.Net.CharacterAbility ability)
    {
		// 属性
		List<Talnenia.Net.CharacterAttr> attrList = ability.attrList;
		List<Talnenia.Net.CharacterAttr> attrSelfList = characterInfo.characterAbility.attrList;
		for (int i = 0; i < attrList.Count; i++) {
			for (int j = 0; j < attrSelfList.Count; j++) {
				if (attrList[i].attrKey == attrSelfList[j].attrKey) {
					attrSelfList[j].attrNum = attrList[i].attrNum;
				}
			}
		}
		
		//战斗力
		List<Talnenia.Net.CharacterCombat> combatList = ability.combatList;
		List<Talnenia.Net.CharacterCombat> combatSelfList = characterInfo.characterAbility.combatList;
		for (int i = 0; i < combatList.Count; i++) {
			for (int j = 0; j < combatSelfList.Count; j++) {
				if (combatList[i].type == combatSelfList[j].type) {
					combatSelfList[j].combat = combatList[i].combat;
				}
			}
		}
    }

    /// <summary>
    /// Returns the first stored entry whose key matches, or 0 when none does, so a missing
    /// attribute reads the same as a zero value.
    /// </summary>
    public int GetAttrById(int attrId)
    {
        for (int i = 0; i < characterInfo.characterAbility.attrList.Count; i++)
        {
            if (attrId == characterInfo.characterAbility.attrList[i].attrKey)
            {
                return characterInfo.characterAbility.attrList[i].attrNum;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as GetAttrById but over combat entries by type; an unknown type also yields 0.
    /// </summary>
    public int GetCombatByType(byte type)
    {
        for (int i = 0; i < characterInfo.characterAbility.combatList.Count; i++)
        {
            if (type == characterInfo.characterAbility.combatList[i].type)
            {
                return characterInfo.characterAbility.combatList[i].combat;
            }
        }
        return 0;
    }
    
    #endregion
    
    #region 背包数据
	
	/// <summary>
	/// Holds only occupied slots, each tagged with its slot number in mIndex. Add and delete
	/// re-sort it by mIndex, while SetPackData keeps the incoming order.
	/// </summary>
	private List<PackData> packList = new List<PackData>();
	public int packTotalNum {get;set;}
	
	/// <summary>
	/// Replaces the whole backpack, and packTotalNum is set from packNum whatever the item count
	/// is.
	/// </summary>
	public void SetPackData(List<Talnenia.Net.PackItem> itemList, int packNum)
	{
		packList.Clear();
		for(int i=0; i<itemList.Count; i++)
		{
			// Empty slots are skipped, so every entry kept here has an item.
			// Other methods here read mItem without a null check.
			if(itemList[i].itemData != null)
			{
				PackData packData = new PackData();
				packData.mIndex = itemList[i].packIndex;
				packData.mItem = ItemManager.getInstance.getItem(itemList[i].itemData);
				packList.Add(packData);
			}
			else
			{
				continue;
			}
		}
		
		this.packTotalNum = packNum;
	}
	
	/// <summary>
	/// Inserts or replaces by slot index: a slot that already exists gets a fresh PackData object,
	/// so references to the old entry held elsewhere keep the old item.
	/// </summary>
	public void AddPackIndexData(List<Talnenia.Net.PackItem> itemList)
	{
		for(int i=0; i<itemList.Count; i++)
		{
			bool isSame = false;
			PackData packData = new PackData();
			packData.mIndex = itemList[i].packIndex;
			packData.mItem = ItemManager.getInstance.getItem(itemList[i].itemData);
			for(int j=0; j<this.packList.Count; j++)
			{
				if(itemList[i].packIndex == this.packList[j].mIndex)
				{
					this.packList[j] = packData;	
					isSame = true;		
				}
			}
			if(isSame == false)
			{
				this.packList.Add(packData);
			}
		}
		// Sorts ascending by slot via Compare; the upsert above leaves at most one entry per slot,
		// so the order is fully determined.
		packList.Sort(new Comparison<PackData>(Compare));
	}
	
	/// <summary>
	/// Each reduction subtracts itemCount from the item in the matching slot, and the entry is
	/// removed only when the result is exactly 0. Example: slot 5 holds 10, a reduction of 3 leaves
	/// 7 in place, and a reduction of 10 removes the slot. A slot index that is not found changes
	/// nothing.
	/// </summary>
	public void DeletePackIndexData(List<Talnenia.Net.InventoryReduceItemInfo> list)
	{
		for(int i=0; i<list.Count; i++)
		{
			for(int j=0; j<this.packList.Count; j++)
			{	
				if(packList[j].mIndex == list[i].itemIndex)
				{ 
					int number = packList[j].mItem.getItemNum();
					number -= list[i].itemCount;
					packList[j].mItem.setItemNum(number);
					if (number == 0) 
						packList.RemoveAt(j);
					// RemoveAt shifts later entries, but the break ends the inner loop at once, so
					// the shift never causes a skip.
					break;
				}
			}
		}
		packList.Sort(new Comparison<PackData>(Compare));
	}
	
	/// <summary>
	/// Returns the live list, so changes made by the caller alter the stored backpack.
	/// </summary>
	public List<PackData> GetPackList()
	{
		return this.packList;
	}
	
	/// <summary>
	/// Compares the argument with each item's getItemId, not with the slot index, and returns the
	/// first slot holding that item or null.
	/// </summary>
	public PackData GetPackItemByIndex(int itemId)
	{
		for(int i=0; i<packList.Count; i++)
		{
			if(itemId == packList[i].mItem.getItemId())
			{
				return packList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds a new list of the slots whose item type is 3; the PackData objects themselves are
	/// shared with packList.
	/// </summary>
	public List<PackData> GetPackDressList()
	{
		List<PackData> list = new List<PackData>();
		for(int i=0; i<packList.Count; i++)
		{
			if(packList[i].mItem.getItemType() == 3)
			{
				list.Add(packList[i]);
			}
		}
		return list;
	}
	
	public int GetPackNum()
	{
		return this.packTotalNum;
	}
	
	/// <summary>
	/// Orders slots by ascending mIndex: 1 if x comes later, -1 if earlier, 0 if equal.
	/// </summary>
	private int Compare(PackData x, PackData y)
	{
		if (x.mIndex > y.mIndex)
		{
			return 1;
		}
		else if (x.mIndex < y.mIndex)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}
	
	#endregion
	
	#region 装备栏

	/// <summary>
	/// One item per equip place; the key is the value of getEquipPlace.
	/// </summary>
	private Dictionary<int, ItemBase> equipMap = new Dictionary<int, ItemBase>();
	
	/// <summary>
	/// Linear search over the equipped items by item id; the as-cast yields null for a match that
	/// is not an EquipItem.
	/// </summary>
	public EquipItem getEquipById(int _equipId){
		
		foreach(ItemBase mItem in equipMap.Values){
			if(mItem.getItemId() == _equipId){
				return mItem as EquipItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Same search over dressList, cast to EquipDress.
	/// </summary>
	public EquipDress getDressById(int _dressId){
		
		foreach(ItemBase mItem in dressList){
			if(mItem.getItemId() == _dressId){
				return mItem as EquipDress;
			}
		}
		return null;
	}

	/// <summary>
	/// Cached outputs of SetEquipAvatar and SetDressAvatar; curAvatar only records the most recent
	/// choice.
	/// </summary>
	private AssemblerInfo equipAvatar;
	private AssemblerInfo dressAvatar;
	private AssemblerInfo curAvatar;

	/// <summary>
	/// Upserts by equip place without clearing first, so places missing from equipNetData keep
	/// their earlier item. The explicit cast throws InvalidCastException if getItem returns
	/// something that is not an EquipItem.
	/// </summary>
	public void InitEquipData(List<ItemBaseNetData> equipNetData)
	{
		for (int i = 0; i < equipNetData.Count; i++) {
			EquipItem item = (EquipItem)ItemManager.getInstance.getItem (equipNetData [i]);
			if (equipMap.ContainsKey (item.getEquipPlace ())) {
				equipMap[item.getEquipPlace ()] = item;
			} else {
				equipMap.Add (item.getEquipPlace (), item);
			}
		}

		// Both avatars are rebuilt because the dress avatar also starts from the equipped items.
		SetEquipAvatar ();
		SetDressAvatar ();
	}

	private void SetEquipAvatar()
	{
		string clothes = string.Empty;
		string suitHat = string.Empty;
		string headID = string.Empty;
		string weaponL = string.Empty;
		string weaponR = string.Empty;
		string wing = string.Empty;
		string path = string.Empty;
		// Sets default parts for profession values 1 and 3; any other value leaves path and every
		// part empty.
		if (characterInfo.prof == 1) {
			path = "zs";
			headID = path + "_head_0000";
			clothes = path + "_body_0000";
			weaponR = "weapon0001";
		} else if (characterInfo.prof == 3) {
			path = "ss";
			headID = path + "_head_0000";
			clothes = path + "_body_0000";
			weaponL = "weapon2001";
		}
		
		// An equipped item at place 1 supplies suitHat and one at place 2 replaces the default
		// clothes; other places do not affect the avatar.
		foreach (ItemBase item in equipMap.Values){
			EquipItem eitem = item as EquipItem;
			if(eitem != null){
				if(eitem.getEquipPlace() == 1)
					suitHat = eitem.getTips().effect3D;
				else if(eitem.getEquipPlace() == 2)
					clothes = eitem.getTips().effect3D;
			}
		}
		
		// The suitHat value goes into a weapon slot: right for profession 1, left for profession
		// 3. Example: profession 1 with a place-1 item whose effect3D is X gives weaponR = X.
		if (!string.IsNullOrEmpty(suitHat)) {
			if (characterInfo.prof == 1) {
				weaponR = suitHat;
			} else if (characterInfo.prof == 3) {
				weaponL = suitHat;
			}
		}
		
		// The fifth part is always empty and the eighth argument is the literal "wing", with wing
		// passed after it.
		equipAvatar = new AssemblerInfo(0xFFFF, path, headID, clothes, string.Empty, weaponR, weaponL, "wing", wing);
	}

	/// <summary>
	/// Starts from the same defaults and equipment overrides as SetEquipAvatar, then lets dress
	/// items override again.
	/// </summary>
	private void SetDressAvatar()
	{
		string clothes = string.Empty;
		string suitHat = string.Empty;
		string headID = string.Empty;
		string weaponL = string.Empty;
		string weaponR = string.Empty;
		string wing = string.Empty;
		string path = string.Empty;
		if (characterInfo.prof == 1) {
			path = "zs";
			headID = path + "_head_0000";
			clothes = path + "_body_0000";
			weaponR = "weapon0001";
		} else if (characterInfo.prof == 3) {
			path = "ss";
			headID = path + "_head_0000";
			clothes = path + "_body_0000";
			weaponL = "weapon2001";
		}

		foreach (ItemBase item in equipMap.Values){
			EquipItem eitem = item as EquipItem;
			if(eitem != null){
				if(eitem.getEquipPlace() == 1)
					suitHat = eitem.getTips().effect3D;
				else if(eitem.getEquipPlace() == 2)
					clothes = eitem.getTips().effect3D;
			}
		}
		
		for(int i=0; i<dressList.Count; i++){
			EquipDress item = dressList[i] as EquipDress;
			// Skips non-EquipDress entries and items whose getItemPeriod is -1. When several dress
			// items share a place, the one later in dressList wins.
			if(item != null && dressList[i].getItemPeriod() != -1){
				// Dress places map differently from equipment places: 1 is suitHat, 2 is head, 3
				// is clothes and 4 is wing.
				switch(item.getTips().place)
				{
				case 1:
					suitHat = item.getTips().effect3D;
					break;
				case 3:
					clothes = item.getTips().effect3D;
					break;
				case 2:
					headID = item.getTips().effect3D;
					break;
				case 4:
					wing = item.getTips().effect3D;
					break;
				}
			}
		}

		if (!string.IsNullOrEmpty(suitHat)) {
			if (characterInfo.prof == 1) {
				weaponR = suitHat;
			} else if (characterInfo.prof == 3) {
				weaponL = suitHat;
			}
		}

		dressAvatar = new AssemblerInfo(0xFFFF, path, headID, clothes, string.Empty, weaponR, weaponL, "wing", wing);
	}

	/// <summary>
	/// Besides picking the cached avatar, it writes isDress (1 for dress, 0 for equipment), which
	/// is what GetPlayerAvatatr reads on later calls.
	/// </summary>
	public void ShowEquipAndDress(bool isShow)
	{
		if (isShow) {
			curAvatar = dressAvatar;
			characterInfo.isDress = 1;
		} else {
			curAvatar = equipAvatar;
			characterInfo.isDress = 0;
		}
	}

	/// <summary>
	/// Re-selects from isDress on every call and returns the cached object, which is null until
	/// SetEquipAvatar or SetDressAvatar has run.
	/// </summary>
	public AssemblerInfo GetPlayerAvatatr()
	{
		if (characterInfo.isDress == 1) {
			curAvatar = dressAvatar;
		} else {
			curAvatar = equipAvatar;
		}

		return curAvatar;
	}
	
	/// <summary>
	/// The byte place is widened to the int key; removing a place that is not present leaves the
	/// map unchanged, and the avatars are still rebuilt.
	/// </summary>
	public void DeleteEquipData(byte place)
	{
		equipMap.Remove (place);

		SetEquipAvatar ();
		SetDressAvatar ();
	}
	
	/// <summary>
	/// Returns the live dictionary; edits made through it bypass the avatar rebuild.
	/// </summary>
	public Dictionary<int, ItemBase> GetEquipData(){
		return equipMap;
	}
	
	/// <summary>
	/// Returns null for an empty place.
	/// </summary>
	public ItemBase getEquipDataByPlace(int _equipPlace){
		if(equipMap.ContainsKey (_equipPlace)){
			return equipMap[_equipPlace];
		}
		return null;
	}

	/// <summary>
	/// 计算一个装备的战力
	/// </summary>
	/// <returns>The equip power.</returns>
	/// <param name="_itemEquipCsv">_item equip csv.</param>
	/// <param name="_equipColorCsv">_equip color csv.</param>
	/// <param name="_equipStrenCsv">_equip stren csv.</param>
	/// <param name="_equipExtraCsvList">_equip extra csv list.</param>
	/// <param name="_equipGemCsvArray">_equip gem csv array.</param>
	/// <param name="_equipGroupCsv">_equip group csv.</param>
	public static int processEquipPower(ItemEquipCsv _itemEquipCsv, EquipColorCsv _equipColorCsv, EquipStrenCsv _equipStrenCsv, List<EquipExtraCsv> _equipExtraCsvList, EquipGemCsv[] _equipGemCsvArray, EquipGroupCsv _equipGroupCsv){
		
		// Power is the sum of three parts: extra attributes, gem attributes, and base attributes
		// with advance bonuses, each weighted by attrBpWorth where an attribute is involved.
		int power = 0;


		List<string> descList = new List<string>();
		if(_equipExtraCsvList != null && _equipExtraCsvList.Count > 0){
			EquipExtraCsv equipExtraCsv = null;
			for(int i=0;i<_equipExtraCsvList.Count;i++){
				if(_equipExtraCsvList[i] == null){
					descList.Add(null);
				}else{
					equipExtraCsv = _equipExtraCsvList[i];
					descList.Add(equipExtraCsv.equipExtraDescLang);
					// Only the first equipExtraNum non-null extra entries add their equipExtraBp;
					// later entries are still collected but add no power.
					if(i < _equipColorCsv.equipExtraNum){
						power += equipExtraCsv.equipExtraBp;
					}
				}
			}
		}

		EquipGem.GemProperty[] gemPropertyArray = new EquipGem.GemProperty[_equipColorCsv.equipGemNum];
		if(_equipGemCsvArray != null && _equipGemCsvArray.Length > 0){
			// The loop is bounded by equipGemNum, not by the array length, so a non-empty gem
			// array must hold at least equipGemNum entries. Null slots add nothing.
			for(int i=0;i<_equipColorCsv.equipGemNum;i++){
				EquipGemCsv equipGemCsv = _equipGemCsvArray[i];
				if(equipGemCsv != null){
					foreach(KeyValuePair<int,int> pair in equipGemCsv.attrMap){
						gemPropertyArray[i] = new EquipGem.GemProperty(ItemManager.getInstance.getLanguageText(pair.Key),ItemManager.getInstance.itemBaseMap.getValue(equipGemCsv.gemId,"itemBaseMap").itemMiniIcon,pair.Value);
						// Every attribute of every gem adds attrBpWorth times its value.
						power += ItemManager.getInstance.attrMapById[pair.Key].attrBpWorth * pair.Value;
					}
				}
			}
		}

		List<ItemBase.BaseProperty> propertyList = new List<ItemBase.BaseProperty>();
		// One property is created per attribute in the equipment row.
		foreach(KeyValuePair<int,int> pair in _itemEquipCsv.attrMap){
			propertyList.Add(new ItemBase.BaseProperty("语言包名称",pair.Key,pair.Value,pair.Value));
		}
		
		foreach(ItemBase.BaseProperty property in propertyList){
			int advP1 = 0;
			int advP2 = 0;
			int advP3 = 0;
			if(_equipStrenCsv.attrMap.ContainsKey(property.pId)){
				advP1 = _equipStrenCsv.attrMap[property.pId];
			}
			if(_equipColorCsv.attrMap.ContainsKey(property.pId)){
				advP2 = _equipColorCsv.attrMap[property.pId];	
			}
			if(_equipGroupCsv != null && _equipGroupCsv.attrMap.ContainsKey(property.pId)){
				advP3 = _equipGroupCsv.attrMap[property.pId];
			}
			// advP = strengthen bonus + (colour bonus + group bonus) × (equipStrenLv − 1).
			// Example: stren 20, colour 5, group 3 at level 4 gives 20 + 8 × 3 = 44; at level 1
			// only the 20 remains. A null group row counts as 0.
			property.advP = advP1 + (advP2 + advP3) * (_equipStrenCsv.equipStrenLv - 1);
		}
		
		foreach(ItemBase.BaseProperty property in propertyList){
			// Each attribute adds (baseP + advP) × attrBpWorth; continuing the example with a base
			// of 100 and a worth of 2, that is 144 × 2 = 288.
			power +=  (property.baseP + property.advP) * ItemManager.getInstance.attrMapById[property.pId].attrBpWorth;
		}
		
		return power;
	}
	
	#endregion 装备栏结束

	#region 时装栏
	
	/// <summary>
	/// Dress items the character owns, in the order they arrived; SetDressAvatar and getDressById
	/// read it.
	/// </summary>
	List<ItemBase> dressList = new List<ItemBase>();
	
	/// <summary>
	/// Replaces the list, skipping null entries, and rebuilds only the dress avatar, since the
	/// equipment avatar does not read dress items.
	/// </summary>
	public void InitDressData(List<ItemBaseNetData> dressNetData)
	{
		dressList.Clear ();
		for(int i=0; i<dressNetData.Count; i++)
		{
			if(dressNetData[i]!=null)
			{
				ItemBase item = ItemManager.getInstance.getItem(dressNetData[i]);
				dressList.Add(item);
			}
		}

		SetDressAvatar ();
	}
	
	public void AddDressData(ItemBase item)
	{
		// Appends without checking for duplicates.
		dressList.Add(item);

		SetDressAvatar ();
	}
	
	public void DeleteDressData(byte place)
	{
		// The index steps back after each removal so the next entry is still checked.
		for(int i=0; i<dressList.Count; i++)
		{
			EquipDress eDress = dressList[i] as EquipDress;
			if(eDress.getTips().place == place)
			{
				dressList.RemoveAt(i);
				i--;
			}
		}

		SetDressAvatar ();
	}
	
	public List<ItemBase> GetDressData()
	{
		return this.dressList;
	}
	
	#endregion
	
	#region 查询个物品的方法
	
	/// <summary>
	/// Checks the backpack, then dress items, then equipped items, and returns on the first match;
	/// currency and fragment maps are not searched.
	/// </summary>
	public bool FindRoleItem(int itemId)
	{	
		for(int i=0;i<packList.Count;i++)
		{
			if(packList[i].mItem.getItemId() == itemId)
			{
				return true;
			}
		}		

		for(int i=0;i<dressList.Count;i++)
		{
			if(dressList[i].getItemId() == itemId)
			{

				return true;
			}		
		}
		foreach(ItemBase item in GetEquipData().Values)
		{
			if(item.getItemId() == itemId)
			{
				return true;
			}
		}
		return false;
	}
	
	#endregion

	#region 游戏道具集合
	/// 货币ID：
	/// 		金币 20100001  只有1种
	/// 		碎片 20100002  只有1种
	/// 		体力 20100004  只有1种
	/// 		主角经验书    3种 
	/// 装备:
	/// 		衣服  多种
	/// 		裤子  多种
	/// 英雄碎片:
	/// 		分为 3种 白色（绿色）蓝色  红色
	/// 师门碎片:
	/// 		分为 3种 白色（绿色）蓝色  红色
	/// 坐骑碎片:
	/// 		分为 3种 白色（绿色）蓝色  红色
	/// 
	private ADictionary<int, ItemBase> currencyMap = new ADictionary<int,ItemBase>();
	/// <summary>
	/// Only updates an entry that init created; no entry is added here.
	/// </summary>
	public void setCurrencyMap(int _itemId,int _count){
		currencyMap.getValue(_itemId,"currencyMap").setItemNum(_count);
	}
	
	private Dictionary<int,ItemBase> soulMap = new Dictionary<int, ItemBase>();
	public void setSoulMap(int _itemId , int _count){
		// The Dictionary indexer throws KeyNotFoundException for an id that init did not add to
		// soulMap.
		soulMap[_itemId].setItemNum(_count);
	}
	public Dictionary<int,ItemBase> getAllSoulMap(){
		return soulMap;
	}
	
	private Dictionary<int,ItemBase> mountSpallMap = new Dictionary<int,ItemBase>();
	/// <summary>
	/// Unlike the other setters, this one creates the item on first use and then sets its count.
	/// </summary>
	public void setMountSpallMap(int _itemId , int _count){
		if(!mountSpallMap.ContainsKey(_itemId)){
			mountSpallMap.Add(_itemId,ItemManager.getInstance.getItem(_itemId));
		}
		mountSpallMap[_itemId].setItemNum(_count);
	}
	public Dictionary<int,ItemBase> getAllMountSapllMap(){
		return mountSpallMap;
	}
	public void clearMountSpallMap(){
		mountSpallMap.Clear();
	}
	
	public List<Mount> mountList = new List<Mount>();
	/// <summary>
	/// Kept separately from mountList; both are only cleared here, in init.
	/// </summary>
	public Dictionary<int,Mount> mountMap = new Dictionary<int, Mount>();
	public Mount getMountById(int moundId){
		if(mountMap.ContainsKey(moundId)){
			return mountMap[moundId];
		}
		return null;
	}
	
	/// <summary>
	/// The item table's itemStore value chooses the store: 0 currency, 2 soulMap, 3 mountSpallMap,
	/// 1 the backpack, and any other value returns -1. Backpack counts are summed across slots; for
	/// example, the same id in two slots with 5 and 7 gives 12.
	/// </summary>
	public int getItemCount(int _itemId){
		int itemType = ItemManager.getInstance.itemBaseMap.getValue(_itemId,"itemBaseMap").itemStore;
		switch(itemType)
		{
		case 0:
			return currencyMap[_itemId].getItemNum();
		case 2:
			return soulMap[_itemId].getItemNum();
		case 3:
			// Throws KeyNotFoundException if setMountSpallMap or init never added this id.
			return mountSpallMap[_itemId].getItemNum();
		case 1:
			int itemCount = 0;
			foreach(PackData mPack in packList){
				if(mPack.mItem.getItemId() == _itemId){
					itemCount += mPack.mItem.getItemNum();
				}
			}
			return itemCount;
		default :
			return -1;
		}
	}

	#endregion

	#region 智能提示道具推荐数据

	#region 推荐装备战力测验
	/// <summary>
	/// 功能目标：，所有可以强化的装备推荐
	/// </summary>
	public void recommendEquip(){

		// Resets the equipped items so the following getAllEquipPower call stamps each of them
		// with the current total. Each wearable backpack equipment is then stamped with the total
		// power the character would have if it replaced the item in its place. For each place, the
		// candidate with the highest stamp is flagged when the place is empty or its stamp beats
		// the equipped stamp. Example: current total 500, candidates for place 2 give 520 and 480,
		// so the 520 one is flagged.
		foreach(ItemBase equip in GetEquipData().Values){
			equip.recommondTempPower = 0;
			equip.isRecommond = false;
		}

		getAllEquipPower(GetEquipData());

		foreach(PackData combination in GetPackList()){
			if(combination.mItem.getItemType() != 2){
				continue;
			}
			
			EquipItem equipItem = combination.mItem as EquipItem;
			// Profession is read from GameData.Instance.m_Data_CharacterInfo, not from
			// characterInfo; profession 0 counts as fitting everyone.
			if(equipItem.getEquipProf() != GameData.Instance.m_Data_CharacterInfo.prof && equipItem.getEquipProf() != 0){
				continue;
			}

			equipItem.recommondTempPower = 0;
			equipItem.isRecommond = false;

			// A copy, so trying a candidate never changes the real equipMap.
			Dictionary<int,ItemBase> tempEquipMap = new Dictionary<int, ItemBase>();
			
			foreach(KeyValuePair<int,ItemBase> valuePair in GetEquipData()){
				tempEquipMap.Add(valuePair.Key,valuePair.Value);
			}

			// Removing and then adding replaces whatever is equipped in that place with the
			// candidate.
			if(tempEquipMap.ContainsKey(equipItem.getEquipPlace())){
					tempEquipMap.Remove(equipItem.getEquipPlace());
					tempEquipMap.Add(equipItem.getEquipPlace(),equipItem);	
			}else{
				tempEquipMap.Add(equipItem.getEquipPlace(),equipItem);
			}
			getAllEquipPower(tempEquipMap);
		}
		Dictionary<int,EquipItem> betterEquipMap = new Dictionary<int, EquipItem>();
		foreach(PackData combination in GetPackList()){
			if (combination.mItem.getItemType () != 2){
				continue;
			}
			
			EquipItem equipItem = combination.mItem as EquipItem;
			if (equipItem.getEquipProf () != GameData.Instance.m_Data_CharacterInfo.prof && equipItem.getEquipProf () != 0) {
				continue;
			}
			
			// The first candidate for a place is taken as is; a later one replaces it only if its
			// stamp is strictly higher, so ties keep the earlier one.
			if(!betterEquipMap.ContainsKey(equipItem.getEquipPlace())){
				betterEquipMap.Add(equipItem.getEquipPlace(),equipItem);
				continue;
			}

			if(equipItem.recommondTempPower > betterEquipMap[equipItem.getEquipPlace()].recommondTempPower){
				betterEquipMap.Remove(equipItem.getEquipPlace());
				betterEquipMap.Add(equipItem.getEquipPlace(),equipItem);
			}
			
		}
		foreach (EquipItem item in betterEquipMap.Values) {
			if(!GetEquipData().ContainsKey(item.getEquipPlace())){
				item.isRecommond = true;
				continue;
			}

			// The equipped item's stamp is the current total set at the start, so a flag means the
			// swap raises total power.
			if(item.recommondTempPower > GetEquipData()[item.getEquipPlace()].recommondTempPower){
				item.isRecommond = true;
			}
		}
	}
	

	/// <summary>
	/// 统计战力
	/// </summary>
	/// <returns>The all equip power.</returns>
	/// <param name="_equipItemMap">_equip item map.</param>
	public int getAllEquipPower(Dictionary<int,ItemBase> _equipItemMap){
		
		// Sums getPower over all items and counts items per group id above 0. The foreach casts
		// every value to EquipItem and throws InvalidCastException for any other type.
		int power = 0;
		int groupPower = 0;
		Dictionary<int,int> groupCountMap = new Dictionary<int,int>();
		foreach(EquipItem equipItem in _equipItemMap.Values){
			power += equipItem.getPower();
			int equipGroupId = equipItem.getEquipGroupId();

			if(equipGroupId > 0){
				if(!groupCountMap.ContainsKey(equipGroupId)){
					groupCountMap.Add(equipGroupId,0);
				}
				groupCountMap[equipGroupId] = groupCountMap[equipGroupId] + 1;
			}
		}

		foreach(KeyValuePair<int,int> valuePair in groupCountMap){
			EquipGroupCsv equipGroupCsv = ItemManager.getInstance.equipGroupMap.getValue(valuePair.Key,"equipGroupMap");
			// Integer division rounds the count down to an even number: 5 items use the 4-piece
			// bonus, and a single item gets none. That even count is the key into
			// equipGroupAttrMap, whose value selects the equipExtraMap row that supplies the
			// bonus.
			if(valuePair.Value / 2 * 2 > 0){
				groupPower += ItemManager.getInstance.equipExtraMap[equipGroupCsv.equipGroupAttrMap[valuePair.Value / 2 * 2]].equipExtraBp;
			}

		}
		
		foreach(EquipItem equipItem in _equipItemMap.Values){

			// Only items whose stamp is still 0 are stamped, so an item keeps the first total
			// computed after its reset.
			if(equipItem.recommondTempPower == 0){
				equipItem.recommondTempPower = power + groupPower;
			}
		}

		return power + groupPower;
	}
	#endregion
	
	
	#endregion
	
	/// <summary>
	/// Clears every store, then recreates the currency items (itemStore 0) from the item table,
	/// logging any id seen twice. Fragment items (2 and 3) are added unless the id is already a
	/// currency.
	/// </summary>
	private void init(){
		//货币
		currencyMap.Clear();
		
		
		//背包
		packList.Clear();
		packTotalNum = 0;
		
		//装备
		equipMap.Clear();
		
		//衣柜
		dressList.Clear();
		
		//碎片
		soulMap.Clear();
		//坐骑碎片
		mountSpallMap.Clear();
		//坐骑
		mountList.Clear();
		//坐骑
		mountMap.Clear();
		
		
		foreach(ItemBaseCsv csv in ItemManager.getInstance.itemBaseMap.Values){
			if(csv.itemStore == 0){
				if(currencyMap.ContainsKey(csv.itemId)){
					Debuger.LogError("#############"+csv.itemId);
				}else{
					currencyMap.Add(csv.itemId,ItemManager.getInstance.getItem(csv.itemId));
				}
			}
			if(csv.itemStore == 2 ){
				if(!currencyMap.ContainsKey(csv.itemId)){
					soulMap.Add(csv.itemId,ItemManager.getInstance.getItem(csv.itemId));
				}
			}
			if(csv.itemStore == 3){
				if(!currencyMap.ContainsKey(csv.itemId)){
					mountSpallMap.Add(csv.itemId,ItemManager.getInstance.getItem(csv.itemId));
				}
			}
		}
	}

	#region 召唤师属性
	/// <summary>
	/// Lazily creates the single instance on first call.
	/// </summary>
	public static RoleDataManager getInstance() {
		
		if (instance == null) {
			instance = new RoleDataManager();
		}
		
		return instance;
	}
	
	/// <summary>
	/// Must run after characterInfo has been filled, and before backpack, equipment or dress data
	/// arrive, because the init call at the end clears all of them.
	/// </summary>
	public void initPlayer(){
		player = new Player();
		player.prof = characterInfo.prof;
		player.level = characterInfo.lvl;
		player.skillData = new SkillData(characterInfo.prof);
		player.vipData = new Vip();
		player.vipData.setVipInfo(characterInfo.vipLvl,characterInfo.vipExp);
		player.titleData = new Title(characterInfo.titleId);
		init();
	}

	private Player player;
	public Player getPlayer(){
		return player;
	}

	/// <summary>
	/// Null until the confirm callback of the no-price prompt fills it with the ids that are still
	/// short.
	/// </summary>
	private List<int> itemList;
	
	public List<int> getLoseItemList(){
		return itemList;
	}
	/// <summary>
	/// Checks the var is enough.
	/// </summary>
	/// <param name="_needStuffMap">_need stuff map.</param>
	/// <param name="_handle">_handle.</param>
	public void checkStuffIsEnough(Dictionary<int,int> _needStuffMap,OkHandle _handle){
		// Overload that passes no cancel handler.
		checkStuffIsEnough(_needStuffMap,_handle,null);
	}
	/// <summary>
	/// Checks the var is enough.
	/// </summary>
	/// <param name="_needStuffMap">_need stuff map.</param>
	/// <param name="_okHandle">_ok handle.</param>
	public void checkStuffIsEnough(Dictionary<int,int> _needStuffMap,OkHandle _okHandle,CancelHandle _cancelHandle){
		// Builds a list entry per required item with the required amount and the count from
		// getItemCount, then defers to the list overload.
		List<ItemBase.ItemSimpleInfo> _needStuffList = new List<ItemBase.ItemSimpleInfo>();
		foreach(KeyValuePair<int,int> pair in _needStuffMap){
			ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(pair.Key,"itemBaseMap");
			_needStuffList.Add(new ItemBase.ItemSimpleInfo(itemBaseCsv.itemId,itemBaseCsv.itemNameLang,itemBaseCsv.itemMiniIcon,itemBaseCsv.itemColor,pair.Value,getItemCount(pair.Key)));
		}
		checkStuffIsEnough(_needStuffList,_okHandle,_cancelHandle);
	}

	/// <summary>
	/// Checks the var is enough.
	/// </summary>
	/// <param name="_needStuffList">_need stuff list.</param>
	/// <param name="_okHandle">_ok handle.</param>
	public void checkStuffIsEnough(List<ItemBase.ItemSimpleInfo> _needStuffList,OkHandle _okHandle){
		// Overload that passes no cancel handler.
		checkStuffIsEnough(_needStuffList,_okHandle,null);
	}

	/// <summary>
	/// Checks the var is enough.
	/// </summary>
	/// <param name="_needStuffList">_need stuff list.</param>
	/// <param name="_okHandle">_ok handle.</param>
	public void checkStuffIsEnough(List<ItemBase.ItemSimpleInfo> _needStuffList,OkHandle _okHandle,CancelHandle _cancelHandel){

	    // The prompt callbacks read these fields when clicked, so a later call replaces the
	    // handlers that an earlier, still-open prompt will run.
	    okHandle = _okHandle;
		cancelHandle = _cancelHandel;
		
		//需要提示的物品
		List<ItemBase.ItemSimpleInfo> promptItemList = new List<ItemBase.ItemSimpleInfo>();
		int promptItemNum = 0;

		foreach(ItemBase.ItemSimpleInfo needItem in _needStuffList){
			
			// Items 20100002 and 20100001 are never counted as short here.
			if(needItem.itemId == 20100002 || needItem.itemId == 20100001){
				continue;
			}

			// A positive shortage is priced through autoShopMap when the item is listed: for
			// example, need 10, have 4, price 5 gives 6 short costing 30. An unlisted item shows
			// message 60300167 and returns at once, so neither handler runs. Its confirm records
			// every short id and opens the book power panel.
			int count = needItem.number1 - needItem.number2;
			if(count > 0){
				if(ItemManager.getInstance.autoShopMap.ContainsKey(needItem.itemId)){
					promptItemList.Add(new ItemBase.ItemSimpleInfo(needItem.itemId,needItem.itemName,string.Empty,0,count,count * ItemManager.getInstance.autoShopMap[needItem.itemId].itemDiamondPrice));
					promptItemNum += count * ItemManager.getInstance.autoShopMap[needItem.itemId].itemDiamondPrice;
				}else{
					HerosPrompt.Prompt(new Talnenia.Net.Message(60300167,new string[]{"bianqiangbaodian"}),delegate(MFUIAlertViewNew click) {
						itemList = new List<int>();
						foreach(ItemBase.ItemSimpleInfo _stuff in _needStuffList){
							
							if(_stuff.itemId == 20100002 || _stuff.itemId == 20100001){
								continue;
							}
							
							int _count = _stuff.number1 - _stuff.number2;
							if(_count > 0){
								itemList.Add(_stuff.itemId);
							}
						}
						openBookPowerPanel();
					},null,false);
					return;
				}
			}
		}
		
		// One priced item shows message 60300036 with its id, count, "20100002" and cost; several
		// show 60300037 with the summed cost. With nothing short, the ok handler runs at once
		// without a prompt.
		if(promptItemList.Count > 0){
			if(promptItemList.Count == 1){
				HerosPrompt.Prompt(new Talnenia.Net.Message(60300036,new string[]{promptItemList[0].itemId.ToString(),promptItemList[0].number1.ToString(),"20100002",promptItemList[0].number2.ToString()}),delegate(MFUIAlertViewNew click) {
						if(okHandle != null)
							okHandle();
				},delegate(MFUIAlertViewNew click) {
						if(cancelHandle != null){
							cancelHandle();
						}
				},false);
				
			}else{
				HerosPrompt.Prompt(new Talnenia.Net.Message(60300037,new string[]{promptItemNum.ToString()}),delegate(MFUIAlertViewNew click) {
						if(okHandle != null)
							okHandle();
				},delegate(MFUIAlertViewNew click) {
						if(cancelHandle != null){
							cancelHandle();
						}
				},false);
			}
		}else{
			if(okHandle != null)
				okHandle();
		}
	}
	/// <summary>
	/// 打开修炼界面
	/// </summary>
	private void openBookPowerPanel(){
		string str = string.Empty;
		// The ref string result from OpenGameSystem is not read afterwards.
		GameSystem.OpenGameSystem(MFUIMgr.GetUIData(MFUIConstant.UI_ID_BookPowerGetRes),ref str);
	}

	/// <summary>
	/// Callbacks for the prompt buttons; either may be null and is then skipped.
	/// </summary>
	public delegate void CancelHandle();
	public CancelHandle cancelHandle;
	public delegate void OkHandle();
	public OkHandle okHandle;
	#endregion
}


#region 召唤师属性

/// <summary>
/// 主角客户端属性类
/// </summary>
public class Player : Talnenia.Net.CharacterInitInfoNotify{
	/// <summary>
	/// Set from characterInfo.lvl in initPlayer; taskData is not assigned in this class.
	/// </summary>
	public int level;
	public SkillData skillData ;
	public TaskData taskData;
	public Vip vipData;
	public Title titleData;
}
#endregion
