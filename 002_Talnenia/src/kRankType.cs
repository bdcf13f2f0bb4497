/// <summary>
/// Tabs of the ranking list (the tab id of the panel).
/// </summary>
public enum kRankType
{
    Level = 0,
    Battle,
    Standing,
    GuildLevel,
    GuildStanding,
}
