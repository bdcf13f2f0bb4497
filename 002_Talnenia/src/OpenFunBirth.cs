/// <summary>
/// When an opened function's button is created (openFun.csv openFunBirth).
/// </summary>
public enum OpenFunBirth
{
    Null = 0,
}
