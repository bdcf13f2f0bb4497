// Stand-in for CommonLang.Properties (the maker's utility library): "key<sep>value" lines.
using System.Collections.Generic;
using System.IO;

namespace CommonLang
{
    /// <summary>
    /// Keys and values read from text, one pair per line split at the first separator; blank lines
    /// and lines starting with '#' are skipped. Enumerates in the order the keys were first read.
    /// </summary>
    public partial class Properties : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<string> mOrder = new List<string>();
        private readonly Dictionary<string, string> mMap = new Dictionary<string, string>();

        public void ParseText(string text, string separator)
        {
            if (text == null)
            {
                return;
            }
            using (StringReader reader = new StringReader(text))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string l = line.Trim();
                    if (l.Length == 0 || l.StartsWith("#"))
                    {
                        continue;
                    }
                    int idx = l.IndexOf(separator);
                    if (idx < 0)
                    {
                        continue;
                    }
                    this[l.Substring(0, idx).Trim()] = l.Substring(idx + separator.Length).Trim();
                }
            }
        }

        public string this[string key]
        {
            get
            {
                string v;
                return mMap.TryGetValue(key, out v) ? v : null;
            }
            set
            {
                if (!mMap.ContainsKey(key))
                {
                    mOrder.Add(key);
                }
                mMap[key] = value;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            foreach (string key in mOrder)
            {
                yield return new KeyValuePair<string, string>(key, mMap[key]);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
