/// <summary>
/// Which ranking a column header set belongs to.
/// </summary>
public enum kRankFuncId
{
    kLevelId = 20101,
    kBattleId,
    kStandingId,
    kGuildLvId,
    kGuildStId,
}
