/*
 * Runs the battle server in-process and drives battle clients against it over loopback sockets.
 * Each test loads the battle templates, starts a server and creates a room listing its players. It
 * then connects one client per player through Connect and advances all of them together with Pump
 * until a condition holds or a round limit runs out. The room's finish callback stores the winning
 * force in a local that starts at -1, so "no result yet" differs from every force. The server is
 * stopped in finally, so a failed assertion does not leave it running.
 */
using System.Collections.Generic;
using System.Threading;
using CommonAI.ZoneClient;
using CommonAIClient.Client;
using RoomService.Net.BsClient;
using Servers;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// The network battle: two battle clients made as UnityNetBattle makes them
    /// (NetModuleSession.CreateBattleClient from the token's room) enter one room of the battle
    /// server with their tokens; one actor's skill hits the other through the plug-in's formula
    /// until the room's other side has no living unit, and both layers get the game over.
    /// </summary>
    [Collection(JobSystems.Collection)]
    public class NetBattleTests
    {
        [Fact]
        public void TwoPlayersFightInOneRoomUntilOneFalls()
        {
            BattleTemplate.LoadTemplates(BundlePath.PathXML);
            // Built with 0; Connect later dials whatever port server.Port reports.
            BattleServer server = new BattleServer(0);
            server.Start();
            try
            {
                int winner = -1;
                List<BattlePlayer> players = new List<BattlePlayer>();
                // Players 1 and 2 get RoleId, profession and force equal to their number, so the
                // Actor.Force asserts below can tell which client holds which side.
                for (int i = 1; i <= 2; i++)
                {
                    BattlePlayer p = new BattlePlayer();
                    p.RoleId = i;
                    p.Name = "P" + i;
                    p.Prof = (byte)i;
                    p.Force = (byte)i;
                    players.Add(p);
                }
                // The callback passes the winning side's force; winner stays -1 until it fires.
                BattleRoom room = server.CreateRoom(30, players, delegate (BattleRoom r, byte force) { winner = force; });
                List<BattleClient> clients = new List<BattleClient>();
                // Filled by each client's game-over handler: won[i] is what client i was told, and
                // overs counts how many clients have heard the game over.
                bool[] won = new bool[2];
                int overs = 0;
                foreach (BattlePlayer p in players)
                {
                    // Copied into a fresh local on each pass so every handler writes its own slot;
                    // reading clients.Count inside the handler would give 2 for both once the loop
                    // ends.
                    int index = clients.Count;
                    clients.Add(Connect(server, room, p, p.Token, delegate (ZoneLayer l, bool win, string m) { won[index] = win; overs++; }));
                }
                WaitForActors(clients);
                Assert.NotNull(clients[0].Actor);
                Assert.NotNull(clients[1].Actor);
                Assert.Equal(1, clients[0].Actor.Force);
                Assert.Equal(2, clients[1].Actor.Force);

                // Client 0, force 1, is the only attacker and uses the first skill in its status
                // list.
                int skill = clients[0].Actor.GetSkillStatus()[0].Data.ID;
                // Recasts every round for at most 600 rounds and stops early once both clients
                // have their game over (overs == 2).
                for (int i = 0; i < 600 && overs < 2; i++)
                {
                    clients[0].SendAction(new UnitLaunchSkillAction(clients[0].Actor.ObjectID, skill, true));
                    Pump(clients);
                }
                // Force 1, the attacker's side, wins; client 0 is told it won and client 1 that it
                // lost.
                Assert.Equal(1, winner);
                Assert.Equal(2, overs);
                Assert.True(won[0]);
                Assert.False(won[1]);
                foreach (BattleClient c in clients)
                {
                    c.Dispose();
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ATeamAgainstMonstersFightsOnWhenOneMemberLeaves()
        {
            BattleTemplate.LoadTemplates(BundlePath.PathXML);
            BattleServer server = new BattleServer(0);
            server.Start();
            try
            {
                int winner = -1;
                List<BattlePlayer> players = new List<BattlePlayer>();
                for (int i = 1; i <= 2; i++)
                {
                    BattlePlayer p = new BattlePlayer();
                    p.RoleId = i;
                    // Both players share ReplicaTeamForce and so form one side, which lets each
                    // departure show whether the room waits for the last member.
                    p.Force = Servers.GameServer.ReplicaTeamForce;
                    players.Add(p);
                }
                // The wolf den: the team's force 2 against the scene's wolf (force 1).
                BattleRoom room = server.CreateRoom(2, players, delegate (BattleRoom r, byte force) { winner = force; });
                List<BattleClient> clients = new List<BattleClient>();
                foreach (BattlePlayer p in players)
                {
                    // No game-over handler here, because this test reads only the room's winner.
                    clients.Add(Connect(server, room, p, p.Token, null));
                }
                WaitForActors(clients);
                Assert.NotNull(clients[1].Actor);
                // Client 0 leaves alone; 20 pump rounds give the room time to act on that before
                // the winner is checked.
                clients[0].SendLeaveRoom();
                for (int i = 0; i < 20; i++)
                {
                    Pump(clients);
                }
                // The other member is still in: the battle goes on.
                Assert.Equal(-1, winner);
                clients[1].SendLeaveRoom();
                // Pumps until the room reports a winner or 100 rounds pass.
                for (int i = 0; i < 100 && winner == -1; i++)
                {
                    Pump(clients);
                }
                // The team's last member gave up: the monsters' side wins.
                Assert.Equal(1, winner);
                foreach (BattleClient c in clients)
                {
                    c.Dispose();
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AWrongTokenIsSentAway()
        {
            BattleTemplate.LoadTemplates(BundlePath.PathXML);
            BattleServer server = new BattleServer(0);
            server.Start();
            try
            {
                BattlePlayer p = new BattlePlayer();
                p.RoleId = 7;
                p.Force = 1;
                // Room for a single player, with no finish callback.
                BattleRoom room = server.CreateRoom(30, new List<BattlePlayer> { p }, null);
                // Dials with a token that is not p.Token, so the server should refuse the entry.
                BattleClient c = Connect(server, room, p, "not-the-token", null);
                // Pumps until the client holds a kick message or 200 rounds pass; the asserts then
                // require a message and no actor.
                for (int i = 0; i < 200 && c.KickMessage == null; i++)
                {
                    Pump(new List<BattleClient> { c });
                }
                Assert.NotNull(c.KickMessage);
                Assert.Null(c.Actor);
                c.Dispose();
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>A battle client made as UnityNetBattle makes it, entering the room with the token.</summary>
        private static BattleClient Connect(BattleServer server, BattleRoom room, BattlePlayer p, string token, ZoneLayerGameOverHandler gameOver)
        {
            // Fills the connect response the way the room service does: the player's uuid,
            // loopback at the server's port, and the room id. The token is passed separately so a
            // test can supply a wrong one.
            PlayerWillConnectResponseB2R will = new PlayerWillConnectResponseB2R();
            will.PlayerUUID = p.Uuid;
            will.Room = new RoomInfo { ClientConnectString = "127.0.0.1:" + server.Port, RoomID = room.Id };
            BattleClient c = NetModuleSession.CreateBattleClient(BundlePath.PathXML, will, token);
            if (gameOver != null)
            {
                // Subscribed before Start, so no game over raised by the running client can be
                // missed.
                c.Layer.GameOver += gameOver;
            }
            c.Start();
            return c;
        }

        private static void WaitForActors(List<BattleClient> clients)
        {
            // Stops as soon as no client has a null Actor, or else after 300 rounds.
            for (int i = 0; i < 300 && clients.Exists(c => c.Actor == null); i++)
            {
                Pump(clients);
            }
        }

        private static void Pump(List<BattleClient> clients)
        {
            foreach (BattleClient c in clients)
            {
                // Each round advances every client by 33 ms, calling BeginUpdate and then Update,
                // in list order.
                c.BeginUpdate(33);
                c.Update(33);
            }
            // The short sleep leaves time for socket traffic between rounds, so each round limit
            // also bounds how long a test waits.
            Thread.Sleep(10);
        }
    }
}
