/*
 * Gem item backed by an equip-gem table row. Both constructors load the row and, when the gem has
 * an upgrade target, read from the target row how many gems the upgrade needs. The getters expose
 * row fields directly. getTips builds a fresh tips object with one property entry per gem
 * attribute.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class EquipGem : ItemBase {
    private EquipGemCsv equipGemCsv;
    int needGemCount;

	public EquipGem (ItemBaseNetData _itemBaseNet):base(_itemBaseNet)
    {
        equipGemCsv = ItemManager.getInstance.equipGemMap.getValue(_itemBaseNet.itemId, "equipGemMap");
        // With no target (0 or below), needGemCount stays 0, which getNeedGemCount then returns.
        if (equipGemCsv.upgradeTarget>0)
        {
            EquipGemCsv nextCsv = ItemManager.getInstance.equipGemMap.getValue(equipGemCsv.upgradeTarget, "equipGemMap");
            // The count is the second comma field of the target row's upgradeCost, not of this
            // gem's own row.
            needGemCount = int.Parse(nextCsv.upgradeCost.Split(',')[1]);
        }
    }
    public EquipGem (int _itemId):base(_itemId)
    {
        equipGemCsv = ItemManager.getInstance.equipGemMap.getValue(_itemId, "equipGemMap");
        if (equipGemCsv.upgradeTarget > 0)
        {
            EquipGemCsv nextCsv = ItemManager.getInstance.equipGemMap.getValue(equipGemCsv.upgradeTarget, "equipGemMap");
            needGemCount = int.Parse(nextCsv.upgradeCost.Split(',')[1]);
        }
    }

    /// <summary>
    /// 下一等级宝石ID
    /// </summary>
    /// <returns></returns>
    public int getNextGemId()
    {
        return equipGemCsv.upgradeTarget;
    }
    /// <summary>
    /// 当前等级
    /// </summary>
    /// <returns></returns>
    public int getGemLevel()
    {
        return equipGemCsv.gemLv;
    }
    /// <summary>
    /// 升级所需宝石数
    /// </summary>
    /// <returns></returns>
    public int getNeedGemCount()
    {
        return needGemCount;
    }
    /// <summary>
    /// 拆解费用
    /// </summary>
    /// <returns></returns>
    public int getGemStripCost()
    {
        return equipGemCsv.gemStripCost;
    }
    /// <summary>
    /// 宝石类型
    /// </summary>
    /// <returns></returns>
    public int getGemType()
    {
        return equipGemCsv.gemType;
    }

    public EquipGemTips getTips()
    {
        // Not cached: every call rebuilds the property list from the table.
        return new EquipGemTips(itemBaseCsv, equipGemCsv);
    }

    public class EquipGemTips : ItemBase.ItemTips
    {
        public int level;
        public List<GemProperty> gemPArray = new List<GemProperty>();
        /// <summary>
        /// Color 0 is passed to the base tips regardless of the item's color.
        /// </summary>
        public EquipGemTips(ItemBaseCsv _itemBaseCsv, EquipGemCsv _equipGemCsv) : base(_itemBaseCsv,0)
        {
            level = _equipGemCsv.gemLv;
            // Each attrMap entry gives one property named by the attribute id's language text. It
            // holds the entry's value and the gem's own item icon, so every entry shares one icon.
            foreach (KeyValuePair<int, int> keyV in _equipGemCsv.attrMap)
            {
                gemPArray.Add(new GemProperty(ItemManager.getInstance.getLanguageText(keyV.Key),
                    ItemManager.getInstance.itemBaseMap.getValue(_equipGemCsv.gemId,"itemBaseMap").itemIcon,
                    keyV.Value));
            }

        }
    }
    /// <summary>
    /// Plain value holder for a gem's id, name, icon, type and level.
    /// </summary>
    public class GemSimpleInfo
    {
        public int itemId;
        public string itemName;
        public string itemIcon;
        public int type;
        public int level;
        public GemSimpleInfo(int _itemId, string _itemName, string _itemIcon, int _type, int _level)
        {
            itemId = _itemId;
            itemName = _itemName;
            itemIcon = _itemIcon;
            type = _type;
            level = _level;
        }
    }
    public class GemProperty
    {
        public string name;
        public string icon;
        public int value;
        public GemProperty(string _name, string _icon, int _value)
        {
            name = _name;
            icon = _icon;
            value = _value;
        }
    }
}
