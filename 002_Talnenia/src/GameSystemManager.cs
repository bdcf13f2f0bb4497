/// <summary>
/// Names of the game systems' ids (the SSS of a 401SSSTT panel id, see UIData).
/// </summary>
public static class GameSystemManager
{
    /// <summary>
    /// System ids, equal to the middle digits of the system's panel ids in MFUIConstant.
    /// </summary>
    public enum GM_SysID : uint
    {
        /// <summary>Divination (panel 401 202 00).</summary>
        eDivine = 202,
        /// <summary>Activities (panel 401 210 00).</summary>
        eActivity = 210,
    }
}
