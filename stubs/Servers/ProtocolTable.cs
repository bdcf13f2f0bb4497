// Stand-in for the game server's message table: reads the id table the client ships (Resources/Data/protocol).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Servers
{
    /// <summary>
    /// One row of Data/protocol: id, request (0x....), response (0x....), isorder, name, openfun.
    /// </summary>
    public partial class ProtocolRow
    {
        public int Id;
        public int Request = -1;
        public int Response = -1;
        public bool IsOrder;
        public string Name = string.Empty;
    }

    /// <summary>
    /// The request/response pairs of the client's protocol table, the same file ProtocolFactory
    /// reads, so that client and server share one id table.
    /// </summary>
    public partial class ProtocolTable
    {
        private readonly Dictionary<int, ProtocolRow> mByRequest = new Dictionary<int, ProtocolRow>();
        private readonly List<ProtocolRow> mRows = new List<ProtocolRow>();

        public string Source { get; private set; }

        public int Count { get { return mRows.Count; } }

        public static ProtocolTable Load(string path)
        {
            ProtocolTable table = new ProtocolTable();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Console.Error.WriteLine("servers: no protocol table at '" + path + "'; only the login messages are known");
                return table;
            }
            table.Source = path;
            string[] lines = File.ReadAllText(path).Replace("\r\n", "\n").Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] v = lines[i].Split(',');
                if (v.Length != 6)
                {
                    continue;
                }
                ProtocolRow row = new ProtocolRow();
                int.TryParse(v[0], out row.Id);
                row.Request = Hex(v[1]);
                row.Response = Hex(v[2]);
                row.IsOrder = v[3].Trim() != "0";
                row.Name = v[4].Trim();
                table.mRows.Add(row);
                if (row.Request >= 0 && !table.mByRequest.ContainsKey(row.Request))
                {
                    table.mByRequest.Add(row.Request, row);
                }
            }
            return table;
        }

        private static int Hex(string s)
        {
            s = s.Trim();
            if (s.Length <= 2)
            {
                return -1;
            }
            int v;
            return int.TryParse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v) ? v : -1;
        }

        /// <summary>The response paired with a request id, or -1.</summary>
        public int ResponseOf(int request)
        {
            ProtocolRow row;
            return mByRequest.TryGetValue(request, out row) ? row.Response : -1;
        }

        /// <summary>The row of a request id, or null.</summary>
        public ProtocolRow RowOf(int request)
        {
            ProtocolRow row;
            return mByRequest.TryGetValue(request, out row) ? row : null;
        }

        /// <summary>
        /// The first row whose request or response class is one of the names, compared without a
        /// Request/Response/Notify suffix and case. Null when none.
        /// </summary>
        public ProtocolRow Find(params string[] names)
        {
            foreach (string n in names)
            {
                foreach (ProtocolRow row in mRows)
                {
                    if (Same(row.Name, n))
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The name column holds "RequestClass/ResponseClass" (either side may be empty); a row
        /// matches when either class has the name's stem.
        /// </summary>
        private static bool Same(string rowName, string name)
        {
            string b = Stem(name);
            foreach (string part in (rowName ?? string.Empty).Split('/'))
            {
                string a = Stem(part);
                if (a.Length > 0 && string.Equals(a, b, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static string Stem(string n)
        {
            n = (n ?? string.Empty).Trim();
            foreach (string suffix in new string[] { "Request", "Response", "Notify" })
            {
                if (n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                {
                    return n.Substring(0, n.Length - suffix.Length);
                }
            }
            return n;
        }

        /// <summary>Finds Data/protocol.* under the client's Resources folder.</summary>
        public static string DefaultPath(string repoRoot)
        {
            string dir = Path.Combine(repoRoot ?? ".", "002_Talnenia", "Assets", "Resources", "Data");
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(dir, "protocol.*"))
            {
                return f;
            }
            string plain = Path.Combine(dir, "protocol");
            return File.Exists(plain) ? plain : null;
        }
    }
}
