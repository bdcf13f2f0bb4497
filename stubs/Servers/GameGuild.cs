// Stand-in for the game server's guilds; not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A guild: its members (role id → rank: 1 leader, 3 member) and the roles asking to join.</summary>
    public partial class Guild
    {
        public long Id;
        public string Name = string.Empty;
        public string Notice = string.Empty;
        public short Level = 1;
        /// <summary>The contributions given to it (guildDonate.csv reward of guild contribution).</summary>
        public int Donate;
        /// <summary>Its tokens: the income (guildDonate.csv guildDonateIncome) of the contributions given to it.</summary>
        public int Tokens;
        /// <summary>Its join settings: needs approval, minimum level, minimum power.</summary>
        public byte NeedAudit = 1;
        public short NeedLv;
        public int NeedBattle;
        public Dictionary<long, byte> Members = new Dictionary<long, byte>();
        public List<long> Applicants = new List<long>();
        /// <summary>Its log, oldest first (the overview shows it newest first): each event's text id and values.</summary>
        public List<KeyValuePair<int, string[]>> Log = new List<KeyValuePair<int, string[]>>();
    }

    public partial class Role
    {
        public Guild Guild;
    }

    public partial class GameSession
    {
        public const byte RankLeader = 1;
        public const byte RankMember = 3;
        public const int MsgGuildNameEmpty = 97070;
        public const int MsgGuildCreated = 97071;
        public const int MsgGuildNameTaken = 97072;
        public const int MsgNoGuild = 97073;
        public const int MsgGuildApplied = 97074;
        public const int MsgInGuild = 97075;
        public const int MsgGuildJoined = 102160;
        /// <summary>The log lines the overview's news holds (MFUIGuildOverview's pageCount).</summary>
        public const int GuildLogLines = 13;

        private static readonly List<Guild> sGuilds = new List<Guild>();
        private static long sNextGuildId = 1;

        private static bool SameGuild(Role a, Role b)
        {
            return a != null && b != null && a.Guild != null && a.Guild == b.Guild;
        }

        /// <summary>GuildInfoNotify 10537 / GuildInfoChangeNotify 10535: the role's guild id, rank and donations.</summary>
        private static void SendGuildInfo(GameSession s, ushort id)
        {
            Role role = s.Role;
            FieldWriter w = new FieldWriter().Long(role.Guild == null ? 0 : role.Guild.Id);
            if (role.Guild != null)
            {
                w.Byte(role.Guild.Members[role.RoleId]).Int(role.CountOf(ItemGuildContribution)).Int(role.GuildAllDonate);
                if (id == 10537)
                {
                    // The rank names (guildRank.csv's sort → title text), which the member panel shows.
                    List<Dictionary<string, string>> ranks = ClientTables.Rows("guildRank");
                    w.Byte((byte)ranks.Count);
                    foreach (Dictionary<string, string> rank in ranks)
                    {
                        Dictionary<string, string> text = ClientTables.Row("language", "id", rank["guildRankTitle"]);
                        w.Byte((byte)ClientTables.Int(rank, "guildRankSort")).String(text == null ? string.Empty : text["Text"]);
                    }
                }
            }
            s.Send(id, 0, w.ToBytes());
        }

        [OnEnterCity]
        private void SendGuildInfoAtEntry()
        {
            SendGuildInfo(this, 10537);
        }

        /// <summary>Adds an event to the guild's log; the oldest goes past GuildLogLines.</summary>
        private static void GuildLog(Guild g, int id, params string[] args)
        {
            g.Log.Add(new KeyValuePair<int, string[]>(id, args));
            if (g.Log.Count > GuildLogLines)
            {
                g.Log.RemoveAt(0);
            }
        }

        /// <summary>GuildNameVerify → 10533: option 0 when the name is free, else a refusal.</summary>
        [Request("GuildNameVerify")]
        private void GuildNameVerify(Frame f, FieldReader r)
        {
            string name = (r.String() ?? string.Empty).Trim();
            if (!RefuseGuildName(f, name))
            {
                Reply(f, 0, null);
            }
        }

        /// <summary>Refuses an empty guild name, or one another guild holds; true when it refused.</summary>
        private bool RefuseGuildName(Frame f, string name)
        {
            if (name.Length == 0)
            {
                Refuse(f, MsgGuildNameEmpty);
                return true;
            }
            if (sGuilds.Exists(g => string.Equals(g.Name, name, System.StringComparison.OrdinalIgnoreCase)))
            {
                Refuse(f, MsgGuildNameTaken, name);
                return true;
            }
            return false;
        }

        /// <summary>GuildOverView → 10499: name, level, leader, power (its members'), member count, contributions, tokens, notice, its log.</summary>
        [Request("GuildOverView")]
        private void GuildOverView(Frame f, FieldReader r)
        {
            Guild g = Role.Guild;
            if (g == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            string leader = string.Empty;
            int power = 0;
            foreach (KeyValuePair<long, byte> m in g.Members)
            {
                Role o = m.Value == RankLeader ? Server.Accounts.RoleById(m.Key) : null;
                leader = o != null ? o.Name : leader;
                power += Server.Accounts.RoleById(m.Key).Power();
            }
            FieldWriter w = new FieldWriter().String(g.Name).Short(g.Level).String(leader).Int(power).Short((short)g.Members.Count)
                .Int(g.Donate).Int(g.Tokens).Int(g.Prestige).String(g.Notice).String(leader).String(string.Empty).Byte((byte)g.Log.Count);
            g.Log.ForEach(e => w.Message(e.Key, e.Value));
            Reply(f, 0, w.Int(DonateLeft(Role)));
        }

        /// <summary>GuildCreate 10504 → 10505: a new guild led by the role, paid by guildLv.csv's level-1 cost.</summary>
        [Request("GuildCreate")]
        private void GuildCreate(Frame f, FieldReader r)
        {
            string name = (r.String() ?? string.Empty).Trim();
            string notice = r.String();
            Role role = Role;
            if (role.Guild != null)
            {
                Refuse(f, MsgInGuild);
                return;
            }
            if (RefuseGuildName(f, name))
            {
                return;
            }
            string[] cost = (ClientTables.Row("guildLv", "guildLv", 1) ?? new Dictionary<string, string> { { "guildUpgradeCost", string.Empty } })["guildUpgradeCost"].Split(',');
            if (cost.Length == 2 && !role.Pay(int.Parse(cost[0]), int.Parse(cost[1])))
            {
                Refuse(f, MsgNotEnough);
                return;
            }
            Guild guild = new Guild();
            guild.Id = sNextGuildId++;
            guild.Name = name;
            guild.Notice = notice;
            guild.Members[role.RoleId] = RankLeader;
            sGuilds.Add(guild);
            role.Guild = guild;
            GuildLog(guild, MsgGuildCreated, name);
            SendMoney();
            SendGuildInfo(this, 10537);
            Reply(f, 0, new FieldWriter().Message(MsgGuildCreated, name));
        }

        /// <summary>GuildList 10496 → 10497: every guild with its level, notice, member count and whether the role asked to join.</summary>
        [Request("GuildList")]
        private void GuildList(Frame f, FieldReader r)
        {
            FieldWriter w = new FieldWriter().Byte(0).Short((short)sGuilds.Count);
            foreach (Guild g in sGuilds)
            {
                w.Long(g.Id).String(g.Name).Short(g.Level).String(g.Notice).Short((short)g.Members.Count)
                    .Byte(1).Int(0).Int(0).Byte((byte)(g.Applicants.Contains(Role.RoleId) ? 1 : 0));
            }
            Reply(f, 0, w.Int(0));
        }

        /// <summary>GuildApply 10512 → 10513: the role asks to join (result 2 with the guild id); the leader approves.</summary>
        [Request("GuildApply")]
        private void GuildApply(Frame f, FieldReader r)
        {
            long id = r.Long();
            Guild g = sGuilds.Find(x => x.Id == id);
            Role role = Role;
            if (g == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            if (role.Guild != null)
            {
                Refuse(f, MsgInGuild);
                return;
            }
            if (!g.Applicants.Contains(role.RoleId))
            {
                g.Applicants.Add(role.RoleId);
            }
            Reply(f, 0, new FieldWriter().Byte(2).Long(g.Id));
        }

        /// <summary>GuildAppList 0x2906 → 10503: member count and the roles asking to join.</summary>
        [Request("GuildAppList")]
        private void GuildAppList(Frame f, FieldReader r)
        {
            Reply(f, 0, GuildApplicants(Role.Guild));
        }

        /// <summary>The guild's member count and the roles asking to join (ApplyData), as the request list reads them.</summary>
        private FieldWriter GuildApplicants(Guild g)
        {
            List<Role> apps = g == null ? new List<Role>() : RolesOf(g.Applicants);
            FieldWriter w = new FieldWriter().Short((short)(g == null ? 0 : g.Members.Count)).Short((short)apps.Count);
            foreach (Role o in apps)
            {
                w.Long(o.RoleId).String(o.Name).Short((short)o.Level).Short((short)o.VipLevel).Byte(o.Prof).Int(0);
            }
            return w;
        }

        /// <summary>GuildApprove 10514 → 10515: the asking role joins as a member and is told its guild.</summary>
        [Request("GuildApprove")]
        private void GuildApprove(Frame f, FieldReader r)
        {
            long id = r.Long();
            Guild g = Role.Guild;
            Role other = Server.Accounts.RoleById(id);
            if (g == null || other == null || !g.Applicants.Remove(id) || other.Guild != null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            Admit(g, other);
            Reply(f, 0, new FieldWriter().Long(id));
        }

        /// <summary>An asking role joins the guild as a member and is told its guild (10537) when online.</summary>
        private void Admit(Guild g, Role other)
        {
            g.Members[other.RoleId] = RankMember;
            other.Guild = g;
            GuildLog(g, MsgGuildJoined, other.Name);
            GameSession s = Server.SessionOf(other.RoleId);
            if (s != null)
            {
                SendGuildInfo(s, 10537);
            }
        }

        /// <summary>
        /// GuildApproveBatch 10516 → 10517: every asking role joins as a member while the guild is below its
        /// level's guildLv.csv guildMemberNum, and is told its guild as a single approve tells it; a role in
        /// a guild already is taken off the list. The member count and the roles still asking.
        /// </summary>
        [Request("GuildApproveBatch")]
        private void GuildApproveBatch(Frame f, FieldReader r)
        {
            Guild g = Role.Guild;
            if (g == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            int cap = ClientTables.Int(ClientTables.Row("guildLv", "guildLv", g.Level), "guildMemberNum");
            foreach (long id in g.Applicants.ToArray())
            {
                Role other = Server.Accounts.RoleById(id);
                if (other == null || other.Guild != null)
                {
                    g.Applicants.Remove(id);
                }
                else if (g.Members.Count < cap)
                {
                    g.Applicants.Remove(id);
                    Admit(g, other);
                }
            }
            Reply(f, 0, GuildApplicants(g));
        }

        /// <summary>GuildApplyReject 10518 → 10519: the guild's requests to join are cleared.</summary>
        [Request("GuildApplyReject")]
        private void GuildApplyReject(Frame f, FieldReader r)
        {
            Guild g = Role.Guild;
            if (g == null)
            {
                Refuse(f, MsgNoGuild);
                return;
            }
            g.Applicants.Clear();
            Reply(f, 0, null);
        }

        /// <summary>GuildMemberList → 10501: each member with rank, class, level and power.</summary>
        [Request("GuildMemberList")]
        private void GuildMemberList(Frame f, FieldReader r)
        {
            Guild g = Role.Guild;
            List<long> ids = g == null ? new List<long>() : new List<long>(g.Members.Keys);
            List<Role> members = RolesOf(ids);
            FieldWriter w = new FieldWriter().Short((short)members.Count);
            foreach (Role o in members)
            {
                w.Long(o.RoleId).String(o.Name).Byte(g.Members[o.RoleId]).Byte(o.Prof).Short((short)o.Level)
                    .Short((short)o.VipLevel).Int(0).Int(o.GuildAllDonate).Long(Server.SessionOf(o.RoleId) != null ? 0 : 1);
            }
            Reply(f, 0, w);
        }
    }
}
