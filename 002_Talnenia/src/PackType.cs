/// <summary>
/// Item containers addressed in equip requests.
/// </summary>
public enum PackType
{
    E_PackEquip = 0,
    E_PackEquip_Gem,
}
