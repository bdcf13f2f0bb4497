using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Paths and server addresses of the client. The addresses come from the settings file
/// StreamingAssets/config/project.txt (KEY=VALUE lines, '#' comments), read once on first use;
/// keys missing from the file keep the defaults below, which all point at 127.0.0.1. Paths derive
/// from the Application folders: StreamingAssets is the URL form ("file://..."), the *Folder and
/// Base* members are plain paths.
/// </summary>
public class ProjectSystem : MonoBehaviour
{
    /// <summary>
    /// Name of the settings file under the streaming assets folder.
    /// </summary>
    public const string SETTINGS_FILE = "/config/project.txt";

    /// <summary>
    /// URL scheme in front of StreamingAssets; SceneManager strips it to get a file path.
    /// </summary>
    public const string PrefixPlatform = "file://";

    /// <summary>
    /// File ending of the sound bundles under /sound and /res/sound.
    /// </summary>
    public const string SoundPrefix = ".assetBundles";

    /// <summary>
    /// The UI driver loads images by their own path (no redirection to another format).
    /// </summary>
    public static bool RedirectImage = false;

    private static readonly object m_Lock = new object();
    private static Dictionary<string, string> m_Settings;
    private static string m_UpdateDefaultResName;

    private static readonly Dictionary<string, string> m_Defaults = new Dictionary<string, string>
    {
        { "MF_YHT_URL", "http://127.0.0.1:8080/passport" },
        { "MF_GAME_URL", "http://127.0.0.1:8080/game" },
        { "PROXY_URL", "0" },
        { "VOICE_URL", "http://127.0.0.1:8082/Voice/upload" },
        { "UPDATE_REMOTE_ROOT_URL", "http://127.0.0.1:8080/update/" },
        { "UPDATE_FILE_NAME", "/update.txt" },
        { "UPDATE_DEFAULT_RESNAME", "" },
        { "BATTLE_EDITOR_IP", "127.0.0.1:35000:60000" },
        { "ART_PLACEHOLDERS", "1" },
    };

    /// <summary>Passport server (sign-in, register, server list, version check).</summary>
    public static string MF_YHT_URL
    {
        get { return GetSetting("MF_YHT_URL"); }
    }

    /// <summary>Game web address.</summary>
    public static string MF_GAME_URL
    {
        get { return GetSetting("MF_GAME_URL"); }
    }

    /// <summary>"1" when the game and battle connections go through the proxy framing.</summary>
    public static string PROXY_URL
    {
        get { return GetSetting("PROXY_URL"); }
    }

    /// <summary>Voice upload address; files are fetched from VOICE_URL + "/" + name.</summary>
    public static string VOICE_URL
    {
        get { return GetSetting("VOICE_URL"); }
    }

    /// <summary>Root URL of the patch files.</summary>
    public static string UPDATE_REMOTE_ROOT_URL
    {
        get { return GetSetting("UPDATE_REMOTE_ROOT_URL"); }
    }

    /// <summary>Name (with leading '/') of the update list file.</summary>
    public static string UPDATE_FILE_NAME
    {
        get { return GetSetting("UPDATE_FILE_NAME"); }
    }

    /// <summary>Battle server "ip:port:port" of the editor battle harness.</summary>
    public static string BATTLE_EDITOR_IP
    {
        get { return GetSetting("BATTLE_EDITOR_IP"); }
    }

    /// <summary>
    /// Resource pack in use; starts from the setting and is replaced by the saved or chosen pack.
    /// </summary>
    public static string UPDATE_DEFAULT_RESNAME
    {
        get
        {
            lock (m_Lock)
            {
                if (m_UpdateDefaultResName == null)
                {
                    m_UpdateDefaultResName = GetSetting("UPDATE_DEFAULT_RESNAME");
                }
                return m_UpdateDefaultResName;
            }
        }
        set
        {
            lock (m_Lock)
            {
                m_UpdateDefaultResName = value;
            }
        }
    }

    /// <summary>Streaming assets as a URL ("file://" + path), for WWW loads.</summary>
    public static string StreamingAssets
    {
        get { return PrefixPlatform + StreamingAssetsFolder; }
    }

    /// <summary>Streaming assets folder as a file path.</summary>
    public static string StreamingAssetsFolder
    {
        get { return Application.streamingAssetsPath; }
    }

    /// <summary>Folder the packed MPQ archives are copied from (it holds MPQ/).</summary>
    public static string BaseMPQ
    {
        get { return Application.streamingAssetsPath; }
    }

    /// <summary>Writable folder for files the client caches (voice messages).</summary>
    public static string BaseStreamingAssets
    {
        get { return StorageFolder; }
    }

    /// <summary>Writable folder of the client: unpacked MPQ, options, debug dumps.</summary>
    public static string StorageFolder
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>The application's data folder.</summary>
    public static string ApplicationdataPath
    {
        get { return Application.dataPath; }
    }

    /// <summary>File holding the version of the unpacked resources.</summary>
    public static string VersionAssets
    {
        get { return StorageFolder + "/version.txt"; }
    }

    /// <summary>
    /// Root under which UI files are looked up: "mpq://" + "/ui_edit/..." names the resource.
    /// </summary>
    public static string GetRootPath()
    {
        return "mpq://";
    }

    /// <summary>
    /// Value of a setting: from the settings file when it names the key, else the built-in
    /// default (null for an unknown key).
    /// </summary>
    public static string GetSetting(string key)
    {
        Dictionary<string, string> settings = Settings;
        string value;
        if (settings.TryGetValue(key, out value))
        {
            return value;
        }
        if (m_Defaults.TryGetValue(key, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Reads KEY=VALUE lines; blank lines and lines starting with '#' are skipped, keys and values
    /// are trimmed, and a later line for the same key wins. Lines without '=' are ignored.
    /// </summary>
    public static Dictionary<string, string> ParseSettings(string text)
    {
        Dictionary<string, string> settings = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(text))
        {
            return settings;
        }
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            int at = line.IndexOf('=');
            if (at <= 0)
            {
                continue;
            }
            settings[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
        }
        return settings;
    }

    /// <summary>
    /// Replaces the settings with those of the given file (none when it is missing), e.g. to run
    /// against other servers.
    /// </summary>
    public static void LoadSettings(string path)
    {
        string text = null;
        if (File.Exists(path))
        {
            text = File.ReadAllText(path);
        }
        else
        {
            Debuger.LogWarning("ProjectSystem: no settings file " + path + ", using the defaults");
        }
        lock (m_Lock)
        {
            m_Settings = ParseSettings(text);
            m_UpdateDefaultResName = null;
        }
    }

    private static Dictionary<string, string> Settings
    {
        get
        {
            lock (m_Lock)
            {
                if (m_Settings != null)
                {
                    return m_Settings;
                }
            }
            LoadSettings(Application.streamingAssetsPath + SETTINGS_FILE);
            lock (m_Lock)
            {
                return m_Settings;
            }
        }
    }
}
