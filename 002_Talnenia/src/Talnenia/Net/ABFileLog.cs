using System;
using System.IO;
using UnityEngine;

namespace Talnenia.Net
{
    /// <summary>
    /// Appends log lines to a file in the storage folder (ProjectSystem.StorageFolder).
    /// </summary>
    public static class ABFileLog
    {
        private static readonly object m_Lock = new object();

        /// <summary>
        /// Appends "time type: text" to fileName; a write failure is logged, not thrown.
        /// </summary>
        public static void Write(string fileName, LogType type, string text)
        {
            try
            {
                string path = Path.Combine(ProjectSystem.StorageFolder, fileName);
                lock (m_Lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + type + ": " + text + Environment.NewLine);
                }
            }
            catch (Exception e)
            {
                Debuger.LogWarning("ABFileLog.Write " + fileName + " " + e.Message);
            }
        }
    }
}
