// Stand-in for the game server's ranking lists, worship and the loading hint's top three: rows of the roles it holds; not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>Popularity (the standing list's value), raised by other roles' worship.</summary>
        public int Popularity;
        /// <summary>Roles this role worshipped (gameConfig rankingsInteractTimes a day).</summary>
        public List<long> Worshipped = new List<long>();

        /// <summary>The role's power as the client reads it: the combat of its worn equipment.</summary>
        public int Power()
        {
            int power = 0;
            foreach (BagItem b in Worn.Values)
            {
                power += b.Combat;
            }
            return power;
        }

        /// <summary>The role's class name (roleProf.csv roleProfName's text).</summary>
        public string ProfName()
        {
            Dictionary<string, string> text = ClientTables.Row("language", "id", ClientTables.Int(ClientTables.Row("roleProf", "roleProfEnumValue", Prof), "roleProfName"));
            return text == null ? string.Empty : text["Text"];
        }
    }

    public partial class GameSession
    {
        public const byte RankLevel = 1;
        public const byte RankBattle = 2;
        public const byte RankStanding = 3;
        public const byte RangeServer = 1;
        public const int MsgCantWorship = 99025;
        public const int MsgWorshipped = 99026;

        /// <summary>
        /// A ranking list (kRankType 1 level, 2 battle, 3 standing; the guild lists hold no rows
        /// here): every role, by popularity on the standing list and by level otherwise; the
        /// standing list of this server carries the worship times left and the roles worshipped.
        /// </summary>
        [Request("RankingList")]
        private void RankingList(Frame f, FieldReader r)
        {
            byte range = r.Byte();
            byte rankType = r.Byte();
            Role me = Role;
            List<Role> roles = Ranked(rankType);
            FieldWriter w = new FieldWriter().Byte(range).Byte(rankType).Byte(2).Short((short)roles.Count);
            short mine = 0;
            for (int i = 0; i < roles.Count; i++)
            {
                Role role = roles[i];
                if (role == me)
                {
                    mine = (short)(i + 1);
                }
                // The columns (param2, param3, param4) as the tab's headers name them: level, power,
                // class | guild (none kept), popularity | power, level, class.
                string level = role.Level.ToString();
                string power = role.Power().ToString();
                w.Short((short)(i + 1)).Int(0).Long(role.RoleId).String(role.Name)
                    .String(rankType == RankLevel ? level : rankType == RankBattle ? power : string.Empty)
                    .String(rankType == RankStanding ? role.Popularity.ToString() : rankType == RankBattle ? level : power)
                    .String(rankType == RankStanding ? string.Empty : role.ProfName()).String(string.Empty);
            }
            w.Short(mine).String(System.DateTime.Now.ToString("HH:mm"));
            if (range == RangeServer && rankType == RankStanding)
            {
                int left = System.Math.Max(0, ConfigInt("rankingsInteractTimes") - me.Worshipped.Count);
                w.Byte((byte)left);
                if (left > 0)
                {
                    w.Byte((byte)me.Worshipped.Count);
                    foreach (long id in me.Worshipped)
                    {
                        w.Long(id);
                    }
                }
            }
            Reply(f, 0, w);
        }

        /// <summary>The roles of a ranking list in its order: by popularity on the standing list, by level otherwise.</summary>
        private List<Role> Ranked(byte rankType)
        {
            List<Role> roles = rankType <= RankStanding ? Server.Accounts.AllRoles() : new List<Role>();
            roles.Sort(delegate (Role a, Role b)
            {
                int c = rankType == RankStanding ? b.Popularity.CompareTo(a.Popularity) : b.Level.CompareTo(a.Level);
                return c != 0 ? c : a.RoleId.CompareTo(b.RoleId);
            });
            return roles;
        }

        /// <summary>
        /// RankingTips 0x3508 → 0x3509 (the loading hint): the level list's type (1, as the hint's title
        /// reads it) and its top three, name and level.
        /// </summary>
        [Request("RankingTips")]
        private void RankingTips(Frame f, FieldReader r)
        {
            List<Role> roles = Ranked(RankLevel);
            int count = System.Math.Min(3, roles.Count);
            FieldWriter w = new FieldWriter().Byte(RankLevel).Byte((byte)count);
            for (int i = 0; i < count; i++)
            {
                w.String(roles[i].Name).Int(roles[i].Level);
            }
            Reply(f, 0, w);
        }

        /// <summary>
        /// Worships another role once: its popularity rises by one, one of the day's times is used; the
        /// reply's message (read on success too) says so.
        /// </summary>
        [Request("WorshipGod")]
        private void WorshipGod(Frame f, FieldReader r)
        {
            long id = r.Long();
            Role me = Role;
            Role target = Server.Accounts.AllRoles().Find(delegate (Role x) { return x.RoleId == id; });
            if (target == null || target == me || me.Worshipped.Contains(id) || me.Worshipped.Count >= ConfigInt("rankingsInteractTimes"))
            {
                Refuse(f, MsgCantWorship);
                return;
            }
            me.Worshipped.Add(id);
            target.Popularity++;
            Reply(f, 0, new FieldWriter().Int(target.Popularity).Byte(0).Long(id).Message(MsgWorshipped, target.Name));
        }
    }
}
