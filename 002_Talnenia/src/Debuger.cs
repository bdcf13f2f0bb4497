using System;

/// <summary>
/// The client's one log front: Debuger.Log/LogWarning/LogError write to the console when
/// EnableLog is on (GameLogic sets it from versionConfig's BP_Log). Errors are always written.
/// </summary>
public static class Debuger
{
    private static bool m_EnableLog = true;
    private static readonly object m_Lock = new object();

    /// <summary>
    /// Turns Log and LogWarning on or off; LogError is written either way.
    /// </summary>
    public static bool EnableLog
    {
        get { return m_EnableLog; }
        set { m_EnableLog = value; }
    }

    public static void Log(object message)
    {
        if (m_EnableLog)
        {
            Write(Console.Out, "", message);
        }
    }

    public static void Log(object message, object context)
    {
        Log(message);
    }

    public static void LogWarning(object message)
    {
        if (m_EnableLog)
        {
            Write(Console.Out, "[Warning] ", message);
        }
    }

    public static void LogWarning(object message, object context)
    {
        LogWarning(message);
    }

    public static void LogError(object message)
    {
        Write(Console.Error, "[Error] ", message);
    }

    public static void LogError(object message, object context)
    {
        LogError(message);
    }

    public static void LogException(Exception e)
    {
        Write(Console.Error, "[Exception] ", e);
    }

    private static void Write(System.IO.TextWriter writer, string prefix, object message)
    {
        lock (m_Lock)
        {
            writer.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
