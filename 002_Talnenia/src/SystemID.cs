/// <summary>
/// System id of the region map. Region maps have no panel; the id is one no panel uses.
/// </summary>
public enum SystemID : uint
{
    RegionMapSystem = 101,
}
