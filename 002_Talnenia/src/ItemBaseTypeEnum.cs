/// <summary>
/// The itemType of item.csv as ItemManager.getItem names it, one value per item subclass; the
/// values are those of ItemBase.ItemType (BASIC 0, RES 1, EQUIP 2 ... MOUNTCHIP 11).
/// </summary>
public enum ItemBaseTypeEnum
{
    /// <summary>
    /// 基础道具: ItemBase
    /// </summary>
    Item = 0,
    /// <summary>
    /// 资源: ItemCurrency
    /// </summary>
    ItemCurrency = 1,
    /// <summary>
    /// 装备: EquipItem
    /// </summary>
    ItemEquip = 2,
    /// <summary>
    /// 时装: EquipDress
    /// </summary>
    ItemDress = 3,
    /// <summary>
    /// 提升兵种: ItemStuff
    /// </summary>
    ItemStuff = 4,
    /// <summary>
    /// 宝石: EquipGem
    /// </summary>
    ItemGem = 5,
    /// <summary>
    /// 道具: ItemProp
    /// </summary>
    ItemProp = 6,
    /// <summary>
    /// 补给品: ItemSupply
    /// </summary>
    ItemSupply = 7,
    /// <summary>
    /// 任务道具: ItemTask
    /// </summary>
    ItemTask = 8,
    /// <summary>
    /// 装备部件 and the like: ItemOther
    /// </summary>
    ItemOther = 9,
    /// <summary>
    /// 魂魄: ItemSoul
    /// </summary>
    ItemSoul = 10,
    /// <summary>
    /// 坐骑碎片: ItemMountSpall
    /// </summary>
    ItemMountSpall = 11,
}
