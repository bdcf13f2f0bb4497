/// <summary>
/// Result of a mount star request (the response's Opt): break-through or advance.
/// </summary>
public enum BREAK_KIND
{
    POLIAN = 0,
    JINJIE,
}
