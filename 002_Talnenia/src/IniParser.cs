using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads KEY=VALUE settings (the client's default texts and code strings). Lines starting with
/// ';' or '#' and lines without '=' are skipped; "[section]" lines are allowed and ignored; keys
/// and values are trimmed and a later line for a key wins.
/// </summary>
public class IniParser
{
    private Dictionary<string, string> m_Settings = new Dictionary<string, string>();

    /// <summary>
    /// Parses content itself when fromText is true, else the file at that path (a missing file
    /// gives no settings).
    /// </summary>
    public IniParser(string content, bool fromText)
    {
        string text = content;
        if (!fromText)
        {
            text = File.Exists(content) ? File.ReadAllText(content) : null;
        }
        Parse(text);
    }

    private void Parse(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == ';' || line[0] == '#' || line[0] == '[')
            {
                continue;
            }
            int at = line.IndexOf('=');
            if (at <= 0)
            {
                continue;
            }
            m_Settings[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
        }
    }

    /// <summary>
    /// The value as written, or null when the key is missing.
    /// </summary>
    public string GetSetting(string key)
    {
        string value;
        if (key != null && m_Settings.TryGetValue(key, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// The value as display text: surrounding double quotes removed and the escapes \n, \t, \\
    /// and \" turned into their characters. Null when the key is missing.
    /// </summary>
    public string GetCSVString(string key)
    {
        string value = GetSetting(key);
        if (value == null)
        {
            return null;
        }
        if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
        {
            value = value.Substring(1, value.Length - 2);
        }
        StringBuilder sb = new StringBuilder(value.Length);
        for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];
            if (c == '\\' && i + 1 < value.Length)
            {
                char next = value[i + 1];
                if (next == 'n')
                {
                    sb.Append('\n');
                    i++;
                    continue;
                }
                if (next == 't')
                {
                    sb.Append('\t');
                    i++;
                    continue;
                }
                if (next == '\\' || next == '"')
                {
                    sb.Append(next);
                    i++;
                    continue;
                }
            }
            sb.Append(c);
        }
        return sb.ToString();
    }
}
