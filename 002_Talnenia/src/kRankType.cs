/// <summary>
/// Tabs of the ranking list (the tab id of the panel).
/// </summary>
public enum kRankType : uint
{
    Level = 1,
    Battle,
    Standing,
    GuildLevel,
    GuildStanding,
}
