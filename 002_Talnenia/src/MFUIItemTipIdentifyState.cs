/// <summary>
/// Whether an equipment item is identified (EquipItem.getIdentify()).
/// </summary>
public enum MFUIItemTipIdentifyState
{
    eIdentify_NO = 0,
    eIdentify_IS = 1,
}
