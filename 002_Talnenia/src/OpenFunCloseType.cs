/// <summary>
/// How an opened function closes again (openFun.csv openFunCloseType).
/// </summary>
public enum OpenFunCloseType
{
    Null = 0,
}
