using System;
using System.Text;

/// <summary>
/// Per-module log sinks of the client (network, stream parsing, tasks, inventory, fashion and the
/// developers' own channels). Each sink has a switch; all of them write through Debuger.
/// </summary>
public static class DEBUG
{
    /// <summary>Network send/receive traces.</summary>
    public static bool m_NetLog = true;
    /// <summary>Byte dumps of sent messages (very verbose).</summary>
    public static bool m_NetDataLog = false;
    /// <summary>parseBytes traces of the message classes (very verbose).</summary>
    public static bool m_StreamLog = false;
    /// <summary>Module traces: tasks, inventory, fashion, system init.</summary>
    public static bool m_ModuleLog = true;

    public static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            Debuger.LogError("Assert failed: " + message);
        }
    }

    public static void Assert(bool condition)
    {
        Assert(condition, string.Empty);
    }

    public static void LogError(object message)
    {
        Debuger.LogError(message);
    }

    public static void LogWarning(object message)
    {
        Debuger.LogWarning(message);
    }

    public static void LogTracer(object message)
    {
        ModuleLog("Tracer", message);
    }

    public static void StreamTracer(object message)
    {
        if (m_StreamLog)
        {
            Debuger.Log("[Stream] " + message);
        }
    }

    public static void FashionLog(object message)
    {
        ModuleLog("Fashion", message);
    }

    public static void InventoryLog(object message)
    {
        ModuleLog("Inventory", message);
    }

    public static void TaskLog(object message)
    {
        ModuleLog("Task", message);
    }

    public static void GYMLog(object message)
    {
        ModuleLog("GYM", message);
    }

    public static void ZHTLog(object message)
    {
        ModuleLog("ZHT", message);
    }

    public static void WWFLogWarning(object message)
    {
        Debuger.LogWarning("[WWF] " + message);
    }

    public static void NETLog(object message)
    {
        if (m_NetLog)
        {
            Debuger.Log("[NET] " + message);
        }
    }

    public static void NETLogWarning(object message)
    {
        Debuger.LogWarning("[NET] " + message);
    }

    /// <summary>
    /// Logs the first length bytes of a sent buffer in hex, after the message text.
    /// </summary>
    public static void NETLog_SendData(string message, byte[] data, uint length)
    {
        if (!m_NetDataLog)
        {
            return;
        }
        Debuger.Log("[NET] " + message + " " + ToHex(data, length));
    }

    /// <summary>
    /// Logs the message id of a header being parsed.
    /// </summary>
    public static void NETParserMsg(object messageId)
    {
        NETLog("Parse message " + FormatId(messageId));
    }

    /// <summary>
    /// Logs the message id of a message handed to the listeners.
    /// </summary>
    public static void NETReceiveMsg(object messageId)
    {
        NETLog("Receive message " + FormatId(messageId));
    }

    /// <summary>
    /// Hex text of the first length bytes ("0A FF 10"); an empty string for null.
    /// </summary>
    public static string ToHex(byte[] data, uint length)
    {
        if (data == null)
        {
            return string.Empty;
        }
        int count = (int)Math.Min(length, (uint)data.Length);
        StringBuilder sb = new StringBuilder(count * 3);
        for (int i = 0; i < count; i++)
        {
            if (i > 0)
            {
                sb.Append(' ');
            }
            sb.Append(data[i].ToString("X2"));
        }
        return sb.ToString();
    }

    private static string FormatId(object messageId)
    {
        if (messageId == null)
        {
            return "null";
        }
        try
        {
            long id = Convert.ToInt64(messageId);
            return id + " (0x" + id.ToString("X") + ")";
        }
        catch (Exception)
        {
            return messageId.ToString();
        }
    }

    private static void ModuleLog(string module, object message)
    {
        if (m_ModuleLog)
        {
            Debuger.Log("[" + module + "] " + message);
        }
    }
}
