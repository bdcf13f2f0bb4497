/// <summary>
/// What the client asks of the device: its type, a stable id, the network state and the memory in
/// use. AndroidPlugin answers on every platform without a native plug-in.
/// </summary>
public interface IPlatform
{
    string PluginGetDeviceType();

    string PluginGetUUID();

    int PluginGetNetworkStatus();

    long PluginGetUsedMemory();
}
