using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>
/// Device queries of the client (the component on GameLogic's mAndroidPlugin prefab). Without the
/// native Android library it answers from the process itself: the device type "PC", an id made
/// once and kept in PlayerPrefs, the network state of this machine and the process's memory.
/// </summary>
public class AndroidPlugin : MonoBehaviour, IPlatform
{
    /// <summary>
    /// PlayerPrefs key of the device id.
    /// </summary>
    public const string UUID_KEY = "DeviceUUID";

    /// <summary>No network.</summary>
    public const int NETWORK_NONE = 0;
    /// <summary>Connected through a local network (wifi or cable).</summary>
    public const int NETWORK_LAN = 1;

    private static string m_UUID;

    public string PluginGetDeviceType()
    {
        return "PC";
    }

    /// <summary>
    /// A random id made on first use and stored, so the same machine keeps sending the same id.
    /// </summary>
    public string PluginGetUUID()
    {
        if (string.IsNullOrEmpty(m_UUID))
        {
            m_UUID = PlayerPrefs.GetString(UUID_KEY, string.Empty);
            if (string.IsNullOrEmpty(m_UUID))
            {
                m_UUID = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(UUID_KEY, m_UUID);
                PlayerPrefs.Save();
            }
        }
        return m_UUID;
    }

    public int PluginGetNetworkStatus()
    {
        return NetworkInterface.GetIsNetworkAvailable() ? NETWORK_LAN : NETWORK_NONE;
    }

    /// <summary>
    /// Memory of this process in megabytes.
    /// </summary>
    public long PluginGetUsedMemory()
    {
        using (Process process = Process.GetCurrentProcess())
        {
            return process.WorkingSet64 / (1024 * 1024);
        }
    }
}
