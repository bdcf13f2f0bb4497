// Stand-in for the passport, game and voice servers that the client talks to (127.0.0.1 only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// Where the stand-ins listen and what they read. Port 0 takes a free port.
    /// </summary>
    public partial class ServerOptions
    {
        public const int DefaultPassportPort = 8080;
        public const int DefaultGamePort = 8090;
        public const int DefaultVoicePort = 8082;
        public const int DefaultBattlePort = 8084;

        public int PassportPort = DefaultPassportPort;
        public int GamePort = DefaultGamePort;
        public int VoicePort = DefaultVoicePort;
        public int BattlePort = DefaultBattlePort;
        public string ServerName = "Stand-in";
        /// <summary>Data/protocol of the client; found under the repository when empty.</summary>
        public string ProtocolPath;
        /// <summary>The passport's RSA private key (XML); made and written there when missing.</summary>
        public string PassportKeyPath;
        /// <summary>Folder the voice uploads are written to; memory only when empty.</summary>
        public string VoiceFolder;

        /// <summary>Options with free ports and the repository's key and table, for tests.</summary>
        public static ServerOptions FreePorts()
        {
            ServerOptions o = Defaults(null);
            o.PassportPort = 0;
            o.GamePort = 0;
            o.VoicePort = 0;
            o.BattlePort = 0;
            return o;
        }

        /// <summary>The defaults, then servers.settings (key=value lines) when found.</summary>
        public static ServerOptions Defaults(string settingsPath)
        {
            ServerOptions o = new ServerOptions();
            string root = Program.RepoRoot();
            if (settingsPath == null && root != null)
            {
                settingsPath = Path.Combine(root, "stubs", "Servers", "servers.settings");
            }
            if (root != null)
            {
                o.ProtocolPath = ProtocolTable.DefaultPath(root);
            }
            if (settingsPath != null && File.Exists(settingsPath))
            {
                o.ReadSettings(settingsPath);
            }
            return o;
        }

        public void ReadSettings(string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                Set(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim(), dir);
            }
        }

        /// <summary>Sets one option by its settings/argument name; false when unknown.</summary>
        public bool Set(string key, string value, string baseDir)
        {
            switch (key.Replace('-', '_').ToLowerInvariant())
            {
                case "passport_port": PassportPort = int.Parse(value); return true;
                case "game_port": GamePort = int.Parse(value); return true;
                case "voice_port": VoicePort = int.Parse(value); return true;
                case "battle_port": BattlePort = int.Parse(value); return true;
                case "server_name": ServerName = value; return true;
                case "protocol": ProtocolPath = Resolve(value, baseDir); return true;
                case "passport_key": PassportKeyPath = Resolve(value, baseDir); return true;
                case "voice_folder": VoiceFolder = Resolve(value, baseDir); return true;
            }
            return false;
        }

        private static string Resolve(string value, string baseDir)
        {
            if (string.IsNullOrEmpty(value) || Path.IsPathRooted(value) || baseDir == null)
            {
                return value;
            }
            return Path.GetFullPath(Path.Combine(baseDir, value));
        }
    }

    /// <summary>The started stand-ins: their ports and addresses, and Stop.</summary>
    public partial class RunningServers : IDisposable
    {
        public HttpStandIn Passport;
        public GameServer Game;
        public HttpStandIn Voice;
        public BattleServer Battle;
        public Accounts Accounts;
        /// <summary>The passport key's modulus in decimal (what the client encrypts with).</summary>
        public string PassportModulus;

        public int PassportPort { get { return Passport.Port; } }
        public int GamePort { get { return Game.Port; } }
        public int VoicePort { get { return Voice.Port; } }
        public string PassportUrl { get { return "http://127.0.0.1:" + PassportPort + "/passport"; } }
        public string VoiceUrl { get { return "http://127.0.0.1:" + VoicePort + "/Voice/upload"; } }

        public void Stop()
        {
            Passport.Stop();
            Game.Stop();
            Voice.Stop();
            Battle.Stop();
        }

        public void Dispose()
        {
            Stop();
        }
    }

    public static class Program
    {
        /// <summary>Starts the three stand-ins on 127.0.0.1 and returns at once.</summary>
        public static RunningServers Start(ServerOptions options)
        {
            RunningServers s = new RunningServers();
            s.Accounts = new Accounts();
            RSA key = PassportServer.LoadKey(options.PassportKeyPath);
            s.PassportModulus = PassportServer.ModulusDecimal(key);
            ProtocolTable table = ProtocolTable.Load(options.ProtocolPath);
            s.Battle = new BattleServer(options.BattlePort);
            s.Battle.Start();
            s.Game = new GameServer(s.Accounts, table, options.GamePort);
            s.Game.Battle = s.Battle;
            s.Game.Start();
            GameServer game = s.Game;
            PassportServer passport = new PassportServer(s.Accounts, key, delegate { return game.Port; }, options.ServerName);
            s.Passport = new HttpStandIn("passport", options.PassportPort, passport.Handle);
            s.Passport.Start();
            VoiceServer voice = new VoiceServer(options.VoiceFolder);
            voice.Stored = game.VoiceLine;
            s.Voice = new HttpStandIn("voice", options.VoicePort, voice.Handle);
            s.Voice.Start();
            return s;
        }

        /// <summary>
        /// Arguments: --settings FILE, --passport-port N, --game-port N, --voice-port N, --battle-port N,
        /// --server-name NAME, --protocol FILE, --passport-key FILE, --voice-folder DIR,
        /// --print-modulus. Runs until "quit" on the console or Ctrl-C.
        /// </summary>
        public static int Main(string[] args)
        {
            string settings = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--settings")
                {
                    settings = args[i + 1];
                }
            }
            ServerOptions options = ServerOptions.Defaults(settings);
            bool printModulus = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a == "--print-modulus")
                {
                    printModulus = true;
                    continue;
                }
                if (!a.StartsWith("--") || i + 1 >= args.Length)
                {
                    Console.Error.WriteLine("servers: unknown argument '" + a + "'");
                    return 2;
                }
                string value = args[++i];
                if (a != "--settings" && !options.Set(a.Substring(2), value, Directory.GetCurrentDirectory()))
                {
                    Console.Error.WriteLine("servers: unknown option '" + a + "'");
                    return 2;
                }
            }
            if (printModulus)
            {
                Console.WriteLine(PassportServer.ModulusDecimal(PassportServer.LoadKey(options.PassportKeyPath)));
                return 0;
            }
            RunningServers s = Start(options);
            Console.WriteLine("servers: passport " + s.PassportUrl);
            Console.WriteLine("servers: game     127.0.0.1:" + s.GamePort + " (protocol table: " + (s.Game.Table.Source ?? "none") + ", " + s.Game.Table.Count + " rows)");
            Console.WriteLine("servers: voice    " + s.VoiceUrl);
            Console.WriteLine("servers: battle   127.0.0.1:" + s.Battle.Port);
            Console.WriteLine("servers: type 'quit' (or Ctrl-C) to stop");
            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                done.Set();
            };
            Thread input = new Thread(delegate ()
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "quit")
                    {
                        done.Set();
                        return;
                    }
                }
            });
            input.IsBackground = true;
            input.Start();
            done.WaitOne();
            s.Stop();
            Console.WriteLine("servers: stopped");
            return 0;
        }

        /// <summary>The folder holding Talnenia.sln, above the current folder or the program's.</summary>
        public static string RepoRoot()
        {
            foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                DirectoryInfo d = new DirectoryInfo(start);
                while (d != null)
                {
                    if (File.Exists(Path.Combine(d.FullName, "Talnenia.sln")))
                    {
                        return d.FullName;
                    }
                    d = d.Parent;
                }
            }
            return null;
        }
    }
}
