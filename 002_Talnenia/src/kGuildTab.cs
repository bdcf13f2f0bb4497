/// <summary>
/// Tabs of the guild panel. UserData holds the value and is read back with (uint), so the
/// underlying type is uint.
/// </summary>
public enum kGuildTab : uint
{
    kOverview = 1,
    kMembers,
    kActivity,
    kShop,
}
