/// <summary>
/// Panel ids of the daily-activity code.
/// </summary>
public enum UIControllerID : uint
{
    DailyActivity = MFUIConstant.UI_ID_DailyActivityPanel,
}
