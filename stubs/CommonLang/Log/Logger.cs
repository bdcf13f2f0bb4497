// Stand-in for CommonLang.Log (the maker's utility library): named loggers writing to the console.
using System;

namespace CommonLang.Log
{
    /// <summary>Writes "[LEVEL] name: message" lines to the console (errors to stderr).</summary>
    public partial class Logger
    {
        public string Name { get; private set; }

        public Logger(string name)
        {
            Name = name;
        }

        public virtual void Info(string msg)
        {
            Console.WriteLine("[INFO] " + Name + ": " + msg);
        }

        public virtual void Error(string msg)
        {
            Console.Error.WriteLine("[ERROR] " + Name + ": " + msg);
        }

        public virtual void Error(string msg, Exception err)
        {
            Console.Error.WriteLine("[ERROR] " + Name + ": " + msg + (err == null ? "" : "\n" + err));
        }
    }

    /// <summary>A logger that drops everything.</summary>
    public partial class BlankLogger : Logger
    {
        public BlankLogger() : base("")
        {
        }

        public override void Info(string msg)
        {
        }

        public override void Error(string msg)
        {
        }

        public override void Error(string msg, Exception err)
        {
        }
    }

    public static partial class LoggerFactory
    {
        public static Logger GetLogger(string name)
        {
            return new Logger(name);
        }
    }
}
