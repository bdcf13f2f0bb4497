/// <summary>
/// Kinds of training (normal or epic), as byte codes.
/// </summary>
public enum XLTYPE
{
    NORMAL = 1,
    EPIC,
}
