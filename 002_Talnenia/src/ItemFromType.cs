/// <summary>
/// Where an item shown in chat comes from.
/// </summary>
public enum ItemFromType
{
    EquipFrom = 0,
    BagFrom,
    FashoonFrom,
}
