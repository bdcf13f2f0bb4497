// Stand-in for the game server: the ladder (duels between queued roles on the battle-server stand-in, a point a win); not the real server.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Servers
{
    public partial class Role
    {
        public int LadderScore;
        public int LadderHighest;
        /// <summary>The best rank the role has held on the ladder (0: never ranked).</summary>
        public short LadderBestRank;
        public int LadderFought;
        public int LadderWon;
    }

    public partial class Accounts
    {
        /// <summary>Every role created on the game server.</summary>
        public List<Role> AllRoles()
        {
            lock (mLock)
            {
                return new List<Role>(mRoles.Values);
            }
        }
    }

    public partial class GameServer
    {
        public const ushort LadderResultResponse = 8565;
        public const ushort ApplyEnterResponse = 9985;
        /// <summary>Map type of the ladder (BattleEnum.BattleType.TianTi).</summary>
        public const byte MapTypeLadder = 6;
        public const int MsgNoAttempt = 101071;

        /// <summary>Roles waiting for a ladder opponent.</summary>
        public readonly List<GameSession> LadderQueue = new List<GameSession>();

        /// <summary>Roles that fought on the ladder, best score first.</summary>
        public List<Role> LadderRanking()
        {
            List<Role> roles = Accounts.AllRoles().FindAll(delegate (Role r) { return r.LadderFought > 0; });
            roles.Sort(delegate (Role a, Role b) { return b.LadderScore.CompareTo(a.LadderScore); });
            return roles;
        }

        /// <summary>The role's rank in the ranking (0: not in it), kept as its best rank when better.</summary>
        public short LadderRank(List<Role> ranking, Role role)
        {
            short rank = (short)(ranking.IndexOf(role) + 1);
            if (rank > 0 && (role.LadderBestRank == 0 || rank < role.LadderBestRank))
            {
                role.LadderBestRank = rank;
            }
            return rank;
        }
    }

    public partial class GameSession
    {
        [Request("LadderInfoRequest")]
        private void LadderInfo(Frame f, FieldReader r)
        {
            Role role = Role;
            List<Role> ranking = mServer.LadderRanking();
            short rank = mServer.LadderRank(ranking, role);
            FieldWriter w = new FieldWriter().Byte(1).Short(rank).Int(role.LadderScore).Int(role.LadderFought)
                .String(role.LadderFought == 0 ? "0" : (100 * role.LadderWon / role.LadderFought).ToString())
                .Short(role.LadderBestRank).Int(role.LadderHighest).Byte((byte)Math.Min(ranking.Count, 255));
            for (int i = 0; i < ranking.Count && i < 255; i++)
            {
                w.Short((short)(i + 1)).Long(ranking[i].RoleId).String(ranking[i].Name).Int(ranking[i].LadderScore);
            }
            Reply(f, 0, w.Byte(0));
        }

        /// <summary>
        /// Joins the ladder queue (exit 0) or leaves it; the queued role's wait panel gets the ladder's level and
        /// wait time (ApplyEnterResponse, as the 1v1 queue sends it); two roles waiting are told the match
        /// (EnterPromptResponse) and fight in the arena.
        /// </summary>
        [Request("LadderEnterRequest")]
        private void LadderEnter(Frame f, FieldReader r)
        {
            byte exit = r.Byte();
            List<GameSession> queue = mServer.LadderQueue;
            if (exit != 0)
            {
                queue.Remove(this);
                Reply(f, 0, null);
                return;
            }
            Dictionary<string, string> level = ModeLevel(GameServer.MapTypeLadder);
            if (level == null || Role.ModeLeft(level) == 0)
            {
                Refuse(f, GameServer.MsgNoAttempt);
                return;
            }
            if (!queue.Contains(this))
            {
                queue.Add(this);
            }
            Reply(f, 0, null);
            int levelId = ClientTables.Int(level, "levelId");
            Send(GameServer.ApplyEnterResponse, 0, new FieldWriter().Int(levelId).Int(queue.Count > 1 ? 0 : 60).ToBytes());
            if (queue.Count < 2)
            {
                return;
            }
            List<GameSession> pair = new List<GameSession> { queue[0], queue[1] };
            queue.RemoveRange(0, 2);
            foreach (GameSession s in pair)
            {
                int used;
                s.Role.ModeUsed.TryGetValue(GameServer.MapTypeLadder, out used);
                s.Role.ModeUsed[GameServer.MapTypeLadder] = used + 1;
                s.Send(GameServer.EnterPromptResponse, 0, new FieldWriter().Int(levelId).ToBytes());
            }
            int sceneId = BattleScene(level);
            GameServer server = mServer;
            Task.Delay(GameServer.PvpPromptSeconds * 1000).ContinueWith(delegate
            {
                StartNetBattle(server, pair, GameServer.MapTypeLadder, sceneId, LadderOver);
            });
        }

        /// <summary>The winner gains a point; each side gets its result (0 won, 1 lost) with both roles' scores.</summary>
        private static void LadderOver(GameServer server, BattleRoom room, byte winForce)
        {
            foreach (BattlePlayer p in room.Players)
            {
                GameSession s = server.SessionOf(p.RoleId);
                if (s == null)
                {
                    continue;
                }
                Role role = s.Role;
                role.LadderFought++;
                if (p.Force == winForce)
                {
                    role.LadderWon++;
                    role.LadderScore++;
                    role.LadderHighest = Math.Max(role.LadderHighest, role.LadderScore);
                }
            }
            List<Role> ranking = server.LadderRanking();
            foreach (BattlePlayer p in room.Players)
            {
                GameSession s = server.SessionOf(p.RoleId);
                if (s != null)
                {
                    server.LadderRank(ranking, s.Role);
                }
            }
            foreach (BattlePlayer p in room.Players)
            {
                GameSession s = server.SessionOf(p.RoleId);
                if (s == null)
                {
                    continue;
                }
                FieldWriter w = new FieldWriter().Byte(p.Force == winForce ? (byte)0 : (byte)1).Int(0).Byte((byte)room.Players.Count);
                foreach (BattlePlayer o in room.Players)
                {
                    GameSession os = server.SessionOf(o.RoleId);
                    int score = os == null ? 0 : os.Role.LadderScore;
                    w.String(string.Empty).Long(o.RoleId).String(o.Name).Short((short)o.Level).Int(0).Int(score).Int(o.Force == winForce ? 1 : 0);
                }
                s.Send(GameServer.LadderResultResponse, 0, w.ToBytes());
            }
        }
    }
}
