// Stand-in for Unity's Debug (UnityEngine); not the engine.
using System;

namespace UnityEngine
{
    /// <summary>Console log, as Unity's Debug class (messages go to the standard output).</summary>
    public static partial class Debug
    {
        private static readonly object s_Lock = new object();

        /// <summary>Called with every message (like Application.logMessageReceived); may be null.</summary>
        public static event Action<string, string, LogType> MessageLogged;

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }

        /// <summary>
        /// The body is empty here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        private static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            lock (s_Lock)
            {
                Console.Out.WriteLine(prefix + text);
            }
            Action<string, string, LogType> h = MessageLogged;
            if (h != null)
            {
                // Only exceptions carry a stack here, while Unity's log callback passes one for
                // ordinary messages too.
                string stack = message is Exception ? ((Exception)message).StackTrace : "";
                h(text, stack, type);
            }
        }
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
