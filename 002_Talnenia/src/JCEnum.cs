/// <summary>
/// Item states shown in the equipment details.
/// </summary>
public static class JCEnum
{
    /// <summary>
    /// Binding of an item (ItemProp.bindStatus), as ItemBase.BindType: not bound, bound, bound
    /// when equipped.
    /// </summary>
    public enum BINDING : byte
    {
        CANT_NOT_TIEING = 0, // ItemBase.BindType.UNBIND
        CANT_TIEING = 1, // ItemBase.BindType.BIND
        COMDITION_TIEING = 2, // ItemBase.BindType.UNKNOWN
    }
}
