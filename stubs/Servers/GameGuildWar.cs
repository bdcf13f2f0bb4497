// Stand-in for the game server's guild dungeon battle (challenge, network battle against its monster, result); not the real server.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommonAI.Zone;
using CommonAI.Zone.Instance;

namespace Servers
{
    public partial class Guild
    {
        /// <summary>The members who challenged the open dungeon and wait for its room, or null.</summary>
        public List<GameSession> WarSessions;
    }

    public partial class BattlePlayer
    {
        /// <summary>The damage the player's unit dealt in the room.</summary>
        public int Hurt;
    }

    public partial class BattleRoom
    {
        /// <summary>A hit counts for the player whose unit dealt it.</summary>
        private void Hit(UnitHitEvent hit)
        {
            foreach (BattlePlayer p in mPlayers)
            {
                if (p.Unit != null && p.Unit.ID == hit.senderId)
                {
                    p.Hurt += hit.hp;
                }
            }
        }
    }

    public partial class GameServer
    {
        public const ushort GuildReplicResultResponse = 10001;
        /// <summary>Map type of the guild dungeon (BattleEnum.BattleType.GongHui).</summary>
        public const byte MapTypeGuild = 11;
        /// <summary>The force the guild's members play in its room (the scene's monsters are force 1).</summary>
        public const byte GuildWarForce = 2;
        /// <summary>Seconds after the first challenge in which other members join; then the room opens.</summary>
        public const int GuildWarGatherSeconds = 3;
        public const int MsgGuildDungeonClosed = 102151;
        public const int MsgGuildBossBeaten = 102152;
    }

    public partial class GameSession
    {
        /// <summary>
        /// GuildReplicWar 10608 → 10609: a member challenges the open dungeon (state 0: the guild panel closes);
        /// the members who challenge within a few seconds of the first enter its room together.
        /// </summary>
        [Request("GuildReplicWar")]
        private void GuildReplicWar(Frame f, FieldReader r)
        {
            Guild g = Role.Guild;
            bool open = g != null && g.OpenLevel != 0 && g.OpenUntil > DateTime.UtcNow;
            if (!open || g.BossHp == 0)
            {
                Refuse(f, open ? GameServer.MsgGuildBossBeaten : GameServer.MsgGuildDungeonClosed);
                return;
            }
            Reply(f, 0, new FieldWriter().Byte(0));
            if (g.WarSessions != null)
            {
                if (!g.WarSessions.Contains(this))
                {
                    g.WarSessions.Add(this);
                }
                return;
            }
            g.WarSessions = new List<GameSession> { this };
            GameServer server = mServer;
            Dictionary<string, string> level = ClientTables.Row("level", "levelId", g.OpenLevel);
            Task.Delay(GameServer.GuildWarGatherSeconds * 1000).ContinueWith(delegate
            {
                lock (server.StateLock)
                {
                    List<GameSession> sessions = g.WarSessions;
                    g.WarSessions = null;
                    foreach (GameSession s in sessions)
                    {
                        s.Role.BattleLevel = ClientTables.Int(level, "levelId");
                    }
                    StartNetBattle(server, sessions, GameServer.MapTypeGuild, BattleScene(level), GuildWarOver, GameServer.GuildWarForce);
                }
            });
        }

        /// <summary>
        /// The room ended: the guild's dungeon counts each member's damage and keeps the boss HP left (0 on a
        /// win: beaten, it can't be fought again). On a win each member gets the ranked result (0) with the
        /// damage ranking, the MVP (most damage) and the level's levelRewardWin, the MVP also levelRewardMvp,
        /// the top three of the ranking (the panel's Cvs_1st..3rd) guildLevel.csv's guildLevelRewardTop; on a
        /// loss the death result (2) with its damage.
        /// </summary>
        private static void GuildWarOver(GameServer server, BattleRoom room, byte winForce)
        {
            List<BattlePlayer> ranked = new List<BattlePlayer>(room.Players);
            ranked.Sort(delegate (BattlePlayer a, BattlePlayer b) { return b.Hurt.CompareTo(a.Hurt); });
            int seconds = (int)(DateTime.UtcNow - room.StartTime).TotalSeconds;
            Role first = server.Accounts.RoleById(ranked[0].RoleId);
            Guild g = first == null ? null : first.Guild;
            if (g != null)
            {
                foreach (BattlePlayer p in ranked)
                {
                    int hurt;
                    g.WarHurt.TryGetValue(p.RoleId, out hurt);
                    g.WarHurt[p.RoleId] = hurt + p.Hurt;
                }
                int left = 0;
                foreach (InstanceUnit u in room.Zone.AllUnits)
                {
                    left = u.Force != 0 && u.Force != GameServer.GuildWarForce ? Math.Max(left, (int)Math.Ceiling(u.CurrentHP_Pct)) : left;
                }
                g.BossHp = winForce == GameServer.GuildWarForce ? 0 : left;
            }
            foreach (BattlePlayer p in ranked)
            {
                GameSession s = server.SessionOf(p.RoleId);
                if (s == null)
                {
                    continue;
                }
                if (winForce != GameServer.GuildWarForce)
                {
                    s.Send(GameServer.GuildReplicResultResponse, 0, new FieldWriter().Byte(2).Int(p.Hurt).Byte(0).ToBytes());
                    continue;
                }
                Dictionary<string, string> level = ClientTables.Row("level", "levelId", s.Role.BattleLevel);
                List<int[]> items = Pairs(level == null ? null : level["levelRewardWin"]);
                if (p == ranked[0] && level != null)
                {
                    items.AddRange(Pairs(level["levelRewardMvp"]));
                }
                Dictionary<string, string> top = ClientTables.Row("guildLevel", "guildLevelLevelId", s.Role.BattleLevel);
                if (ranked.IndexOf(p) < 3 && top != null)
                {
                    items.AddRange(Pairs(top["guildLevelRewardTop"]));
                }
                s.GiveRewards(s.Role, items);
                FieldWriter w = new FieldWriter().Byte(0).Byte((byte)ranked.Count);
                foreach (BattlePlayer o in ranked)
                {
                    w.Long(o.RoleId).String(o.Name).Int(o.Hurt);
                }
                w.Short((short)(ranked.IndexOf(p) + 1)).Int(p.Hurt).Int(seconds).String(ranked[0].Name).Byte((byte)items.Count);
                foreach (int[] item in items)
                {
                    BagItem.Of(item[0], item[1]).Write(w);
                }
                s.Send(GameServer.GuildReplicResultResponse, 0, w.ToBytes());
            }
        }
    }
}
