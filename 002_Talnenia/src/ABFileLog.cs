using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Appends log lines to a file in the client's storage folder.
/// </summary>
public static class ABFileLog
{
    private static readonly object m_Lock = new object();

    /// <summary>
    /// Appends "time [type] message" to StorageFolder/fileName; a write error is logged and
    /// otherwise ignored.
    /// </summary>
    public static void Write(string fileName, LogType type, string message)
    {
        string path = ProjectSystem.StorageFolder + "/" + fileName;
        try
        {
            lock (m_Lock)
            {
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + type + "] " + message + Environment.NewLine);
            }
        }
        catch (IOException e)
        {
            Debuger.LogWarning("ABFileLog " + path + " " + e.Message);
        }
        catch (UnauthorizedAccessException e)
        {
            Debuger.LogWarning("ABFileLog " + path + " " + e.Message);
        }
    }
}
