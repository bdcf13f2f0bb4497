using System;
using System.Collections.Generic;

namespace CustomAPI
{
    /// <summary>
    /// Reads the arguments the battle editor passes when it starts a player build to test a map.
    /// </summary>
    public partial class CmdEditor
    {
        /// <summary>
        /// The editor's arguments come as one "-CustomArgs:Name=Value;Name=Value" argument on the
        /// player's command line.
        /// </summary>
        public static class CommandLineReader
        {
            private const string CUSTOM_ARGS_PREFIX = "-CustomArgs:";
            private const char CUSTOM_ARGS_SEPARATOR = ';';

            /// <summary>
            /// The whole command line the process was started with, arguments joined by spaces.
            /// </summary>
            public static string GetCommandLine()
            {
                return string.Join(" ", Environment.GetCommandLineArgs());
            }

            /// <summary>
            /// Every Name=Value pair of the -CustomArgs: argument; a later pair with the same name
            /// wins.
            /// </summary>
            public static Dictionary<string, string> GetCustomArguments()
            {
                Dictionary<string, string> args = new Dictionary<string, string>();
                foreach (string arg in Environment.GetCommandLineArgs())
                {
                    if (!arg.StartsWith(CUSTOM_ARGS_PREFIX))
                    {
                        continue;
                    }
                    foreach (string pair in arg.Substring(CUSTOM_ARGS_PREFIX.Length).Split(CUSTOM_ARGS_SEPARATOR))
                    {
                        int eq = pair.IndexOf('=');
                        if (eq > 0)
                        {
                            args[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1);
                        }
                    }
                }
                return args;
            }

            /// <summary>
            /// The value of the named custom argument, or an empty string when it is not given.
            /// </summary>
            public static string GetCustomArgument(string name)
            {
                string value;
                if (GetCustomArguments().TryGetValue(name, out value))
                {
                    return value;
                }
                return string.Empty;
            }
        }
    }
}
