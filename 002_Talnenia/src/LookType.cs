/// <summary>
/// What LookAtObject points the arrow at.
/// </summary>
public enum LookType
{
    Monster = 0,
    Flag,
}
