// Stand-in for the game server: 1v1 arena queue and network battles on the battle-server stand-in; not the real server.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Servers
{
    public partial class Role
    {
        /// <summary>Arena challenges used today (counted with the other modes' attempts), fought and won.</summary>
        public int PvpUsed
        {
            get
            {
                int used;
                ModeUsed.TryGetValue(GameServer.MapTypeOneVsOne, out used);
                return used;
            }
        }
        public int PvpFought;
        public int PvpWon;
    }

    public partial class GameServer
    {
        public const ushort EnterBattleResponse = 9473;
        public const ushort EnterPromptResponse = 9989;
        public const ushort PVPBalanceResponse = 9993;
        /// <summary>Map type of the 1v1 arena (BattleEnum.BattleType.YiVSYi).</summary>
        public const byte MapTypeOneVsOne = 7;
        /// <summary>Arena challenges a day.</summary>
        public const short PvpDailyChallenges = 5;
        /// <summary>Seconds between the match prompt and the battle.</summary>
        public const int PvpPromptSeconds = 3;
        public const int MsgNotInQueue = 101001;
        public const int MsgNoChallengeLeft = 101002;
        public const int MsgNoArena = 101003;

        /// <summary>The battle-server stand-in that rooms of network battles run on.</summary>
        public BattleServer Battle;

        /// <summary>Roles waiting for a 1v1 opponent, with the level they queued for.</summary>
        public readonly List<GameSession> PvpQueue = new List<GameSession>();

        /// <summary>The arena level: the first row of the client's level.csv of the 1v1 map type.</summary>
        public static Dictionary<string, string> ArenaLevel()
        {
            return ClientTables.Row("level", "levelType", MapTypeOneVsOne);
        }
    }

    public partial class GameSession
    {
        [Request("PVPInfoRequest")]
        private void PvpInfo(Frame f, FieldReader r)
        {
            Role role = Role;
            Reply(f, 0, new FieldWriter().Byte(1).Int(Math.Max(0, GameServer.PvpDailyChallenges - role.PvpUsed))
                .Short(GameServer.PvpDailyChallenges).Int(0).Byte(0).Byte(0).Int(role.PvpFought).Int(role.PvpWon));
        }

        /// <summary>Joins the 1v1 queue (exit 0) or leaves it (exit 1); two roles waiting are matched.</summary>
        [Request("ApplyEnterRequest")]
        private void PvpApply(Frame f, FieldReader r)
        {
            r.Int();
            byte exit = r.Byte();
            Dictionary<string, string> level = GameServer.ArenaLevel();
            List<GameSession> queue = mServer.PvpQueue;
            if (exit != 0)
            {
                queue.Remove(this);
                Reply(f, 0, new FieldWriter().Int(ClientTables.Int(level, "levelId")).Int(0));
                return;
            }
            if (level == null || mServer.Battle == null)
            {
                Refuse(f, GameServer.MsgNoArena);
                return;
            }
            if (Role.PvpUsed >= GameServer.PvpDailyChallenges)
            {
                Refuse(f, GameServer.MsgNoChallengeLeft);
                return;
            }
            if (!queue.Contains(this))
            {
                queue.Add(this);
            }
            int levelId = ClientTables.Int(level, "levelId");
            Reply(f, 0, new FieldWriter().Int(levelId).Int(queue.Count > 1 ? 0 : 60));
            if (queue.Count < 2)
            {
                return;
            }
            List<GameSession> pair = new List<GameSession> { queue[0], queue[1] };
            queue.RemoveRange(0, 2);
            foreach (GameSession s in pair)
            {
                s.Send(GameServer.EnterPromptResponse, 0, new FieldWriter().Int(levelId).ToBytes());
            }
            int sceneId = BattleScene(level);
            Task.Delay(GameServer.PvpPromptSeconds * 1000).ContinueWith(delegate
            {
                try
                {
                    StartPvp(pair, sceneId);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("game: the arena battle could not start: " + e);
                }
            });
        }

        /// <summary>The wait panel's cancel: leaves the 1v1 or the ladder queue.</summary>
        [Request("CancelWaitRequest")]
        private void PvpCancel(Frame f, FieldReader r)
        {
            bool left = mServer.PvpQueue.Remove(this) | mServer.LadderQueue.Remove(this);
            if (!left)
            {
                Refuse(f, GameServer.MsgNotInQueue);
                return;
            }
            Reply(f, 0, null);
        }

        /// <summary>
        /// The scene of GameEditor/data under the level's own id (the client reads the scene id as its level), else the
        /// first whose file the level names (levelRes).
        /// </summary>
        private static int BattleScene(Dictionary<string, string> level)
        {
            string res = level == null ? null : level["levelRes"];
            BattleTemplate.LoadTemplates(BundlePath.PathXML);
            if (level != null && BattleTemplate.Templates.Data.Scenes.ContainsKey(ClientTables.Int(level, "levelId")))
            {
                return ClientTables.Int(level, "levelId");
            }
            foreach (CommonAI.Zone.ZoneEditor.SceneData s in BattleTemplate.Templates.Data.Scenes.Values)
            {
                if (s.FileName == res)
                {
                    return s.ID;
                }
            }
            return 0;
        }

        /// <summary>Opens an arena room for the pair and sends each its way in.</summary>
        private void StartPvp(List<GameSession> pair, int sceneId)
        {
            foreach (GameSession s in pair)
            {
                s.Role.ModeUsed[GameServer.MapTypeOneVsOne] = s.Role.PvpUsed + 1;
            }
            StartNetBattle(mServer, pair, GameServer.MapTypeOneVsOne, sceneId, PvpOver);
        }

        /// <summary>
        /// Opens a room on the battle-server stand-in for these roles (forces 1, 2, ... in order, or all
        /// on one force against the scene's monsters) and sends each the network battle entry
        /// (EnterBattleResponse with the room's token).
        /// </summary>
        public static void StartNetBattle(GameServer server, List<GameSession> sessions, byte mapType, int sceneId, Action<GameServer, BattleRoom, byte> over, byte oneForce = 0)
        {
            lock (server.StateLock)
            {
                List<BattlePlayer> players = new List<BattlePlayer>();
                byte force = 1;
                foreach (GameSession s in sessions)
                {
                    Role role = s.Role;
                    BattlePlayer p = new BattlePlayer();
                    p.RoleId = role.RoleId;
                    p.Name = role.Name;
                    p.Prof = role.Prof;
                    p.Level = role.Level;
                    p.Force = oneForce != 0 ? oneForce : force++;
                    if (oneForce != 0)
                    {
                        // Against monsters a role fights with its unit's strength, as in a local battle.
                        XElement unit = EditorData("units.xml", "unit", BattlePlayers.TemplateOf(role.Prof));
                        p.Attack = Stat(unit == null ? null : unit.Element("Properties")?.Element("ServerData"), "NormalAttack");
                    }
                    players.Add(p);
                }
                BattleRoom room = server.Battle.CreateRoom(sceneId, players, delegate (BattleRoom ended, byte winForce)
                {
                    lock (server.StateLock)
                    {
                        CountRecord(server, ended, winForce);
                        over(server, ended, winForce);
                    }
                    Task.Delay(5000).ContinueWith(delegate { ended.Close(); });
                });
                // Auto battle as the mode's row of levelType.csv allows it.
                byte auto = (byte)ClientTables.Int(ClientTables.Row("levelType", "levelTypeId", mapType), "levelBattleAuto");
                for (int i = 0; i < sessions.Count; i++)
                {
                    FieldWriter w = new FieldWriter().Byte(auto).Byte(mapType).Int(sceneId).Int(0);
                    w.Int(room.Id).String("tcp").String("127.0.0.1").Int(server.Battle.Port).String(players[i].Uuid).String(players[i].Token);
                    sessions[i].Send(GameServer.EnterBattleResponse, 0, w.ToBytes());
                }
            }
        }

        /// <summary>
        /// The room's battle ended: each role is told its result (0 won, 1 lost, as the result
        /// panel reads it) with both sides' counts, and its arena record counts it; the winner
        /// gets the arena level's levelRewardWin, whose honor the result shows.
        /// </summary>
        private static void PvpOver(GameServer server, BattleRoom room, byte winForce)
        {
            int seconds = (int)(DateTime.UtcNow - room.StartTime).TotalSeconds;
            Dictionary<string, string> level = GameServer.ArenaLevel();
            foreach (BattlePlayer p in room.Players)
            {
                bool won = p.Force == winForce;
                GameSession s = server.SessionOf(p.RoleId);
                Role role = s == null ? null : s.Role;
                if (role != null)
                {
                    role.PvpFought++;
                    role.PvpWon += won ? 1 : 0;
                }
                if (s == null)
                {
                    continue;
                }
                int honor = 0;
                if (won && level != null)
                {
                    List<int[]> items = Pairs(level["levelRewardWin"]);
                    s.GiveRewards(role, items);
                    items.ForEach(delegate (int[] i) { honor += i[0] == GameServer.ItemHonor ? i[1] : 0; });
                }
                FieldWriter w = new FieldWriter().Byte(won ? (byte)0 : (byte)1).Int(honor).Int(seconds)
                    .Int(won ? 1 : 0).Int(won ? 0 : 1);
                foreach (byte side in new byte[] { 1, 2 })
                {
                    List<BattlePlayer> team = room.Players.FindAll(delegate (BattlePlayer o) { return o.Force == side; });
                    w.Byte((byte)team.Count);
                    foreach (BattlePlayer o in team)
                    {
                        w.Long(o.RoleId).Byte(0).String(o.Name).Short((short)o.Level)
                            .Short(o.Kills).Short(o.Deaths).Short(0).Short(0).Short(0);
                    }
                }
                s.Send(GameServer.PVPBalanceResponse, 0, w.ToBytes());
            }
        }
    }
}
