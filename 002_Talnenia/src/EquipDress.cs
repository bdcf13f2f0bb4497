/*
 * Dress item built from a dress table row, plus an equip-group row when the dress belongs to a
 * set. Both constructors resolve these rows and then call getTips. getTips creates the DressTips
 * once, computing combat power from the dress attributes. On every call it also rebuilds the set
 * display by checking which set members appear in the player's dress data. getEquipDecom turns the
 * dress's decomposition list into item rewards scaled by the days the dress has left.
 */
using Talnenia.Net;
using System.Collections.Generic;
using System;

public class EquipDress : ItemBase {
    private ItemDressCsv itemDressCsv;
    private EquipGroupCsv equipGroupCsv;
    private DressTips dressTips;

    public List<EquipDressBaseProperty> basePList = new List<EquipDressBaseProperty>();

	public EquipDress (ItemBaseNetData _itemBaseNet):base(_itemBaseNet)
    {
        // itemBaseCsv, read by getTips, comes from the base constructor; getTips must run after
        // both lookups below.
        itemDressCsv = ItemManager.getInstance.itemDressMap.getValue(_itemBaseNet.itemId, "itemDressMap");
        // Without a set (equipGroup 0 or below) equipGroupCsv stays null and getTips skips the set
        // display.
        if (itemDressCsv.equipGroup>0)
        {
            equipGroupCsv = ItemManager.getInstance.equipGroupMap.getValue(itemDressCsv.equipGroup, "equipGroupMap");
        }
        getTips();
        
    }

    public EquipDress(int _itemId)
        : base(_itemId)
    {
        itemDressCsv = ItemManager.getInstance.itemDressMap.getValue(_itemId, "itemDressMap");
        if (itemDressCsv.equipGroup > 0)
        {
            equipGroupCsv = ItemManager.getInstance.equipGroupMap.getValue(itemDressCsv.equipGroup, "equipGroupMap");
        }
        getTips();

    }

    public int getAllPower()
    {
        // Set because both constructors call getTips.
        return dressTips.power;
    }

    public ItemDressCsv getItemDressCsv()
    {
        return itemDressCsv;
    }

    public class DressTips : ItemBase.ItemTips
    {
        public string dressGroupName;
        public List<EquipItem.EquipGroupUI> dressGroupNameList;
        public List<EquipItem.EquipGroupUI> dressGroupAttrList;
        public Dictionary<int, int> dressRenewPriceMap;
        public List<EquipDressBaseProperty> basePList = new List<EquipDressBaseProperty>();
        public DressTips(ItemBaseCsv _itemBaseCsv, ItemDressCsv _itemDressCsv, EquipGroupCsv _equipGroupCsv, int _color)
            : base(_itemBaseCsv,_color)
        {
            effect3D = _itemDressCsv.effect3D;
            dressEffect = _itemDressCsv.dressEffect;
            place = _itemDressCsv.dressPlace;
            prof = _itemDressCsv.dressProf;
            profLang = _itemDressCsv.dressProfLang;
            bind = _itemBaseCsv.itemBind;
            bindLang = _itemBaseCsv.itemBindLang;
            dressRenewPriceMap = _itemDressCsv.dressRenewPriceMap;
            // Each attrMap entry becomes one property with the entry's value as base and advP left
            // at 0. Power is therefore the sum of value × attrBpWorth per attribute: values 50 and
            // 20 with worths 2 and 3 give 160.
            foreach (KeyValuePair<int, int> keyV in _itemDressCsv.attrMap)
            {
                // The name argument is not stored; the property takes the language text of the
                // attribute id.
                basePList.Add(new EquipDressBaseProperty("语言包名称",keyV.Key,keyV.Value));
            }

            foreach (EquipDressBaseProperty bP in basePList)
            {
                
                power+=(bP.baseP+bP.advP) * ItemManager.getInstance.attrMapById[bP.pId].attrBpWorth;
            }

        }
        public string effect3D { get; set; }

        public int dressEffect { get; set; }

        public int place { get; set; }

        public int prof { get; set; }

        public string profLang { get; set; }

        public int bind { get; set; }

        public string bindLang { get; set; }

        public int power { get; set; }

        public int isIdentify { get; set; }
    }
    public DressTips getTips()
    {
        // Tips and power are built once; the set lists below are rebuilt each call from current
        // dress data.
        if (dressTips == null)
        {
            dressTips = new DressTips(itemBaseCsv, itemDressCsv, equipGroupCsv, (itemBaseCsv).itemColor);
        }
        //装备成套属性显示
        if (equipGroupCsv != null)
        {
            dressTips.dressGroupName = equipGroupCsv.equipGroupNameLang;
            dressTips.dressGroupNameList = new List<EquipItem.EquipGroupUI>();
            dressTips.dressGroupAttrList = new List<EquipItem.EquipGroupUI>();
            int hadIns = 0;

            // equipGroupList is a comma list of item ids, one name entry each; hadIns counts those
            // the player has.
            string[] itemIdStrArr = equipGroupCsv.equipGroupList.Split(',');
            foreach (string itemStr in itemIdStrArr)
            {
                int itemId = int.Parse(itemStr);
                string itemStrName = ItemManager.getInstance.itemBaseMap.getValue(itemId, "itemBaseMap").itemNameLang;
                EquipItem.EquipGroupUI equipGroupUI = new EquipItem.EquipGroupUI(itemStrName, false);
                foreach (ItemBase item in RoleDataManager.getInstance().GetDressData())
                {
                    // Only entries with a period above -1 count, and the break keeps one member
                    // from counting twice.
                    if (itemId == item.getItemId() && item.getItemPeriod() > -1)
                    {
                        equipGroupUI.status = true;
                        hadIns++;
                        break;
                    }
                }
                dressTips.dressGroupNameList.Add(equipGroupUI);
            }

            // Only 2-, 3- and 4-piece bonuses are read; with 3 members owned, the 2- and 3-piece
            // rows are active and the 4-piece row is not.
            for (int i = 2; i <= 4; i++)
            {
                if (equipGroupCsv.equipGroupAttrMap.ContainsKey(i))
                {
                    // The title is the groupTitle dictionary entry for the piece count; the text
                    // comes from the equipExtra row the set names.
                    string equipGroupAttrStr = ItemManager.getInstance.gameDictMap.getValue("groupTitle","gameDictMap").getValue(i,"gameDictMap");
                    dressTips.dressGroupAttrList.Add(new EquipItem.EquipGroupUI(equipGroupAttrStr,ItemManager.getInstance.equipExtraMap.getValue(equipGroupCsv.equipGroupAttrMap[i], "equipExtraMap").equipExtraDescLang, hadIns >= i));
                }
            }
        }
        return dressTips;
    }

    public DressDecomUI getEquipDecom()
    {
        return new DressDecomUI(itemDressCsv,getItemLastTime(),getItemPeriod());
    }
    public class DressDecomUI
    {
        public List<ItemSimpleInfo> dreessDecomItemList = new List<ItemSimpleInfo>();
        public DressDecomUI(ItemDressCsv _itemDressCsv, DateTime _itemLastTime, int _itemPeriod)
        {
            // dressDecom is a ';' list of "itemId,count" pairs; repeated ids are summed, so
            // "5,2;5,3" gives item 5 a count of 5.
            Dictionary<int, int> decomItems = new Dictionary<int, int>();
            if (_itemDressCsv.dressDecom != null && _itemDressCsv.dressDecom.Length > 0)
            {
                string[] strings = _itemDressCsv.dressDecom.Split(';');
                foreach (string str in strings)
                {
                    int itemId = int.Parse(str.Split(',')[0]);
                    int itemNum = int.Parse(str.Split(',')[1]);
                    if (decomItems.ContainsKey(itemId))
                    {
                        int numTemp = decomItems[itemId];
                        decomItems[itemId] = itemNum + numTemp;
                    }
                    else
                    {
                        decomItems.Add(itemId, itemNum);
                    }
                }
            }

            // Days left decide the payout. A positive period rounds the remaining span up to whole
            // days, a period of 0 uses the dressForeverWorthDays config value, and a negative
            // period leaves 0.
            int dressDays = 0;
            if (_itemPeriod > 0)
            {
                TimeSpan temp = DictionaryTools.getLastTimeSpan(_itemLastTime);
                
                dressDays = temp.Days;
                // A span of 2 days 3 hours counts as 3 days; leftover milliseconds alone do not
                // add a day.
                if ((temp.Hours + temp.Minutes + temp.Seconds) > 0)
                {
                    dressDays++;
                }
            }
            else if(_itemPeriod == 0)
            {
                dressDays = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("dressForeverWorthDays", "gameConfigMap").gameConfigValue);
            }

            // Each output count is count × (dressDecomFix1 + dressDecomFix2 × days); count 2, fix
            // values 10 and 1, and 3 days give 2 × 13 = 26.
            foreach (KeyValuePair<int,int> kp in decomItems)
            {
                ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(kp.Key, "itemBaseMap");
                dreessDecomItemList.Add(new ItemSimpleInfo(itemBaseCsv.itemId, itemBaseCsv.itemNameLang,
                itemBaseCsv.itemIcon, itemBaseCsv.itemColor, (kp.Value * (ItemManager.getInstance.mathConfigMap.getValue("dressDecomFix1", "mathConfigMap").mathConfigValue+(ItemManager.getInstance.mathConfigMap.getValue("dressDecomFix2", "mathConfigMap").mathConfigValue*dressDays))), 0));
            }
        }
    }

    public class EquipDressBaseProperty
    {
        public string name;
        public int pId;
        public int baseP;
        public int advP;
        /// <summary>
        /// Leaves advP at 0.
        /// </summary>
        public EquipDressBaseProperty(string _name, int _pId, int _baseP)
        {
            //基础属性
            name = ItemManager.getInstance.getLanguageText(_pId);
            pId = _pId;
            baseP = _baseP;
        }

        public EquipDressBaseProperty(string _name, int _pId, int _baseP, int _advP)
        {
            //基础属性
            name = ItemManager.getInstance.getLanguageText(_pId);
            pId = _pId;
            baseP = _baseP;
            advP = _advP;
        }
    }
}
