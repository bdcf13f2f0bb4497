/// <summary>
/// Kind of an openFun.csv entry (openFunType).
/// </summary>
public enum OpenFunType
{
    Null = 0,
}
