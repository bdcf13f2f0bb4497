/// <summary>
/// System id of the honour shop (panel 401 991 00).
/// </summary>
public enum FunctionType : uint
{
    HONOR_SHOP = 991,
}
