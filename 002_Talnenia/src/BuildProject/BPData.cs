using System.Collections.Generic;

namespace BuildProject
{
    /// <summary>
    /// Build settings from StreamingAssets/versionConfig.txt (KEY=VALUE lines): who built it and
    /// when, the published version, and the debug, log, fps-counter and binary-template switches.
    /// </summary>
    public class BPData
    {
        private static BPData m_Instance;

        public string BP_PublishCoder = string.Empty;
        public string BP_Time = string.Empty;
        public string BP_PubilshVersion = string.Empty;
        public bool BP_Debug = false;
        public bool BP_Log = true;
        public bool BP_Fps = false;
        public bool BP_Bin = true;

        public static BPData GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new BPData();
            }
            return m_Instance;
        }

        /// <summary>
        /// Sets the fields named in the text; other fields keep their values. Lines without '=',
        /// blank lines and '#' comments are skipped; a switch reads "true"/"1" as on and
        /// "false"/"0" as off, anything else leaves it unchanged.
        /// </summary>
        public void GetBPData(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                int at = line.IndexOf('=');
                if (line.Length == 0 || line[0] == '#' || at <= 0)
                {
                    continue;
                }
                values[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
            }
            string value;
            if (values.TryGetValue("BP_PublishCoder", out value))
            {
                BP_PublishCoder = value;
            }
            if (values.TryGetValue("BP_Time", out value))
            {
                BP_Time = value;
            }
            if (values.TryGetValue("BP_PubilshVersion", out value))
            {
                BP_PubilshVersion = value;
            }
            BP_Debug = ReadSwitch(values, "BP_Debug", BP_Debug);
            BP_Log = ReadSwitch(values, "BP_Log", BP_Log);
            BP_Fps = ReadSwitch(values, "BP_Fps", BP_Fps);
            BP_Bin = ReadSwitch(values, "BP_Bin", BP_Bin);
        }

        private static bool ReadSwitch(Dictionary<string, string> values, string key, bool current)
        {
            string value;
            if (!values.TryGetValue(key, out value))
            {
                return current;
            }
            if (value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (value == "0" || string.Equals(value, "false", System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return current;
        }
    }
}
