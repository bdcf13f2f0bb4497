// Stand-in for the game server's guild membership changes (fire, quit, replace the leader) and guild upgrade; not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class Guild
    {
        /// <summary>The prestige the guild earned (each contribution's guild contribution), which guildLv.csv guildLvPrestige asks of an upgrade.</summary>
        public int Prestige;
    }

    public partial class GameSession
    {
        public const int MsgFired = 102140;
        public const int MsgFiredYou = 102141;
        public const int MsgLeaderMayNotQuit = 102142;
        public const int MsgNowLeader = 102143;
        public const int MsgGuildUpgraded = 102144;
        public const int MsgPrestigeLacking = 102145;
        public const int MsgGuildTopLevel = 91466;

        /// <summary>GuildFire 10560 → 10561: a rank that manages members removes a lower-ranked one, who is told (10597).</summary>
        [Request("GuildFire")]
        private void GuildFire(Frame f, FieldReader r)
        {
            long id = r.Long();
            Role role = Role;
            Role other = Server.Accounts.RoleById(id);
            if (other == null || !SameGuild(role, other))
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            if (!MayAppoint(role, other))
            {
                Refuse(f, MsgRankMayNot);
                return;
            }
            role.Guild.Members.Remove(id);
            other.Guild = null;
            GuildLog(role.Guild, MsgFired, other.Name);
            GameSession s = Server.SessionOf(id);
            if (s != null)
            {
                s.Send(10597, 0, new FieldWriter().Message(MsgFiredYou, role.Guild.Name).ToBytes());
            }
            Reply(f, 0, new FieldWriter().Message(MsgFired, other.Name));
        }

        /// <summary>GuildQuit 10562 → 10563: a member leaves; the leader leaves only as the last member, and the guild goes with it.</summary>
        [Request("GuildQuit")]
        private void GuildQuit(Frame f, FieldReader r)
        {
            Role role = Role;
            Guild g = role.Guild;
            if (g == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            if (g.Members[role.RoleId] == RankLeader && g.Members.Count > 1)
            {
                Refuse(f, MsgLeaderMayNotQuit);
                return;
            }
            g.Members.Remove(role.RoleId);
            role.Guild = null;
            if (g.Members.Count == 0)
            {
                sGuilds.Remove(g);
            }
            Reply(f, 0, null);
        }

        /// <summary>
        /// GuildReplaceLeader 10566 → 10567: a member takes over the leadership, paying gameConfig
        /// guildLeaderReplaceCost; the old leader takes the member's rank and is told (10535).
        /// </summary>
        [Request("GuildReplaceLeader")]
        private void GuildReplaceLeader(Frame f, FieldReader r)
        {
            Role role = Role;
            Guild g = role.Guild;
            if (g == null || g.Members[role.RoleId] == RankLeader)
            {
                Refuse(f, MsgRankMayNot);
                return;
            }
            if (!PayGuildCost(f, ClientTables.Row("gameConfig", "gameConfigName", "guildLeaderReplaceCost")["gameConfigValue"]))
            {
                return;
            }
            long leader = new List<long>(g.Members.Keys).Find(id => g.Members[id] == RankLeader);
            g.Members[leader] = g.Members[role.RoleId];
            g.Members[role.RoleId] = RankLeader;
            GameSession s = Server.SessionOf(leader);
            if (s != null)
            {
                SendGuildInfo(s, 10535);
            }
            SendMoney();
            SendGuildInfo(this, 10535);
            Reply(f, 0, new FieldWriter().Message(MsgNowLeader, g.Name));
        }

        /// <summary>
        /// GuildUpgrade 10568 → 10569: with the next guildLv.csv level's prestige earned, a rank with guildManageInfo
        /// raises the guild one level, paying that level's guildUpgradeCost from the guild's contributions.
        /// </summary>
        [Request("GuildUpgrade")]
        private void GuildUpgrade(Frame f, FieldReader r)
        {
            Role role = Role;
            Guild g = role.Guild;
            Dictionary<string, string> next = g == null ? null : ClientTables.Row("guildLv", "guildLv", g.Level + 1);
            if (next == null || !RankMay(role, "guildManageInfo"))
            {
                Refuse(f, g == null ? MsgNoGuild : next == null ? MsgGuildTopLevel : MsgRankMayNot);
                return;
            }
            int cost = 0;
            Role.Pairs(next["guildUpgradeCost"]).ForEach(c => cost += c.Value);
            if (g.Prestige < ClientTables.Int(next, "guildLvPrestige"))
            {
                Refuse(f, MsgPrestigeLacking);
                return;
            }
            if (g.Donate < cost)
            {
                Refuse(f, MsgNotEnough);
                return;
            }
            g.Donate -= cost;
            g.Level++;
            GuildLog(g, MsgGuildUpgraded, g.Level.ToString());
            Reply(f, 0, new FieldWriter().Message(MsgGuildUpgraded, g.Level.ToString()));
        }
    }
}
