/// <summary>
/// Tabs of the book-power panel (tab ids 1 and 2, as MFUIConstant.UI_ID_BookPowerGetRes/UpBattle).
/// </summary>
public enum kPowerType
{
    kGetRes = 1,
    kUpBattle = 2,
}
