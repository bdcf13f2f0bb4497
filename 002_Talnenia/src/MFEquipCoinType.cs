/// <summary>
/// What an equipment extraction gives: ability or property coins.
/// </summary>
public enum MFEquipCoinType
{
    ABILITY_EQUIP = 0,
    PROPERTY_EQUIP,
}
