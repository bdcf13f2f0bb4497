/// <summary>
/// Panel ids of the endless-defence (guard) and daily-task code. The guard buff and personal
/// level-up panels have no panel class; their ids open nothing and closing them does nothing.
/// </summary>
public static class UIFormIDs
{
    public const uint eUIGuardResultPanel = MFUIConstant.UI_ID_EndlessDefenceResult;
    public const uint eUIGraceGResultPanel = MFUIConstant.UI_ID_EndlessDefenceSettle;
    public const uint eUIDailyTaskPanel = MFUIConstant.UI_ID_DailyTaskPanel;
    public const uint eUIGuardBuffPanel = 0x5003FFFF;
    public const uint eUIPersonLvUpPanel = 0x5004FFFF;
}
