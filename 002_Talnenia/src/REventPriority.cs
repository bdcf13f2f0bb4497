/// <summary>
/// Priority of a region event; higher values run first.
/// </summary>
public enum REventPriority
{
    Normal = 0,
    FightGuide,
}
