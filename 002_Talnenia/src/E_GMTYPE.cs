/// <summary>
/// Kinds of task, as byte codes.
/// </summary>
public enum E_GMTYPE
{
    MAIN = 1,
    BRANCH,
    GUILD,
    DAILY,
}
