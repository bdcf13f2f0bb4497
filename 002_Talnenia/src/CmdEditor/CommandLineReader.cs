using System;

namespace CmdEditor
{
    /// <summary>
    /// Reads the program's command line; custom arguments are written "-Name value" or
    /// "-Name=value".
    /// </summary>
    public static class CommandLineReader
    {
        public static string GetCommandLine()
        {
            return string.Join(" ", Environment.GetCommandLineArgs());
        }

        /// <summary>
        /// The value given for the argument name (case-insensitive), or an empty string.
        /// </summary>
        public static string GetCustomArgument(string name)
        {
            return GetCustomArgument(Environment.GetCommandLineArgs(), name);
        }

        public static string GetCustomArgument(string[] args, string name)
        {
            string flag = "-" + name;
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (string.Equals(arg, flag, StringComparison.OrdinalIgnoreCase))
                {
                    return i + 1 < args.Length ? args[i + 1] : string.Empty;
                }
                if (arg.StartsWith(flag + "=", StringComparison.OrdinalIgnoreCase))
                {
                    return arg.Substring(flag.Length + 1);
                }
            }
            return string.Empty;
        }
    }
}
