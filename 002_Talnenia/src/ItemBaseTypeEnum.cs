/// <summary>
/// Item types of item.csv (itemType) by the item class ItemManager builds for each; the values are
/// those of ItemBase.ItemType.
/// </summary>
public enum ItemBaseTypeEnum
{
    Item = 0, // ItemBase.ItemType.BASIC
    ItemCurrency = 1, // ItemBase.ItemType.RES
    ItemEquip = 2, // ItemBase.ItemType.EQUIP
    ItemDress = 3, // ItemBase.ItemType.DRESS
    ItemStuff = 4, // ItemBase.ItemType.STUFF
    ItemGem = 5, // ItemBase.ItemType.GEM
    ItemProp = 6, // ItemBase.ItemType.PROP
    ItemSupply = 7, // ItemBase.ItemType.SUPPLY
    ItemTask = 8, // ItemBase.ItemType.TASK
    ItemOther = 9, // ItemBase.ItemType.PART
    ItemSoul = 10, // ItemBase.ItemType.SOUL
    ItemMountSpall = 11, // ItemBase.ItemType.MOUNTCHIP
}
