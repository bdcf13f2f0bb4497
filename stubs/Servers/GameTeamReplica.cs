// Stand-in for the game server: the team dungeon's list, challenge and network battle against its monsters; not the real server.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Servers
{
    /// <summary>A challenged team dungeon: the team's sessions, those who entered, and whether its room opened.</summary>
    public class ReplicaEntry
    {
        public Dictionary<string, string> Level;
        public List<GameSession> Sessions = new List<GameSession>();
        public List<GameSession> Entered = new List<GameSession>();
        public bool Started;
    }

    public partial class BattlePlayer
    {
        /// <summary>The unit's attack when the game server sets one (a team against monsters); 0: by level.</summary>
        public int Attack;
    }

    public partial class Role
    {
        /// <summary>The team dungeon the role was called into and has not fought yet.</summary>
        public ReplicaEntry Replica;
    }

    public partial class GameServer
    {
        public const ushort ReplicaResultResponse = 8485;
        /// <summary>Map type of the team dungeon (BattleEnum.BattleType.ZuDui).</summary>
        public const byte MapTypeReplica = 3;
        /// <summary>The force the team plays in a team dungeon room (the scene's monsters are force 1).</summary>
        public const byte ReplicaTeamForce = 2;
        /// <summary>Seconds after the call in which the team enters; then the room opens for those who did.</summary>
        public const int ReplicaEnterSeconds = 8;
        public const int MsgNoReplica = 103000;
        public const int MsgNotCalled = 103001;
    }

    public partial class GameSession
    {
        /// <summary>Each team dungeon of level.csv (type 3) with its grade and the attempts left.</summary>
        [Request("TeamReplicaListRequest")]
        private void TeamReplicaList(Frame f, FieldReader r)
        {
            Role role = Role;
            Dictionary<string, string> first = ModeLevel(GameServer.MapTypeReplica);
            int bought;
            role.ModeBought.TryGetValue(GameServer.MapTypeReplica, out bought);
            List<Dictionary<string, string>> levels = ClientTables.Rows("level").FindAll(delegate (Dictionary<string, string> l)
            {
                return ClientTables.Int(l, "levelType") == GameServer.MapTypeReplica;
            });
            FieldWriter w = new FieldWriter().Byte(1).Short((short)role.ModeLeft(first)).Short((short)Role.DailyLimit(first))
                .Byte((byte)levels.Count);
            foreach (Dictionary<string, string> level in levels)
            {
                w.Int(ClientTables.Int(level, "levelId")).Byte((byte)ClientTables.Int(level, "levelGrade"))
                    .Byte((byte)role.ModeLeft(level)).Byte(0);
            }
            Reply(f, 0, w.Int(0).Byte((byte)bought).Byte(0).Byte(0));
        }

        /// <summary>
        /// Challenges a team dungeon: the leader's team (or a role in none, alone) is called in; each member
        /// gets the enter prompt (EnterPromptResponse with the level) and enters with EnterReplicaRequest.
        /// </summary>
        [Request("ChallengeRequest")]
        private void ReplicaChallenge(Frame f, FieldReader r)
        {
            int levelId = r.Int();
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", levelId);
            if (level == null || ClientTables.Int(level, "levelType") != GameServer.MapTypeReplica)
            {
                Refuse(f, GameServer.MsgNoReplica, levelId.ToString());
                return;
            }
            if (Role.ModeLeft(level) == 0)
            {
                Refuse(f, GameServer.MsgNoAttempt);
                return;
            }
            if (Role.Vit < ByGrade(level, "levelSpCost"))
            {
                Refuse(f, MsgNoStamina);
                return;
            }
            if (Role.Team != null && Role.Team.Members[0] != Role.RoleId)
            {
                Refuse(f, GameServer.MsgTeamNotLeader);
                return;
            }
            ReplicaEntry entry = new ReplicaEntry();
            entry.Level = level;
            entry.Sessions = Role.Team == null ? new List<GameSession> { this } : mServer.TeamSessions(Role.Team);
            foreach (GameSession s in entry.Sessions)
            {
                s.Role.Replica = entry;
            }
            Reply(f, 0, null);
            foreach (GameSession s in entry.Sessions)
            {
                s.Send(GameServer.EnterPromptResponse, 0, new FieldWriter().Int(levelId).ToBytes());
            }
            GameServer server = mServer;
            Task.Delay(GameServer.ReplicaEnterSeconds * 1000).ContinueWith(delegate
            {
                lock (server.StateLock)
                {
                    StartReplica(server, entry);
                }
            });
        }

        /// <summary>A called member enters; when the whole team has, the room opens.</summary>
        [Request("EnterReplicaRequest")]
        private void EnterReplica(Frame f, FieldReader r)
        {
            ReplicaEntry entry = Role.Replica;
            if (entry == null || entry.Started)
            {
                Refuse(f, GameServer.MsgNotCalled);
                return;
            }
            if (!entry.Entered.Contains(this))
            {
                entry.Entered.Add(this);
            }
            if (entry.Entered.Count == entry.Sessions.Count)
            {
                StartReplica(mServer, entry);
            }
        }

        /// <summary>
        /// Opens the dungeon's room (its own scene, whose monsters fight the team) for the members
        /// who entered; each uses one attempt and the level's stamina (levelSpCost), as a dungeon does.
        /// </summary>
        private static void StartReplica(GameServer server, ReplicaEntry entry)
        {
            if (entry.Started || entry.Entered.Count == 0)
            {
                return;
            }
            entry.Started = true;
            foreach (GameSession s in entry.Sessions)
            {
                s.Role.Replica = null;
            }
            foreach (GameSession s in entry.Entered)
            {
                int used;
                s.Role.ModeUsed.TryGetValue(GameServer.MapTypeReplica, out used);
                s.Role.ModeUsed[GameServer.MapTypeReplica] = used + 1;
                s.Role.BattleLevel = ClientTables.Int(entry.Level, "levelId");
                s.UseLevel(s.Role, entry.Level, 1);
            }
            StartNetBattle(server, entry.Entered, GameServer.MapTypeReplica, BattleScene(entry.Level), ReplicaOver, GameServer.ReplicaTeamForce);
        }

        /// <summary>
        /// The room ended: each member gets its result (0 won, 1 lost); on a win the level's
        /// levelRewardWin reaches every member's bag and the result lists them with the team's rows.
        /// </summary>
        private static void ReplicaOver(GameServer server, BattleRoom room, byte winForce)
        {
            bool won = winForce == GameServer.ReplicaTeamForce;
            BattlePlayer mvp = null;
            foreach (BattlePlayer p in room.Players)
            {
                mvp = p.Kills > (mvp == null ? 0 : mvp.Kills) ? p : mvp;
            }
            foreach (BattlePlayer p in room.Players)
            {
                GameSession s = server.SessionOf(p.RoleId);
                if (s == null)
                {
                    continue;
                }
                if (!won)
                {
                    s.Send(GameServer.ReplicaResultResponse, 0, new FieldWriter().Byte(1).ToBytes());
                    continue;
                }
                Dictionary<string, string> level = ClientTables.Row("level", "levelId", s.Role.BattleLevel);
                List<int[]> items = level == null ? new List<int[]>() : Pairs(level["levelRewardWin"]);
                s.GiveRewards(s.Role, items);
                FieldWriter w = new FieldWriter().Byte(0).Byte((byte)items.Count);
                foreach (int[] item in items)
                {
                    BagItem.Of(item[0], item[1]).Write(w);
                }
                w.Byte(0).Byte((byte)room.Players.Count);
                foreach (BattlePlayer o in room.Players)
                {
                    w.Byte(o == mvp ? (byte)1 : (byte)0).Byte(1).Long(o.RoleId).String(o.Name).Short((short)o.Level)
                        .Int(o.Kills).Int(0);
                }
                s.Send(GameServer.ReplicaResultResponse, 0, w.Byte(0).ToBytes());
            }
        }
    }
}
