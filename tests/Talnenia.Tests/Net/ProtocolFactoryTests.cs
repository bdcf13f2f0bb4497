using System;
using System.Collections;
using System.Reflection;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// ProtocolFactory as the client uses it: LoadCsv reads Data/protocol into the tables
    /// NetModule's send gate checks, and createProtocol builds a received message by its id.
    /// </summary>
    public class ProtocolFactoryTests
    {
        private static readonly object s_Lock = new object();

        /// <summary>
        /// LoadCsv fills static tables and, as the client calls it, runs once per process (the
        /// network manager's Awake). When the tables are empty the test loads them and empties
        /// them again afterwards, so that the program's own load still works in this process.
        /// </summary>
        private static void WithTable(Action check)
        {
            lock (s_Lock)
            {
                bool load = ProtocolFactory.dicReqRes.Count == 0;
                if (load)
                {
                    ProtocolFactory.LoadCsv();
                }
                try
                {
                    check();
                }
                finally
                {
                    if (load)
                    {
                        ProtocolFactory.dicReqRes.Clear();
                        ProtocolFactory.listRequest.Clear();
                        ProtocolFactory.listResponse.Clear();
                        IDictionary rows = (IDictionary)typeof(ProtocolFactory).GetField("NetCsvMap", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                        rows.Clear();
                    }
                }
            }
        }

        [Fact]
        public void LoadCsvSortsPairsRequestsAndPushes()
        {
            WithTable(CheckTable);
        }

        private static void CheckTable()
        {
            // A paired request waits for its response (login 0x1008 -> 0x1011).
            Assert.Equal(0x1011, ProtocolFactory.dicReqRes[new GameServerLoginRequest().MessageId()]);
            Assert.Equal((int)MessageID.SMSG_GEM_VIEW_RESPONSE, ProtocolFactory.dicReqRes[new GemViewRequest().MessageId()]);
            // A request without answer (the tick check 0x1098) is sent without waiting; the map
            // sync is not awaited either.
            Assert.Contains(0x1098, ProtocolFactory.listRequest);
            Assert.Contains((int)ProtocolID.MAP_PLAYER_SYNC_REQUEST, ProtocolFactory.listRequest);
            Assert.False(ProtocolFactory.dicReqRes.ContainsKey(ProtocolID.MAP_PLAYER_SYNC_REQUEST));
            // Server pushes are known responses.
            Assert.Contains((int)MessageID.CHARACTER_INIT_INFO_NOTIFY_4353, ProtocolFactory.listResponse);
            // Id 0 (classes the code leaves without id) is never let through.
            Assert.False(ProtocolFactory.dicReqRes.ContainsKey(0));
            Assert.DoesNotContain(0, ProtocolFactory.listRequest);
        }

        [Fact]
        public void CreateProtocolBuildsTheClassOfAnId()
        {
            ProtocolFactory.loadProtocol();

            Protocol p = ProtocolFactory.createProtocol(0x1011);
            Assert.IsType<GameServerLoginResponse>(p);
            Assert.NotNull(p.header);
            Assert.IsType<FriendsListResponse>(ProtocolFactory.createProtocol(0x1801));
            Assert.Null(ProtocolFactory.createProtocol(0));
            Assert.Null(ProtocolFactory.createProtocol(0x9901));
            Assert.Null(ProtocolFactory.createProtocol(0x7FFE));
        }
    }
}
