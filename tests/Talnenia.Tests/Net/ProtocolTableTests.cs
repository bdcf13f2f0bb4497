using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// Assets/Resources/Data/protocol.csv against the message classes: NetModule.SendProtocol sends
    /// only ids that are in the table, and ProtocolFactory builds a received message by its id.
    /// </summary>
    public class ProtocolTableTests
    {
        [Fact]
        public void EveryRequestIsInTheTableWithItsResponse()
        {
            Dictionary<int, int> pairs = new Dictionary<int, int>();
            HashSet<int> requestOnly = new HashSet<int>();
            foreach (string line in File.ReadAllLines(TablePath()))
            {
                string[] f = line.Split(',');
                if (f.Length != 6 || f[0] == "id")
                {
                    continue;
                }
                int request = Hex(f[1]);
                int response = Hex(f[2]);
                if (request != -1 && response != -1)
                {
                    pairs.Add(request, response);
                }
                else if (request != -1)
                {
                    requestOnly.Add(request);
                }
            }

            Dictionary<string, ushort> ids = MessageIds();
            int checkedCount = 0;
            foreach (KeyValuePair<string, ushort> c in ids)
            {
                if (!c.Key.EndsWith("Request") || c.Value == 0 || c.Value >= 0x9900 || c.Value == (ushort)ProtocolMessageEnum.MSG_MF_COMBAT)
                {
                    continue;
                }
                checkedCount++;
                Assert.True(pairs.ContainsKey(c.Value) || requestOnly.Contains(c.Value), c.Key + " 0x" + c.Value.ToString("X") + " is not in Data/protocol");
                ushort responseId;
                // A response class that returns 0 is never built by the factory; its reply comes
                // under another class.
                if (ids.TryGetValue(c.Key.Substring(0, c.Key.Length - "Request".Length) + "Response", out responseId) && responseId != 0)
                {
                    Assert.Equal(responseId, pairs[c.Value]);
                }
            }
            Assert.True(checkedCount > 100);
        }

        [Fact]
        public void NoTwoReceivedMessageClassesShareAnId()
        {
            // ProtocolFactory builds the first class it finds with a received id, so every
            // response and push needs an id of its own (requests are only sent).
            Dictionary<ushort, string> seen = new Dictionary<ushort, string>();
            foreach (KeyValuePair<string, ushort> c in MessageIds())
            {
                if (c.Value == 0 || c.Value == (ushort)ProtocolMessageEnum.MSG_MF_COMBAT || c.Key.Contains("Request"))
                {
                    continue;
                }
                string other;
                Assert.False(seen.TryGetValue(c.Value, out other), c.Key + " and " + other + " share 0x" + c.Value.ToString("X"));
                seen.Add(c.Value, c.Key);
            }
        }

        /// <summary>
        /// Class name -> id of every message class ProtocolFactory can build (direct subclasses of
        /// Protocol).
        /// </summary>
        private static Dictionary<string, ushort> MessageIds()
        {
            Dictionary<string, ushort> ids = new Dictionary<string, ushort>();
            foreach (Type t in typeof(Protocol).Assembly.GetTypes())
            {
                if (t.BaseType == typeof(Protocol) && !t.IsAbstract)
                {
                    ids[t.Name] = ((Protocol)Activator.CreateInstance(t)).MessageId();
                }
            }
            return ids;
        }

        private static int Hex(string s)
        {
            return string.IsNullOrEmpty(s) ? -1 : int.Parse(s.Substring(2), NumberStyles.HexNumber);
        }

        private static string TablePath()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Talnenia.sln")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "002_Talnenia", "Assets", "Resources", "Data", "protocol.csv");
        }
    }
}
