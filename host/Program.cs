// The start of the client: registers the scenes, loads the first one, runs the frame loop and reads console commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// A running client: the scenes registered, Logo loaded, and frames run on demand. Commands:
    /// show, tap NAME [X Y] (at that point of the node), hold NAME MS [show] (pressed for MS milliseconds of frames; show: the tree before the release), text NAME VALUE, wait N, until NAME [N], quit.
    /// </summary>
    public class Session
    {
        /// <summary>Game seconds per frame.</summary>
        public float FrameSeconds = 1f / 30f;
        /// <summary>When true each frame also takes its time in real time (for a person at the console).</summary>
        public bool RealTime;
        public bool Quit { get; private set; }
        public long Frames { get; private set; }

        /// <summary>
        /// Points the client at other servers: ProjectSystem.LoadSettings of a settings file
        /// (KEY=VALUE lines, as StreamingAssets/config/project.txt).
        /// </summary>
        public static bool LoadSettings(string path)
        {
            Type t = Scenes.Script("ProjectSystem");
            System.Reflection.MethodInfo m = t == null ? null : t.GetMethod("LoadSettings", new Type[] { typeof(string) });
            if (m == null)
            {
                Console.Error.WriteLine("host: ProjectSystem.LoadSettings is not compiled; --settings can't be used");
                return false;
            }
            m.Invoke(null, new object[] { path });
            return true;
        }

        /// <summary>Registers the scenes and loads the first one (Logo).</summary>
        public void Start(string firstScene = "Logo")
        {
            // The UI's platform driver is there before any script runs, as in a Unity build.
            CommonUI_Unity3D.Impl.UnityDriver.SetDirver();
            Scenes.Register();
            Application.LoadLevel(firstScene);
        }

        /// <summary>Runs n frames (and takes their time when RealTime is set).</summary>
        public void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Stopwatch sw = Stopwatch.StartNew();
                try
                {
                    Engine.RunFrame(FrameSeconds);
                    Animation.SendEvents();
                    UiConsole.Update(FrameSeconds);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("host: frame " + Frames + ": " + e);
                }
                Frames++;
                int left = (int)(FrameSeconds * 1000) - (int)sw.ElapsedMilliseconds;
                if (RealTime && left > 0)
                {
                    Thread.Sleep(left);
                }
                else
                {
                    // Lets the network and HTTP threads deliver between frames.
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>Runs frames until a visible node of that name exists; false after max frames.</summary>
        public bool Until(string name, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (UiConsole.IsVisible(name))
                {
                    return true;
                }
                RunFrames(1);
            }
            return UiConsole.IsVisible(name);
        }

        /// <summary>
        /// Runs one command line and returns what it prints. An exception the game throws from a
        /// touch or a frame is reported, as Unity logs it, and the program goes on.
        /// </summary>
        public string Execute(string line)
        {
            try
            {
                return Run(line);
            }
            catch (Exception e)
            {
                return "host: " + line + ": " + e;
            }
        }

        private string Run(string line)
        {
            // A '#' after a space starts a comment, as in README's session.
            line = line ?? string.Empty;
            int comment = line.IndexOf(" #", StringComparison.Ordinal);
            line = (comment >= 0 ? line.Substring(0, comment) : line).Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return string.Empty;
            }
            string[] parts = line.Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string cmd = parts[0].ToLowerInvariant();
            string result;
            switch (cmd)
            {
                case "show":
                    result = UiConsole.Show();
                    break;
                case "tap":
                    if (parts.Length < 2)
                    {
                        return "usage: tap NAME [X Y]";
                    }
                    // tap NAME X Y: the node's point (X, Y) instead of its centre.
                    string[] at = parts.Length > 2 ? parts[2].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    float x = 0, y = 0;
                    bool point = at.Length == 2 && float.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        & float.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                    result = UiConsole.Tap(parts[1], null, point ? new CommonUI.Gemo.Point2D(x, y) : null);
                    RunFrames(1);
                    break;
                case "hold":
                    // hold NAME MS show: the visible tree is printed before the release (a preview shown while pressed).
                    int ms;
                    string[] held = parts.Length > 2 ? parts[2].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    if (held.Length < 1 || !int.TryParse(held[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out ms))
                    {
                        return "usage: hold NAME MS [show]";
                    }
                    string pressed = null;
                    result = UiConsole.Tap(parts[1], delegate
                    {
                        RunFrames((int)Math.Ceiling(ms / 1000f / FrameSeconds));
                        pressed = held.Length > 1 && held[1] == "show" ? UiConsole.Show() : null;
                    });
                    result = pressed == null ? result : pressed + result;
                    RunFrames(1);
                    break;
                case "text":
                    if (parts.Length < 2)
                    {
                        return "usage: text NAME VALUE";
                    }
                    result = UiConsole.Text(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                    RunFrames(1);
                    break;
                case "wait":
                    int n = 1;
                    if (parts.Length > 1 && !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                    {
                        return "usage: wait N";
                    }
                    RunFrames(n);
                    result = "waited " + n + " frames";
                    break;
                case "until":
                    if (parts.Length < 2)
                    {
                        return "usage: until NAME [N]";
                    }
                    int max = 900;
                    if (parts.Length > 2)
                    {
                        int.TryParse(parts[2], out max);
                    }
                    result = Until(parts[1], max) ? parts[1] + " is shown" : parts[1] + " is not shown after " + max + " frames";
                    break;
                case "quit":
                case "exit":
                    Quit = true;
                    result = "bye";
                    break;
                default:
                    result = "commands: show | tap NAME [X Y] | hold NAME MS [show] | text NAME VALUE | wait N | until NAME [N] | quit";
                    break;
            }
            return result;
        }
    }

    public static class Program
    {
        /// <summary>
        /// host [SCRIPT] [--fast] [--data DIR] [--settings FILE]: runs the client from the Logo scene. Commands come from the
        /// script file (then the program ends) or from the console; frames run while it waits.
        /// </summary>
        public static int Main(string[] args)
        {
            string script = null;
            bool fast = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a == "--fast")
                {
                    fast = true;
                }
                else if (a == "--data" && i + 1 < args.Length)
                {
                    Application.SetPersistentDataPath(Path.GetFullPath(args[++i]));
                }
                else if (a == "--settings" && i + 1 < args.Length)
                {
                    if (!Session.LoadSettings(Path.GetFullPath(args[++i])))
                    {
                        return 2;
                    }
                }
                else if (script == null && !a.StartsWith("--"))
                {
                    script = a;
                }
                else
                {
                    Console.Error.WriteLine("host: usage: host [SCRIPT] [--fast] [--data DIR] [--settings FILE]");
                    return 2;
                }
            }
            Session session = new Session();
            session.RealTime = !fast;
            session.Start();

            BlockingCollection<string> lines = new BlockingCollection<string>();
            if (script != null)
            {
                foreach (string l in File.ReadAllLines(script))
                {
                    lines.Add(l);
                }
                lines.Add("quit");
            }
            else
            {
                Console.WriteLine("host: commands: show | tap NAME [X Y] | hold NAME MS [show] | text NAME VALUE | wait N | until NAME [N] | quit");
                Thread reader = new Thread(delegate ()
                {
                    string l;
                    while ((l = Console.ReadLine()) != null)
                    {
                        lines.Add(l);
                    }
                    lines.Add("quit");
                });
                reader.IsBackground = true;
                reader.Start();
            }
            while (!session.Quit)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    if (script != null && line.Trim().Length > 0 && !line.Trim().StartsWith("#"))
                    {
                        Console.WriteLine("> " + line.Trim());
                    }
                    string output = session.Execute(line);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output);
                    }
                }
                else
                {
                    session.RunFrames(1);
                }
            }
            return 0;
        }
    }
}
