/// <summary>
/// Currencies and points given as rewards, as byte codes.
/// </summary>
public enum E_ECONOMIC_TYPE
{
    GAMECOIN = 1,
    DIAMOND,
    HONORPOINT,
    EXP,
    SKILLPOINT,
    MOUNTSPOINT,
}
