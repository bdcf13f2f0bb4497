/// <summary>
/// How a newly opened function button appears on the HUD (openFun.csv openFunEffect).
/// </summary>
public enum OpenFunEffect
{
    Null = 0,
    Direct_Insert,
    Fly,
    Pop,
}
