/// <summary>
/// Panel ids of the battle record.
/// </summary>
public enum EMFUIPanel : uint
{
    MFUIBR_PVE_WIN = MFUIConstant.UI_ID_BattleVictoryPanel,
}
