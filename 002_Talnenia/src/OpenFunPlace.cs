/// <summary>
/// Where an opened function's button lives (openFun.csv openFunPlace).
/// </summary>
public enum OpenFunPlace
{
    Null = 0,
}
