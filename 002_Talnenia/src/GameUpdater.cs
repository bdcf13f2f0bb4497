using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// Brings the resource files up to date (the component on the __GameUpdater object). The update
/// list at the passport's update URL has one file a line: "name,size,md5" (a '#' line is a
/// comment). A file is needed when the list of files already present (ProjectSystem.VersionAssets,
/// same format) has no line with its name and md5. The files are downloaded from
/// ProjectSystem.UPDATE_REMOTE_ROOT_URL + name into StorageFolder/MPQ/ on a worker thread, checked
/// against their md5, and the list of files present is rewritten. The listener hears of it in
/// Update, on the main thread. An empty URL means there is nothing to update.
/// </summary>
public class GameUpdater : MonoBehaviour
{
    /// <summary>
    /// One file of an update list.
    /// </summary>
    public class Entry
    {
        public string m_Name;
        public long m_Size;
        public string m_Md5;
    }

    private GameUpdaterListen m_Listen;
    private List<Entry> m_Needed = new List<Entry>();
    private List<Entry> m_All = new List<Entry>();
    private Thread m_Thread;
    private readonly object m_Lock = new object();
    private long m_Downloaded;
    private long m_Total;
    private long m_Speed;
    private bool m_Validating;
    private bool m_ValidatingSent;
    private bool m_Done;
    private Exception m_Error;
    private Exception m_InitError;
    private bool m_Reported;

    public void SetListen(GameUpdaterListen listen)
    {
        m_Listen = listen;
    }

    /// <summary>
    /// Reads the update list at url and returns the bytes to download (0: all up to date, or no
    /// list). A list that cannot be read counts as nothing to update; Start_Updater reports it.
    /// </summary>
    public long CheckNeedUpdate(string url, string versionId)
    {
        m_Needed.Clear();
        m_All.Clear();
        m_InitError = null;
        if (string.IsNullOrEmpty(url))
        {
            return 0;
        }
        try
        {
            string text;
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(15);
                text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            m_All = ParseList(text);
            Dictionary<string, string> present = new Dictionary<string, string>();
            if (File.Exists(ProjectSystem.VersionAssets))
            {
                foreach (Entry entry in ParseList(File.ReadAllText(ProjectSystem.VersionAssets)))
                {
                    present[entry.m_Name] = entry.m_Md5;
                }
            }
            m_Needed = NeededEntries(m_All, present);
        }
        catch (Exception e)
        {
            m_InitError = e;
            return 0;
        }
        long size = 0;
        foreach (Entry entry in m_Needed)
        {
            size += entry.m_Size;
        }
        return size;
    }

    /// <summary>
    /// The entries of an update list, in order; lines that are not "name,size,md5" are skipped.
    /// </summary>
    public static List<Entry> ParseList(string text)
    {
        List<Entry> entries = new List<Entry>();
        if (string.IsNullOrEmpty(text))
        {
            return entries;
        }
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == '#')
            {
                continue;
            }
            string[] parts = line.Split(',');
            long size;
            if (parts.Length != 3 || parts[0].Trim().Length == 0 || !long.TryParse(parts[1].Trim(), out size) || size < 0)
            {
                continue;
            }
            Entry entry = new Entry();
            entry.m_Name = parts[0].Trim();
            entry.m_Size = size;
            entry.m_Md5 = parts[2].Trim().ToLowerInvariant();
            entries.Add(entry);
        }
        return entries;
    }

    /// <summary>
    /// The entries whose name is not present with the same md5.
    /// </summary>
    public static List<Entry> NeededEntries(List<Entry> all, Dictionary<string, string> present)
    {
        List<Entry> needed = new List<Entry>();
        foreach (Entry entry in all)
        {
            string md5;
            if (!present.TryGetValue(entry.m_Name, out md5) || md5 != entry.m_Md5)
            {
                needed.Add(entry);
            }
        }
        return needed;
    }

    /// <summary>
    /// Downloads the files CheckNeedUpdate found; the listener hears of the outcome.
    /// </summary>
    public void Start_Updater(string url, string versionId)
    {
        if (m_Thread != null)
        {
            return;
        }
        m_Reported = false;
        lock (m_Lock)
        {
            m_Total = 0;
            foreach (Entry entry in m_Needed)
            {
                m_Total += entry.m_Size;
            }
        }
        if (m_InitError != null || m_Needed.Count == 0)
        {
            lock (m_Lock)
            {
                m_Done = m_InitError == null;
            }
            return;
        }
        m_Thread = new Thread(Download);
        m_Thread.IsBackground = true;
        m_Thread.Name = "GameUpdater";
        m_Thread.Start();
    }

    protected void Update()
    {
        if (m_Listen == null || m_Reported)
        {
            return;
        }
        long downloaded;
        long total;
        long speed;
        bool validating;
        bool done;
        Exception error;
        lock (m_Lock)
        {
            downloaded = m_Downloaded;
            total = m_Total;
            speed = m_Speed;
            validating = m_Validating;
            done = m_Done;
            error = m_Error;
        }
        if (m_InitError != null)
        {
            m_Reported = true;
            m_Listen.OnGameInitError(m_InitError);
            return;
        }
        if (error != null)
        {
            m_Reported = true;
            if (error is UnauthorizedAccessException || error is DirectoryNotFoundException)
            {
                m_Listen.OnGameCreateDirectoryInfoError(error);
            }
            else if (error is IOException && error.HResult == unchecked((int)0x80070070))
            {
                m_Listen.OnGameUpdaterNoEnough(error);
            }
            else
            {
                m_Listen.OnGameUpdaterError(error);
            }
            return;
        }
        if (total > 0)
        {
            m_Listen.OnGameUpdaterProgress(downloaded, total, speed, done ? total : 0, total, 0);
        }
        if (validating && !m_ValidatingSent)
        {
            m_ValidatingSent = true;
            m_Listen.OnGameUpdaterValidating();
        }
        if (done)
        {
            m_Reported = true;
            m_Listen.OnGameUpdaterDone();
        }
    }

    private void Download()
    {
        try
        {
            string folder = ProjectSystem.StorageFolder + "/MPQ/";
            Directory.CreateDirectory(folder);
            DateTime start = DateTime.UtcNow;
            using (HttpClient client = new HttpClient())
            {
                foreach (Entry entry in m_Needed)
                {
                    byte[] data = client.GetByteArrayAsync(ProjectSystem.UPDATE_REMOTE_ROOT_URL + entry.m_Name).GetAwaiter().GetResult();
                    string path = folder + entry.m_Name;
                    string dir = Path.GetDirectoryName(path);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.WriteAllBytes(path, data);
                    lock (m_Lock)
                    {
                        m_Downloaded += data.Length;
                        double seconds = Math.Max(0.001, (DateTime.UtcNow - start).TotalSeconds);
                        m_Speed = (long)(m_Downloaded / seconds);
                    }
                }
            }
            lock (m_Lock)
            {
                m_Validating = true;
            }
            List<string> lines = new List<string>();
            foreach (Entry entry in m_All)
            {
                string path = folder + entry.m_Name;
                if (m_Needed.Contains(entry) && MD5.Com(path) != entry.m_Md5)
                {
                    throw new InvalidDataException("GameUpdater: " + entry.m_Name + " does not match its md5");
                }
                lines.Add(entry.m_Name + "," + entry.m_Size + "," + entry.m_Md5);
            }
            File.WriteAllLines(ProjectSystem.VersionAssets, lines.ToArray());
            lock (m_Lock)
            {
                m_Done = true;
            }
        }
        catch (Exception e)
        {
            lock (m_Lock)
            {
                m_Error = e;
            }
        }
    }
}
