/// <summary>
/// Names of the game systems' ids used by the mall code.
/// </summary>
public static class SystemDef
{
    /// <summary>
    /// System ids, equal to the middle digits of the system's panel ids in MFUIConstant.
    /// </summary>
    public enum SystemEnum : uint
    {
        /// <summary>The trader mall (panel 401 209 00).</summary>
        TraderMall = 209,
    }
}
