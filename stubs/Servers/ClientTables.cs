// Stand-in for the game server's data: it reads the client's own tables (script/csv); not the real server.
using System;
using System.Collections.Generic;
using System.IO;

namespace Servers
{
    /// <summary>
    /// Rows of the client's csv tables (002_Talnenia/Assets/StreamingAssets/script/csv/NAME.csv), each a
    /// map from column name to text, so that prices, costs and rewards come from the tables the client shows.
    /// </summary>
    public static class ClientTables
    {
        private static readonly Dictionary<string, List<Dictionary<string, string>>> sTables = new Dictionary<string, List<Dictionary<string, string>>>();

        /// <summary>The rows of a table (none when it is missing).</summary>
        public static List<Dictionary<string, string>> Rows(string name)
        {
            lock (sTables)
            {
                List<Dictionary<string, string>> rows;
                if (sTables.TryGetValue(name, out rows))
                {
                    return rows;
                }
                rows = new List<Dictionary<string, string>>();
                string root = Program.RepoRoot();
                string path = root == null ? null : Path.Combine(root, "002_Talnenia", "Assets", "StreamingAssets", "script", "csv", name + ".csv");
                if (path != null && File.Exists(path))
                {
                    string[] lines = File.ReadAllLines(path);
                    string[] head = lines.Length > 0 ? Cells(lines[0]) : new string[0];
                    for (int i = 1; i < lines.Length; i++)
                    {
                        if (lines[i].Trim().Length == 0)
                        {
                            continue;
                        }
                        string[] cells = Cells(lines[i]);
                        Dictionary<string, string> row = new Dictionary<string, string>(StringComparer.Ordinal);
                        for (int c = 0; c < head.Length; c++)
                        {
                            row[head[c].Trim()] = c < cells.Length ? cells[c].Trim() : string.Empty;
                        }
                        rows.Add(row);
                    }
                }
                sTables[name] = rows;
                return rows;
            }
        }

        /// <summary>A csv line's cells; a quoted cell may hold commas.</summary>
        private static string[] Cells(string line)
        {
            List<string> cells = new List<string>();
            System.Text.StringBuilder cell = new System.Text.StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (ch == ',' && !quoted)
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else
                {
                    cell.Append(ch);
                }
            }
            cells.Add(cell.ToString());
            return cells.ToArray();
        }

        /// <summary>The row whose column holds the value, or null.</summary>
        public static Dictionary<string, string> Row(string name, string column, object value)
        {
            string v = Convert.ToString(value);
            foreach (Dictionary<string, string> row in Rows(name))
            {
                string cell;
                if (row.TryGetValue(column, out cell) && cell == v)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>A cell as an int; 0 when empty or not a number.</summary>
        public static int Int(Dictionary<string, string> row, string column)
        {
            string cell;
            int v;
            return row != null && row.TryGetValue(column, out cell) && int.TryParse(cell, out v) ? v : 0;
        }
    }
}
