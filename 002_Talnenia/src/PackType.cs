/// <summary>
/// Item types (ItemBase.ItemType) the equipment panels pick from the pack: equipment and gems.
/// </summary>
public enum PackType
{
    E_PackEquip = (int)ItemBase.ItemType.EQUIP,
    E_PackEquip_Gem = (int)ItemBase.ItemType.GEM,
}
