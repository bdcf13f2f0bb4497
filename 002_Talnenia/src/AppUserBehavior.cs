using System;
using System.Collections.Generic;

/// <summary>
/// Trail of what the player and the game did (scene loads, start steps, memory), kept in memory
/// for crash reports and written to the log.
/// </summary>
public static class AppUserBehavior
{
    /// <summary>
    /// Entries kept; older ones are dropped first.
    /// </summary>
    public const int MAX_ENTRIES = 200;

    private static readonly Queue<string> m_Entries = new Queue<string>();

    /// <summary>
    /// Records one step with its time and logs it.
    /// </summary>
    public static void GameBehavior(string behavior)
    {
        string entry = DateTime.Now.ToString("HH:mm:ss.fff") + " " + behavior;
        lock (m_Entries)
        {
            m_Entries.Enqueue(entry);
            while (m_Entries.Count > MAX_ENTRIES)
            {
                m_Entries.Dequeue();
            }
        }
        Debuger.Log("[Behavior] " + behavior);
    }

    /// <summary>
    /// The recorded steps, oldest first, one a line.
    /// </summary>
    public static string Dump()
    {
        lock (m_Entries)
        {
            return string.Join("\n", m_Entries.ToArray());
        }
    }
}
