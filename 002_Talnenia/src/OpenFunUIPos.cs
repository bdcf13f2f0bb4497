/// <summary>
/// Place of a function button on the main-city HUD: left or right, top, centre or bottom.
/// </summary>
public enum OpenFunUIPos
{
    Null = 0,
    L_T,
    L_C,
    L_B,
    R_T,
    R_C,
    R_B,
}
