/// <summary>
/// Level types whose daily entries can be bought (ActivitySystem.BuyLevelNumRequest), as the level
/// type numbers of BattleEnum.BattleType.
/// </summary>
public static class BUYLEVELTYPE
{
    /// <summary>The 1v1 PvP arena.</summary>
    public const byte EBLTYPE_PVP_ARENA = (byte)BattleEnum.BattleType.YiVSYi;
}
