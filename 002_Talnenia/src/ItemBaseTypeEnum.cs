/// <summary>
/// Item types of item.csv (itemType) by the item class ItemManager builds for each; the values are
/// those of ItemBase.ItemType.
/// </summary>
public enum ItemBaseTypeEnum
{
    Item = (int)ItemBase.ItemType.BASIC,
    ItemCurrency = (int)ItemBase.ItemType.RES,
    ItemEquip = (int)ItemBase.ItemType.EQUIP,
    ItemDress = (int)ItemBase.ItemType.DRESS,
    ItemStuff = (int)ItemBase.ItemType.STUFF,
    ItemGem = (int)ItemBase.ItemType.GEM,
    ItemProp = (int)ItemBase.ItemType.PROP,
    ItemSupply = (int)ItemBase.ItemType.SUPPLY,
    ItemTask = (int)ItemBase.ItemType.TASK,
    ItemOther = (int)ItemBase.ItemType.PART,
    ItemSoul = (int)ItemBase.ItemType.SOUL,
    ItemMountSpall = (int)ItemBase.ItemType.MOUNTCHIP,
}
