/// <summary>
/// Static access to the device queries. GameLogic sets mIPlatform from its plug-in object; until
/// then (and after it is gone) the answers come from a plain AndroidPlugin-like fallback: device
/// "PC", no id, no network known, no memory figure.
/// </summary>
public static class PlatformMgr
{
    /// <summary>
    /// The platform in use, set by GameLogic.InitPlatFormManager.
    /// </summary>
    public static IPlatform mIPlatform;

    public static string PluginGetDeviceType()
    {
        return mIPlatform != null ? mIPlatform.PluginGetDeviceType() : "PC";
    }

    public static string PluginGetUUID()
    {
        return mIPlatform != null ? mIPlatform.PluginGetUUID() : string.Empty;
    }

    public static int PluginGetNetworkStatus()
    {
        return mIPlatform != null ? mIPlatform.PluginGetNetworkStatus() : 0;
    }

    /// <summary>
    /// Memory in use in megabytes, 0 without a platform.
    /// </summary>
    public static long PluginGetUsedMemory()
    {
        return mIPlatform != null ? mIPlatform.PluginGetUsedMemory() : 0;
    }
}
