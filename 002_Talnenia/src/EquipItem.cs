/*
 * Represents one equipment item and rebuilds its stats from config tables, either from a bare item
 * id or from server net data. The constructors resolve star, strengthen, bonus, gem and set rows
 * into fields, then build an EquipTips snapshot holding the combat power. Each do* action swaps
 * the affected rows, clears and rebuilds that snapshot, asks the inventory system to re-check
 * recommended equipment, and returns a fresh panel model. The nested UI classes are throwaway view
 * models built from the current rows and the player's pack and item counts; getPower reads the
 * cached snapshot.
 */
using System.Collections.Generic;

public class EquipItem : ItemBase
{
	public enum GemAction{
		ON=1,
		UP,
		DOWN
	}

	public enum IdentifyType{
		NotIdentify = 0,
		HaveIdentify = 1,
	} 

	/// <summary>
	/// Config rows for this item's id, current star and strengthen level; the do* methods replace
	/// the star and strengthen rows when the item changes.
	/// </summary>
	ItemEquipCsv itemEquipCsv;
	EquipStarCsv equipStarCsv;
	EquipStrenCsv equipStrenCsv;

	/// <summary>
	/// Bonus rows in slot order; a null entry marks an empty slot, which keeps later bonuses at
	/// their positions.
	/// </summary>
	List<EquipExtraCsv> equipExtraCsvList;
	/// <summary>
	/// One entry per gem slot allowed by the current star; null means the socket is empty.
	/// </summary>
	EquipGemCsv[] equipGemCsvArray;

	EquipGroupCsv equipGroupCsv;

	/// <summary>
	/// Server state; stays null for items built from an id alone, and many methods branch on that.
	/// </summary>
	EquipNetData equipNetData;

	/// <summary>
	/// Cached tooltip and power; set to null whenever the stats change so the next getTips call
	/// rebuilds it.
	/// </summary>
	EquipTips equipTips;
	public EquipItem (int _itemId):base(_itemId)
	{
		itemEquipCsv = ItemManager.getInstance.itemEquipMap[_itemId];
		equipStarCsv = ItemManager.getInstance.equipStarMap.getValue(itemEquipCsv.equipStar,"equipStarMap");
		// Strengthen rows are keyed first by equip place and then by strengthen level.
		equipStrenCsv = ItemManager.getInstance.equipStrenMap.getValue(itemEquipCsv.equipPlace,"equipStrenMap1").getValue(itemEquipCsv.equipStrenLv,"equipStrenMap2");
		
		// The bonus id string is comma separated, and a "0" here is looked up like any other id
		// rather than kept as an empty slot.
		if(itemEquipCsv.equipExtraList!=null){
			equipExtraCsvList = new List<EquipExtraCsv>();
			foreach(string equipExtraIdS in itemEquipCsv.equipExtraList.Split(',')){
				equipExtraCsvList.Add(ItemManager.getInstance.equipExtraMap.getValue(int.Parse(equipExtraIdS),"equipExtraMap"));
			}
		}

		equipGemCsvArray = new EquipGemCsv[equipStarCsv.equipGemNum];
		if(itemEquipCsv.equipGemList!=null){
			int index = 0;
			foreach(string gemIdS in itemEquipCsv.equipGemList.Split(',')){
				EquipGemCsv _equipGemCsv = ItemManager.getInstance.equipGemMap.getValue(int.Parse(gemIdS),"equipGemMap");
				_equipGemCsv.init();
				equipGemCsvArray[index] = _equipGemCsv;
				index++;
			}
		}

		if(itemEquipCsv.equipGroup>0){
			equipGroupCsv = ItemManager.getInstance.equipGroupMap.getValue(itemEquipCsv.equipGroup,"equipGroupMap");
		}

		// Builds the tips immediately so getPower has a cached value from the start.
		getTips ();
	}

	/// <summary>
	/// Builds the item from server data; the cast throws InvalidCastException unless the net data
	/// really is an EquipNetData.
	/// </summary>
	public EquipItem (ItemBaseNetData _itemBaseNet):base(_itemBaseNet)
	{
		equipNetData = (EquipNetData)_itemBaseNet;

		itemEquipCsv = ItemManager.getInstance.itemEquipMap.getValue(equipNetData.itemId,"itemEquipMap");
		equipStarCsv = ItemManager.getInstance.equipStarMap.getValue(equipNetData.itemStar,"equipStarMap");
		equipStrenCsv = ItemManager.getInstance.equipStrenMap.getValue(itemEquipCsv.equipPlace,"equipStrenMap1").getValue(equipNetData.strenLv,"equipStrenMap2");
		
		if(equipNetData.extraProp!=null){
			equipExtraCsvList = new List<EquipExtraCsv>();
			foreach(int equipExtraIdS in equipNetData.extraProp){
				// Bonus id 0 becomes a null entry, so an empty slot keeps its index.
				if(equipExtraIdS == 0){
					equipExtraCsvList.Add(null);
				}else{
					equipExtraCsvList.Add(ItemManager.getInstance.equipExtraMap.getValue(equipExtraIdS,"equipExtraMap"));
				}
				
			}
		}

		equipGemCsvArray = new EquipGemCsv[equipStarCsv.equipGemNum];
		if(equipNetData.gemList!=null){
			foreach(GemData gemData in equipNetData.gemList){
				EquipGemCsv _equipGemCsv = ItemManager.getInstance.equipGemMap.getValue(gemData.id,"equipGemMap");
				_equipGemCsv.init();
				// Gems are placed by their own place index rather than in list order, so each
				// place must be below the star's gem slot count.
				equipGemCsvArray[gemData.place] = _equipGemCsv;
			}
		}

		if(itemEquipCsv.equipGroup>0){
			equipGroupCsv = ItemManager.getInstance.equipGroupMap.getValue(itemEquipCsv.equipGroup,"equipGroupMap");
		}

		getTips ();
	}

	/// <summary>
	/// Builds a new item with another item id but this item's identify state, strengthen level,
	/// bonuses and gems, going through the net-data constructor so the copy resolves its own config
	/// rows.
	/// </summary>
	public ItemBase copy2otherEquip(int _itemId){
		EquipNetData equipNetData = new EquipNetData ();
		equipNetData.Copy (this.equipNetData);
		equipNetData.itemId = _itemId;
		equipNetData.itemNum = -1;
		
		equipNetData.isIdentify = this.equipNetData.isIdentify;
		equipNetData.strenLv = this.equipNetData.strenLv;
		equipNetData.extraNum = this.equipNetData.extraNum;
		// The bonus and gem collections are assigned directly rather than rebuilt, so the copy
		// holds the same collection objects as this item.
		equipNetData.extraProp = this.equipNetData.extraProp;
		equipNetData.gemNum = this.equipNetData.gemNum;
		equipNetData.gemList = this.equipNetData.gemList;

		return new EquipItem ((ItemBaseNetData)equipNetData);
	}

	#region Equip Action

	/// <summary>
	/// Strengthen rows are looked up per equip place, so the new level must exist for this item's
	/// place or getValue handles the miss.
	/// </summary>
	public EquipStrenUI doStrenEquip(int _newEquipStrenLv){
		equipStrenCsv = ItemManager.getInstance.equipStrenMap.getValue(itemEquipCsv.equipPlace,"equipStrenMap1").getValue(_newEquipStrenLv,"equipStrenMap2");
		if(equipNetData != null){
			equipNetData.strenLv = _newEquipStrenLv;
		}

		// The cache has to be cleared before getTips, because getTips only builds a new EquipTips
		// when the field is null.
		equipTips = null;
		getTips ();

		GameSystem.GetInstance().GetInventorySystem().CheckRecommondEquip();
		
		return getEquipStrenUI();
	}

	public EquipStarUI doStarEquip(int _newEquipStar,List<int> extraList){

		// Writes the new star into net data before anything else, so this method expects the item
		// to have server data.
		equipNetData.itemStar = (byte)_newEquipStar;

		equipStarCsv = ItemManager.getInstance.equipStarMap.getValue(_newEquipStar,"equipStarMap");

		// Gem slots are resized to the new star's count while keeping the existing gems; CopyTo
		// throws if the new count is smaller than the current array length.
		EquipGemCsv[] equipGemCsvTempArray = new EquipGemCsv[equipStarCsv.equipGemNum];
		equipGemCsvArray.CopyTo(equipGemCsvTempArray,0);
		equipGemCsvArray = equipGemCsvTempArray;

		// A null or empty bonus list leaves the current bonuses as they are; otherwise id 0
		// entries become empty slots.
		if(extraList!=null && extraList.Count>0){
			equipExtraCsvList = new List<EquipExtraCsv>();
			foreach(int isBlank in extraList){
				if(isBlank == 0){
					equipExtraCsvList.Add(null);
				}else{
					equipExtraCsvList.Add(ItemManager.getInstance.equipExtraMap.getValue(isBlank,"equipExtraMap"));
				}
			}
		}

		equipTips = null;
		getTips ();

		GameSystem.GetInstance().GetInventorySystem().CheckRecommondEquip();

		return getEquipStarUI();
	}

	/// <summary>
	/// ON and UP both put the given gem into the slot, DOWN empties it, and any other action is
	/// logged while the tips are still rebuilt.
	/// </summary>
	public EquipGemsUI doGemEquip(int _gemIndex,int _gemId,int _action){
		if(_action==(int)GemAction.ON||_action==(int)GemAction.UP){
			equipGemCsvArray[_gemIndex] = ItemManager.getInstance.equipGemMap.getValue(_gemId,"equipGemMap");
		}else if(_action==(int)GemAction.DOWN){
			equipGemCsvArray[_gemIndex] = null;
		}else{
			DEBUG.LogError("GEM error action:"+_action);
		}

		equipTips = null;
		getTips ();

		GameSystem.GetInstance().GetInventorySystem().CheckRecommondEquip();

		return getEquipGemsUI();
	}

	/// <summary>
	/// Returns null without changes for a null or empty id list; otherwise replaces every bonus,
	/// with 0 keeping an empty slot.
	/// </summary>
	public EquipExtraUI doExtraEquip(List<int> _extraIds){
		if(_extraIds == null || _extraIds.Count == 0){
			return null;
		}

		// Clears the existing list in place, creating it first when the item was built without
		// bonus data.
		if(equipExtraCsvList == null){
			equipExtraCsvList = new List<EquipExtraCsv>();
		}
		equipExtraCsvList.Clear();
		foreach(int _exId in _extraIds){
			if(_exId == 0){
				equipExtraCsvList.Add(null);
			}else{
				equipExtraCsvList.Add(ItemManager.getInstance.equipExtraMap.getValue(_exId,"equipExtraMap"));
			}
		}

		equipTips = null;
		getTips ();

		GameSystem.GetInstance().GetInventorySystem().CheckRecommondEquip();

		return new EquipExtraUI(itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipExtraCsvList);
	}

	/// <summary>
	/// Applies inherited bonuses the same way doExtraEquip does, but returns the inherit panel
	/// model instead of the bonus panel.
	/// </summary>
	public EquipInheritUI doInheritEquip(List<int> _extraIds){
		if(_extraIds == null || _extraIds.Count == 0){
			return null;
		}
		
		if(equipExtraCsvList == null){
			equipExtraCsvList = new List<EquipExtraCsv>();
		}
		equipExtraCsvList.Clear();
		foreach(int _exId in _extraIds){
			if(_exId == 0){
				equipExtraCsvList.Add(null);
			}else{
				equipExtraCsvList.Add(ItemManager.getInstance.equipExtraMap.getValue(_exId,"equipExtraMap"));
			}
		}

		equipTips = null;
		getTips ();

		GameSystem.GetInstance().GetInventorySystem().CheckRecommondEquip();

		
		return new EquipInheritUI(itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipExtraCsvList);
	}

	#endregion

	public int getEquipGroupId(){
		return itemEquipCsv.equipGroup;
	}

	public int getEquipPlace(){
		return itemEquipCsv.equipPlace;
	}

	public string getEquipModel(){
		return itemEquipCsv.effect3d;
	}
	
	public int getEquipProf(){
		return itemEquipCsv.equipProf;
	}

	public int getPromStarNeedLevel(){
		return equipStarCsv.equipStrenLvNeed;
	}

	public int getEquipStarMax(){
		return itemEquipCsv.equipStarMax;
	}

	/// <summary>
	/// Identify state lives only in net data, and clearing the cache makes the next getTips show
	/// the new state.
	/// </summary>
	public void setIdentify(int _isIdentify){
		// Creates net data only when the item has none, so existing strengthen level, star,
		// bonuses and gems are kept.
		if(equipNetData == null){
			equipNetData = new EquipNetData ();
		}
		equipNetData.isIdentify = (byte)_isIdentify;
		equipTips = null;
	}

	public int getIdentify(){
		// An item without server data counts as identified.
		if(equipNetData == null){
			return (int)IdentifyType.HaveIdentify;
		}else{
			return equipNetData.isIdentify;
		}
	}

	public int getPower(){
		// Falls back to building the tips when the cache was cleared by setIdentify.
		return equipTips == null ? getTips().power : equipTips.power;
	}

	#region Equip Tips

	/// <summary>
	/// Builds the tips once and caches them, but the set section below runs on every call, so which
	/// set pieces count as worn always reflects the current equipment.
	/// </summary>
	public EquipTips getTips(){

		if(equipTips == null){
			equipTips = new EquipTips(itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipExtraCsvList,equipGemCsvArray,equipGroupCsv,equipNetData,itemBaseCsv.itemColor);
		}
		
		if(equipGroupCsv != null){

			equipTips.equipGroupName = equipGroupCsv.equipGroupNameLang;
			equipTips.equipGroupNameList = new List<EquipGroupUI>();
			equipTips.equipGroupAttrList = new List<EquipGroupUI>();

			int groupCount = 0;
			// Each set member id is shown by name and marked active when any currently equipped
			// item has that id; groupCount is the number of members found, not the number of
			// equipped items.
			foreach(string equipGroupIdS in equipGroupCsv.equipGroupList.Split(',')){
				int _equipId = int.Parse(equipGroupIdS);
				string name = ItemManager.getInstance.itemBaseMap.getValue(_equipId,"itemBaseMap").itemNameLang;
				EquipGroupUI equipGroupUI = new EquipGroupUI(name,false);
				foreach(ItemBase _itembaseEquip in RoleDataManager.getInstance().GetEquipData().Values){
					if(_equipId == _itembaseEquip.getItemId()){
						equipGroupUI.status = true;
						groupCount++;
						break;
					}
				}
				equipTips.equipGroupNameList.Add(equipGroupUI);
			}

			// Set bonuses exist for 2 to 6 pieces and a tier is active once groupCount reaches it;
			// with 3 pieces worn, the 2 and 3 piece tiers are on and the rest are off.
			for(int i=2;i<=6;i++){
				if(equipGroupCsv.equipGroupAttrMap.ContainsKey(i)){
					string title = ItemManager.getInstance.gameDictMap.getValue("groupTitle","gameDictMap").getValue(i,"gameDictMap");
					equipTips.equipGroupAttrList.Add(new EquipGroupUI(title,ItemManager.getInstance.equipExtraMap.getValue(equipGroupCsv.equipGroupAttrMap[i],"equipExtraMap").equipExtraDescLang,(groupCount >= i)));
				}
			}
		}

		return equipTips;
	}

	public EquipDecomUI getEquipDecom(){
		return new EquipDecomUI (itemEquipCsv,equipStrenCsv,equipStarCsv,equipGemCsvArray);
	}

	/// <summary>
	/// Tooltip data; its constructor also adds up the combat power from the bonuses, gems and
	/// upgraded base attributes.
	/// </summary>
	public class EquipTips:ItemTips{
		
		public List<BaseProperty> basePList = new List<BaseProperty> ();

		public List<string> extraList = new List<string>();

		public EquipGem.GemProperty[] gemPArray;

		public string equipGroupName;
		public List<EquipGroupUI> equipGroupNameList;
		public List<EquipGroupUI> equipGroupAttrList;

		public EquipTips(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,
		                 List<EquipExtraCsv> _equipExtraCsvList,EquipGemCsv[] _equipGemCsvArray,EquipGroupCsv _equipGroupCsv,EquipNetData equipNetData,int _color):base(_itemBaseCsv,_color){

			place = _itemEquipCsv.equipPlace;
			prof = _itemEquipCsv.equipProf;
			profLang = _itemEquipCsv.equipProfLang;
			// Items without server data take their level from the item row, others from the
			// current strengthen row.
			level = equipNetData == null ? _itemEquipCsv.equipStrenLv : _equipStrenCsv.equipStrenLv;
			bind = _itemBaseCsv.itemBind;
			bindLang = _itemBaseCsv.itemBindLang;
			effect3D = _itemEquipCsv.effect3d;
			isIdentify = equipNetData == null ? (int)IdentifyType.HaveIdentify : equipNetData.isIdentify;
			shroffCost = _itemEquipCsv.equipShroffCost;

			maxExtraCountInGame = ItemManager.getInstance.maxExtraCountByMaxStar;
			maxExtraCountByStar = _equipStarCsv.equipExtraNum;

			maxGemCountInGame = ItemManager.getInstance.maxGemCountByMaxStar;
			maxGemCountByStar = _equipStarCsv.equipGemNum;

			equipStar = _equipStarCsv.equipStar;
			equipStarMax = _itemEquipCsv.equipStarMax;
			
			//extra
			if(_equipExtraCsvList!=null && _equipExtraCsvList.Count>0){
				EquipExtraCsv equipExtraPropCsv = null;
				for(int i=0;i<_equipExtraCsvList.Count;i++){
					if(_equipExtraCsvList[i] == null){
						extraList.Add(null);
						continue;
					}
					equipExtraPropCsv = _equipExtraCsvList[i];
					extraList.Add(equipExtraPropCsv.equipExtraDescLang);
					// Every bonus is listed, but only those within the star's bonus slot count add
					// power.
					if(i < _equipStarCsv.equipExtraNum){
						power += equipExtraPropCsv.equipExtraBp;
					}
				}
			}

			//gem
			gemPArray = new EquipGem.GemProperty[_equipStarCsv.equipGemNum];
			if(_equipGemCsvArray!=null && _equipGemCsvArray.Length> 0){
				// Walks the star's gem slot count, so the gem array passed in must be at least
				// that long.
				for(int i=0;i<_equipStarCsv.equipGemNum;i++){
					EquipGemCsv gemCsv = _equipGemCsvArray[i];
					if(gemCsv != null){
						foreach(KeyValuePair<int,int> pt in gemCsv.attrMap){
							// A gem with several attributes writes the slot once per attribute, so
							// the slot shows the last one while power adds all of them.
							gemPArray[i] = new EquipGem.GemProperty(ItemManager.getInstance.getLanguageText(pt.Key),ItemManager.getInstance.itemBaseMap.getValue(gemCsv.gemId,"itemBaseMap").itemMiniIcon,pt.Value);
							power += ItemManager.getInstance.attrMapById[pt.Key].attrBpWorth * pt.Value;
						}
					}
				}
			}
			
			foreach(KeyValuePair<int,int> pt in _itemEquipCsv.attrMap){
				// Each base attribute starts with base and advanced both equal to its table value;
				// advanced is then overwritten below.
				basePList.Add(new BaseProperty("语言包名称",pt.Key,pt.Value,pt.Value));
			}

			foreach(BaseProperty bp in basePList){
				int strenLvP = 0;
				int starP = 0;
				int groupP = 0;

				if(_equipStrenCsv.attrMap.ContainsKey(bp.pId)){
					strenLvP = _equipStrenCsv.attrMap[bp.pId];
				}
				if(_equipStarCsv.attrMap.ContainsKey(bp.pId)){
					starP = _equipStarCsv.attrMap[bp.pId];
				}
				if(_equipGroupCsv != null){
					if(_equipGroupCsv.attrMap.ContainsKey(bp.pId)){
						groupP = _equipGroupCsv.attrMap[bp.pId];
					}
				}
				// Upgrade part is the strengthen bonus plus star and set bonuses scaled by level
				// minus one; strengthen 50, star 10, set 5 at level 4 gives 50 + 15*3 = 95.
				bp.advP = strenLvP + (starP + groupP)*(level-1);
			}

			foreach(BaseProperty bp in basePList){
				// Power adds base plus upgrade part times the attribute's power worth; for the 95
				// above with base 100 and worth 2, that is 390.
				power += (bp.baseP + bp.advP) * ItemManager.getInstance.attrMapById[bp.pId].attrBpWorth;
			}
		}

		public int place{get;set;}
		public int prof{get;set;}
		public string profLang{get;set;}
		public int level{get;set;}
		public int bind{get;set;}
		public string bindLang{get;set;}
		public int power{get;set;}
		public string effect3D{get;set;}
		public int isIdentify{get;set;}

		public int shroffCost{get;set;}
		
		public int maxExtraCountInGame{get;set;}
		public int maxExtraCountByStar{get;set;}
		
		public int maxGemCountInGame{get;set;}
		public int maxGemCountByStar{get;set;}

		public int equipStar{get;set;}
		public int equipStarMax{get;set;}
	}

	#endregion

	#region Equip UI

	public EquipStrenUI getEquipStrenUI(){
		return new EquipStrenUI (itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipGroupCsv,getPower());
	}

	/// <summary>
	/// Strengthen panel model comparing each attribute at the current level with the next one and
	/// listing what the next level costs.
	/// </summary>
	public class EquipStrenUI{

		public string name;
		public string icon;
		public int star;
		public int level;
		public int maxLevel;
		
		public List<BaseProperty> basePList = new List<BaseProperty>();
		
		public List<ItemSimpleInfo> needStuffList = new List<ItemSimpleInfo>();
		
		public EquipStrenUI(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,EquipGroupCsv _equipGroupCsv,int _power){
			
			name = _itemBaseCsv.itemNameLang;
			icon = _itemBaseCsv.itemIcon;
			star = _equipStarCsv.equipStar;
			level = _equipStrenCsv.equipStrenLv;
			maxLevel = _equipStarCsv.equipStrenLvMax;

			EquipStrenCsv[] nextEquipStrenCsv = new EquipStrenCsv[2];

			// Slot 0 is the current level and slot 1 the next; at the top level both are the
			// current row, so the shown gain is zero.
			nextEquipStrenCsv[0] = _equipStrenCsv;
			if(ItemManager.getInstance.equipStrenMap[_itemEquipCsv.equipPlace].ContainsKey(_equipStrenCsv.equipStrenLv+1)){
				nextEquipStrenCsv[1] = ItemManager.getInstance.equipStrenMap[_itemEquipCsv.equipPlace][_equipStrenCsv.equipStrenLv+1];
			}else{
				nextEquipStrenCsv[1] = _equipStrenCsv;
			}

			//base	
			foreach(KeyValuePair<int,int> pt in _itemEquipCsv.attrMap){
				basePList.Add(new BaseProperty("语言包名称",pt.Key,pt.Value,pt.Value));
			}
			
			foreach(BaseProperty bp in basePList){
				int strenLvP = 0;
				int starP = 0;
				int groupP = 0;

				if(nextEquipStrenCsv[0].attrMap.ContainsKey(bp.pId)){
					strenLvP = nextEquipStrenCsv[0].attrMap[bp.pId];
				}
				if(_equipStarCsv.attrMap.ContainsKey(bp.pId)){
					starP = _equipStarCsv.attrMap[bp.pId];
				}
				if(_equipGroupCsv != null){
					if(_equipGroupCsv.attrMap.ContainsKey(bp.pId)){
						groupP = _equipGroupCsv.attrMap[bp.pId];
					}
				}
				// Current value uses level minus one as the multiplier: base 100, strengthen 50,
				// star 10 at level 3 gives 100 + 50 + 10*2 = 170.
				bp.baseP += strenLvP + (starP + groupP)*(level-1);

				if(nextEquipStrenCsv[1].attrMap.ContainsKey(bp.pId)){
					// If the next level has no entry for this attribute, strenLvP keeps the
					// current level's value.
					strenLvP = nextEquipStrenCsv[1].attrMap[bp.pId];
				}
				// Next value uses the full level as the multiplier; with next strengthen 60 this
				// gives 100 + 60 + 10*3 = 190.
				bp.advP += strenLvP + (starP + groupP)*(level);
			}

			// Cost string format is "itemId,count" pairs joined by ";", read from the next level
			// row, and each entry also carries how many the player owns.
			foreach(string itemInfo in nextEquipStrenCsv[1].equipStrenCost.Split(';')){
				string[] itemInfoS = itemInfo.Split(',');
				ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(int.Parse(itemInfoS[0]),"itemBaseMap");
				needStuffList.Add(new ItemSimpleInfo(itemBaseCsv.itemId,itemBaseCsv.itemNameLang,itemBaseCsv.itemIcon,itemBaseCsv.itemColor,int.Parse(itemInfoS[1]),RoleDataManager.getInstance().getItemCount(int.Parse(itemInfoS[0]))));
			}

			int append = 0;
			foreach(BaseProperty bp in basePList){
				// The power gain is each attribute's increase times its power worth, and it is
				// added as a last row showing current power and predicted power.
				append += (bp.advP - bp.baseP) * ItemManager.getInstance.attrMapById[bp.pId].attrBpWorth;
			}
			basePList.Add(new BaseProperty("语言包名称",ItemManager.getInstance.bpAttrText,_power,_power + append));
		}
	}

	public EquipStarUI getEquipStarUI(){
		return new EquipStarUI (itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipGroupCsv,getPower());
	}

	/// <summary>
	/// Star-up panel model comparing attributes at the current and next star, with the next star's
	/// level requirement, slot counts and cost.
	/// </summary>
	public class EquipStarUI{
		
		public string name;
		public string icon;
		public int level;
		
		public int needLevel;
		public int extraNumByNextStar;
		public int gemNumByNextStar;

		public int maxExtraCountByStar;
		public int maxGemCountByStar;
		
		public int equipStar;
		public int[] star = new int[2];

		public List<BaseProperty> basePList = new List<BaseProperty>();
		public List<ItemSimpleInfo> needStuffList = new List<ItemSimpleInfo>();
		
		public EquipStarUI(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,EquipGroupCsv _equipGroupCsv,int _power){
			
			EquipStarCsv[] nextEquipStarCsv = new EquipStarCsv[2];
			
			// Both entries come from the star map; at the highest star the next entry is the
			// current one, so the gain is zero.
			nextEquipStarCsv[0] = ItemManager.getInstance.equipStarMap.getValue(_equipStarCsv.equipStar,"equipStarMap");
			if(ItemManager.getInstance.equipStarMap.ContainsKey(_equipStarCsv.equipStar+1)){
				nextEquipStarCsv[1] = ItemManager.getInstance.equipStarMap[_equipStarCsv.equipStar+1];
			}else{
				nextEquipStarCsv[1] = nextEquipStarCsv[0];
			}
			
			name = _itemBaseCsv.itemNameLang;
			icon = _itemBaseCsv.itemIcon;
			level = _equipStrenCsv.equipStrenLv;
			
			needLevel = nextEquipStarCsv[1].equipStrenLvNeed;
			gemNumByNextStar = nextEquipStarCsv[1].equipGemNum;
			extraNumByNextStar = nextEquipStarCsv[1].equipExtraNum;
			
			maxExtraCountByStar = _equipStarCsv.equipExtraNum;
			maxGemCountByStar = _equipStarCsv.equipGemNum;
			
			equipStar = _equipStarCsv.equipStar;
			star[0] = nextEquipStarCsv[0].equipStar;
			star[1] = nextEquipStarCsv[1].equipStar;

			//base
			foreach(KeyValuePair<int,int> pt in _itemEquipCsv.attrMap){
				basePList.Add(new BaseProperty("语言包名称",pt.Key,pt.Value,pt.Value));
			}
			
			foreach(BaseProperty bp in basePList){
				int strenLvP = 0;
				int starP = 0;
				int groupP = 0;
				
				if(_equipStrenCsv.attrMap.ContainsKey(bp.pId)){
					strenLvP = _equipStrenCsv.attrMap[bp.pId];
				}
				if(nextEquipStarCsv[0].attrMap.ContainsKey(bp.pId)){
					starP = nextEquipStarCsv[0].attrMap[bp.pId];
				}
				if(_equipGroupCsv != null){
					if(_equipGroupCsv.attrMap.ContainsKey(bp.pId)){
						groupP = _equipGroupCsv.attrMap[bp.pId];
					}
				}
				// Level 1 is treated as 2 so the star and set bonus counts at least once; at level
				// 1 the multiplier is 1, at level 5 it is 4.
				bp.baseP += strenLvP + (starP + groupP)*((level==1?2:level)-1);
				
				if(nextEquipStarCsv[1].attrMap.ContainsKey(bp.pId)){
					starP = nextEquipStarCsv[1].attrMap[bp.pId];
				}
				// Only the star bonus changes between the current and next value, since strengthen
				// and set bonuses are shared.
				bp.advP += strenLvP + (starP + groupP)*((level==1?2:level)-1);
			}
			
			// Star-up cost uses the same "itemId,count;..." format as the strengthen cost, taken
			// from the next star's row.
			foreach(string itemInfo in nextEquipStarCsv[1].equipPromCost.Split(';')){
				string[] itemInfoS = itemInfo.Split(',');
				ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(int.Parse(itemInfoS[0]),"itemBaseMap");
				needStuffList.Add(new ItemSimpleInfo(itemBaseCsv.itemId,itemBaseCsv.itemNameLang,itemBaseCsv.itemIcon,itemBaseCsv.itemColor,int.Parse(itemInfoS[1]),RoleDataManager.getInstance().getItemCount(int.Parse(itemInfoS[0]))));
			}
			
			int append = 0;
			foreach(BaseProperty bp in basePList){
				append += (bp.advP - bp.baseP) * ItemManager.getInstance.attrMapById[bp.pId].attrBpWorth;
			}
			basePList.Add(new BaseProperty("语言包名称",ItemManager.getInstance.bpAttrText,_power,_power + append));
		}
	}

	public EquipGemsUI getEquipGemsUI(){
		return new EquipGemsUI (itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipGemCsvArray);
	}

	/// <summary>
	/// Gem panel model listing socketed gems by slot and all gem items in the player's pack.
	/// </summary>
	public class EquipGemsUI{
		
		public string name;
		public string icon;
		public int star;
		public int level;
		
		public List<PackData> haveGemList = new List<PackData>();
		public int maxGemLen;
		public ItemBase[] useGemArray;
		
		public EquipGemsUI(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,EquipGemCsv[] _equipGemCsv){
			
			name = _itemBaseCsv.itemNameLang;
			icon = _itemBaseCsv.itemIcon;
			star = _equipStarCsv.equipStar;
			level = _equipStrenCsv.equipStrenLv;
			
			maxGemLen = ItemManager.getInstance.maxGemCountByMaxStar;

			// The socket array matches the item's current gem slot count, with null where a slot
			// is empty.
			useGemArray = new ItemBase[_equipGemCsv.Length];
			for(int i=0;i<_equipGemCsv.Length;i++){

				if(_equipGemCsv[i] != null){
					EquipGemCsv egc = _equipGemCsv[i];
					ItemBaseCsv gemCsv = ItemManager.getInstance.itemBaseMap.getValue(egc.gemId,"itemBaseMap");

					useGemArray[i] = ItemManager.getInstance.getItem(egc.gemId);
				}
			}
			
			foreach(PackData pd in RoleDataManager.getInstance().GetPackList()){
				if(pd.mItem.getItemType() == (int)PackType.E_PackEquip_Gem){
					haveGemList.Add(pd);
				}
			}
		}
	}

	public EquipExtraUI getEquipExtraUI(){
		return new EquipExtraUI (itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipExtraCsvList);
	}

	/// <summary>
	/// Bonus panel model mapping bonus ids to their text and listing one cost list per reroll
	/// option.
	/// </summary>
	public class EquipExtraUI{
		
		public string name;
		public string icon;
		public int star;
		public int level;
		public int maxExtraByGame;
		public int maxExtraByStar;
		
		public List<List<ItemSimpleInfo>> needStuffList = new List<List<ItemSimpleInfo>>();

		public Dictionary<int,string> equipExtraMap = new Dictionary<int, string>();
		
		public EquipExtraUI(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,List<EquipExtraCsv> _equipExtraCsvList){
			
			name = _itemBaseCsv.itemNameLang;
			icon = _itemBaseCsv.itemIcon;
			star = _equipStarCsv.equipStar;
			level = _equipStrenCsv.equipStrenLv;

			maxExtraByGame = ItemManager.getInstance.maxExtraCountByMaxStar;
			maxExtraByStar = _equipStarCsv.equipExtraNum;

			if(_equipExtraCsvList!=null && _equipExtraCsvList.Count>0){
				// Empty slots get keys -100, -99 and so on so that several empty slots do not
				// collide; a bonus id that appears twice makes Dictionary.Add throw.
				int blacknum = -100;
				for(int i=0;i<_equipExtraCsvList.Count;i++){
					if(_equipExtraCsvList[i] == null){
						equipExtraMap.Add(blacknum ++,null);
						continue;
					}
					equipExtraMap.Add(_equipExtraCsvList[i].equipExtraId,_equipExtraCsvList[i].equipExtraDescLang);
				}
				
			}

			// Each dictionary in the star's list is one cost option of item id to count, turned
			// into its own list for the panel.
			foreach(Dictionary<int,int> eivDictionary in _equipStarCsv.equipBaptizeCostList){
				List<ItemSimpleInfo> eivCostList = new List<ItemSimpleInfo> ();
				foreach(KeyValuePair<int,int> pt in eivDictionary){
					ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(pt.Key,"itemBaseMap");
					eivCostList.Add(new ItemSimpleInfo(itemBaseCsv.itemId,itemBaseCsv.itemNameLang,itemBaseCsv.itemIcon,itemBaseCsv.itemColor,pt.Value,RoleDataManager.getInstance().getItemCount(pt.Key)));
				}
				needStuffList.Add(eivCostList);
			}

			name = _itemBaseCsv.itemNameLang;
		}
	}

	#endregion

	#region Equip inherit

	public EquipInheritUI getEquipInheritUI(){
		return new EquipInheritUI (itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipExtraCsvList);
	}

	public EquipInheritUI getEquipInheritUI(EquipItem _inheritEquipItem){
		return new EquipInheritUI (itemBaseCsv,itemEquipCsv,equipStarCsv,equipStrenCsv,equipExtraCsvList,_inheritEquipItem);
	}

	/// <summary>
	/// Inherit panel model listing this item's bonuses, optionally a source item's bonuses, which
	/// pack items can pass on bonuses, and the cost.
	/// </summary>
	public class EquipInheritUI{
		public int id;
		public string name;
		public string icon;
		public int star;
		public int level;
		public int maxExtraByGame;
		public int maxExtraByStar;
		public int maxInheritByStar;

		public List<ItemSimpleInfo> needStuffList = new List<ItemSimpleInfo>();

		public Dictionary<int,string> equipExtraMap = new Dictionary<int, string>();

		public Dictionary<int,string> equipInheriMap = new Dictionary<int, string>();

		public List<PackData> canInheritList = new List<PackData>();
		public List<PackData> cantInheritList = new List<PackData>();
		
		public EquipInheritUI(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,List<EquipExtraCsv> _equipExtraCsvList,EquipItem equipItem){
			init(_itemBaseCsv,_itemEquipCsv,_equipStarCsv,_equipStrenCsv,_equipExtraCsvList);

			// The source's bonus map and its star's bonus slot count describe what can be
			// inherited from it.
			equipInheriMap = equipItem.getEquipExtraUI().equipExtraMap;
			maxInheritByStar = equipItem.equipStarCsv.equipExtraNum;
		}
		public EquipInheritUI(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,List<EquipExtraCsv> _equipExtraCsvList){
			init(_itemBaseCsv,_itemEquipCsv,_equipStarCsv,_equipStrenCsv,_equipExtraCsvList);
		}

		private void init(ItemBaseCsv _itemBaseCsv,ItemEquipCsv _itemEquipCsv,EquipStarCsv _equipStarCsv,EquipStrenCsv _equipStrenCsv,List<EquipExtraCsv> _equipExtraCsvList){
			id = _itemBaseCsv.itemId;
			name = _itemBaseCsv.itemNameLang;
			icon = _itemBaseCsv.itemIcon;
			star = _equipStarCsv.equipStar;
			level = _equipStrenCsv.equipStrenLv;

			maxExtraByGame = ItemManager.getInstance.maxExtraCountByMaxStar;
			maxExtraByStar = _equipStarCsv.equipExtraNum;

			//已有词条
			if(_equipExtraCsvList!=null && _equipExtraCsvList.Count>0){
				int blacknum = -100;
				for(int i=0;i<_equipExtraCsvList.Count;i++){
					if(_equipExtraCsvList[i] == null){
						equipExtraMap.Add(blacknum ++,null);
						continue;
					}
					equipExtraMap.Add(_equipExtraCsvList[i].equipExtraId,_equipExtraCsvList[i].equipExtraDescLang);
				}
				
			}

			//可继承/不可继承列表
			EquipItem compareEquip = null;
			foreach(PackData pd in RoleDataManager.getInstance().GetPackList()){
				// A pack item can pass on bonuses when it has the same equip place, a color above
				// White and not above this item's color, and at least one bonus.
				if(pd.mItem.getItemType() == (int)PackType.E_PackEquip){
					compareEquip = ( pd.mItem as EquipItem);
					if(compareEquip.getEquipPlace() == _itemEquipCsv.equipPlace
					   && compareEquip.getItemColor() > (int)ItemChipNetColor.White
					   && compareEquip.getItemColor() <= _itemBaseCsv.itemColor
					   && compareEquip.equipExtraCsvList!=null
					   && compareEquip.equipExtraCsvList.Count>0){
						canInheritList.Add(pd);
					}else{
						cantInheritList.Add(pd);
					}
				}
			}

			//继承消耗
			foreach(KeyValuePair<int,int> pt in _equipStarCsv.equipInheritCostMap){
				ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(pt.Key,"itemBaseMap");
				needStuffList.Add(new ItemSimpleInfo(itemBaseCsv.itemId,itemBaseCsv.itemNameLang,itemBaseCsv.itemIcon,itemBaseCsv.itemColor,pt.Value,RoleDataManager.getInstance().getItemCount(pt.Key)));
			}

		}
		

	}

	#endregion

	#region Equip Group

	/// <summary>
	/// Set display row: the two-argument form is used for member names with a worn flag, the
	/// three-argument form for tier bonuses with a title.
	/// </summary>
	public class EquipGroupUI{

		public string title;
		public string name;
		public bool status;
		
		public EquipGroupUI(string _name,bool _status){
			name = _name;
			status = _status;
		}
		public EquipGroupUI(string _title,string _name,bool _status){
			title = _title;
			name = _name;
			status = _status;
		}

	}

	#endregion

	#region Equip Decom

	/// <summary>
	/// Decompose preview model: the gem stripping price and the merged, VIP-scaled list of returned
	/// items.
	/// </summary>
	public class EquipDecomUI{
		
		public int decomPrice;
		public List<ItemSimpleInfo> equipDecomItemList = new List<ItemSimpleInfo>();
		
		public EquipDecomUI(ItemEquipCsv _itemEquipCsv,EquipStrenCsv _equipStrenCsv,EquipStarCsv _equipStarCsv,EquipGemCsv[] _equipGemCsvArray){
			
			// The price only adds strip costs for sockets that hold a gem, so empty sockets cost
			// nothing.
			for(int i=0;i<_equipGemCsvArray.Length;i++){
				if(_equipGemCsvArray[i] != null){
					decomPrice = decomPrice + _equipGemCsvArray[i].gemStripCost;
				}
			}

			// Item returns from the item, strengthen and star rows are merged by item id; the same
			// id in two sources adds up, such as 3 + 2 = 5.
			Dictionary<int,int> decomItemMap = new Dictionary<int,int>();
			//装备
			if(_itemEquipCsv.equipDecom!=null && _itemEquipCsv.equipDecom.Length>0){
				foreach(string items in _itemEquipCsv.equipDecom.Split(';')){
					int itemid = int.Parse(items.Split(',')[0]);
					int count = int.Parse(items.Split(',')[1]);
					if(decomItemMap.ContainsKey(itemid)){
						int currentValue = decomItemMap[itemid];
						decomItemMap[itemid] = count + currentValue;
					}else{
						decomItemMap.Add(itemid,count);
					}
				}
			}
			//强化
			if(_equipStrenCsv.equipStrenDecom!=null && _equipStrenCsv.equipStrenDecom.Length>0){
				foreach(string items in _equipStrenCsv.equipStrenDecom.Split(';')){
					int itemid = int.Parse(items.Split(',')[0]);
					int count = int.Parse(items.Split(',')[1]);
					if(decomItemMap.ContainsKey(itemid)){
						int currentValue = decomItemMap[itemid];
						decomItemMap[itemid] = count + currentValue;
					}else{
						decomItemMap.Add(itemid,count);
					}
				}
			}
			//星级
			if(_equipStarCsv.equipStarDecom!=null && _equipStarCsv.equipStarDecom.Length>0){
				foreach(string items in _equipStarCsv.equipStarDecom.Split(';')){
					int itemid = int.Parse(items.Split(',')[0]);
					int count = int.Parse(items.Split(',')[1]);
					if(decomItemMap.ContainsKey(itemid)){
						int currentValue = decomItemMap[itemid];
						decomItemMap[itemid] = count + currentValue;
					}else{
						decomItemMap.Add(itemid,count);
					}
				}
			}

			//分解额外获得
			double _decomEquipVefix = 100+ItemManager.getInstance.vipMap.getValue(RoleDataManager.getInstance().characterInfo.vipLvl,"vipMap").equipDecomVipFix;
			_decomEquipVefix = _decomEquipVefix/100;
			foreach(KeyValuePair<int,int> pt in decomItemMap){
				ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(pt.Key,"itemBaseMap");
				// Math.Round with zero digits rounds halves to even: 7 items at 1.5 is 10.5 and
				// becomes 10; the owned count is passed as 0.
				equipDecomItemList.Add(new ItemSimpleInfo(itemBaseCsv.itemId,itemBaseCsv.itemNameLang,itemBaseCsv.itemIcon,itemBaseCsv.itemColor,int.Parse(System.Math.Round(pt.Value * _decomEquipVefix,0).ToString()),0));
			}
		}
	}

	#endregion
}
