// Stand-in for the game server's mounts (list, call, ride, train, advance, star break, rebirth, skills); not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A mount the role has called: level, star, colour, ridden.</summary>
    public partial class MountState
    {
        public short Level;
        public byte Star;
        public byte Color = 1;
        public bool Ridden;
        /// <summary>Tokens put into the next star so far (MountPreBreak/MountBreak costNum).</summary>
        public short CostNum;
        /// <summary>Skill levels by skill id.</summary>
        public Dictionary<int, short> Skills = new Dictionary<int, short>();

        /// <summary>The skill count and (int id, short level) pairs MountInfo and MountReBirthResponse read.</summary>
        public FieldWriter WriteSkills(FieldWriter w)
        {
            w.Byte((byte)Skills.Count);
            foreach (KeyValuePair<int, short> s in Skills)
            {
                w.Int(s.Key).Short(s.Value);
            }
            return w;
        }
    }

    public partial class Role
    {
        /// <summary>The role's mounts by mount.csv id.</summary>
        public Dictionary<int, MountState> Mounts = new Dictionary<int, MountState>();
        /// <summary>Mount fragments (item.csv itemStore 3) by item id; a new role has a few common shards.</summary>
        public Dictionary<int, int> MountSpalls = new Dictionary<int, int> { { 21100099, 10 } };
    }

    public partial class GameSession
    {
        public const int TextMountGot = 96063;
        public const int TextMountRidden = 96064;
        public const int TextMountTrained = 96065;
        public const int TextMountAdvanced = 96140;
        public const int TextMountStarUp = 96141;
        public const int TextMountReborn = 96142;
        public const int TextMountSkillUp = 96143;
        public const int TextMountTokensPut = 96144;
        public const int TextMountDismounted = 96149;

        /// <summary>MountsListResponse: byte count, then each mount.csv row as MountInfo (the role's state where it has the mount).</summary>
        [Request("MountsListRequest")]
        private void OnMountList(Frame f, FieldReader r)
        {
            List<Dictionary<string, string>> rows = ClientTables.Rows("mount");
            FieldWriter w = new FieldWriter().Byte((byte)rows.Count);
            foreach (Dictionary<string, string> row in rows)
            {
                int id = ClientTables.Int(row, "mountId");
                MountState m;
                bool have = Role.Mounts.TryGetValue(id, out m);
                m = m ?? new MountState();
                w.Int(id).Short(m.Level).Byte(m.Star).Byte(m.Color).Byte((byte)(m.Ridden ? 1 : 0)).Byte((byte)(have ? 1 : 0)).Short(m.CostNum);
                m.WriteSkills(w);
            }
            Reply(f, 0, w);
        }

        /// <summary>MountGetRequest: int mount id; the mount is called for its mountSpall tokens.</summary>
        [Request("MountGetRequest")]
        private void OnMountGet(Frame f, FieldReader r)
        {
            int id = r.Int();
            Dictionary<string, string> row = ClientTables.Row("mount", "mountId", id);
            if (row == null || Role.Mounts.ContainsKey(id))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, row["mountSpall"]))
            {
                return;
            }
            Role.Mounts[id] = new MountState();
            Reply(f, 0, new FieldWriter().Int(id).Short((short)Role.CountOf(ClientTables.Int(row, "spallId"))).Message(TextMountGot));
        }

        /// <summary>MountRideRequest: int mount id; that mount is ridden, the others not; id 0 dismounts the ridden mount.</summary>
        [Request("MountRideRequest")]
        private void OnMountRide(Frame f, FieldReader r)
        {
            int id = r.Int();
            if (id != 0 && !Role.Mounts.ContainsKey(id))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            foreach (KeyValuePair<int, MountState> m in Role.Mounts)
            {
                m.Value.Ridden = m.Key == id && !m.Value.Ridden;
            }
            Reply(f, 0, new FieldWriter().Message(id == 0 ? TextMountDismounted : TextMountRidden));
        }

        /// <summary>MountUpgradeRequest: int mount id; one level up for the next mountDomes row's needItem.</summary>
        [Request("MountUpgradeRequest")]
        private void OnMountUpgrade(Frame f, FieldReader r)
        {
            int id = r.Int();
            MountState m;
            Dictionary<string, string> next = null;
            if (Role.Mounts.TryGetValue(id, out m))
            {
                next = ClientTables.Row("mountDomes", "mountDomesLv", m.Level + 1);
            }
            if (next == null)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, next["needItem"]))
            {
                return;
            }
            m.Level++;
            Reply(f, 0, new FieldWriter().Int(id).Short(m.Level).Message(TextMountTrained, m.Level.ToString()));
        }
    

        /// <summary>The role's mount of that id, or the request is refused.</summary>
        private MountState MountOrRefuse(Frame f, int id)
        {
            MountState m;
            if (!Role.Mounts.TryGetValue(id, out m))
            {
                Refuse(f, TextNoSuchItem);
            }
            return m;
        }

        /// <summary>
        /// MountAdvancedRequest: int mount id; one colour up for the next mountProm row's
        /// mountPromCost percent of the mount's tokens (mount.csv mountSpall), as the panel counts it.
        /// </summary>
        [Request("MountAdvancedRequest")]
        private void OnMountAdvanced(Frame f, FieldReader r)
        {
            int id = r.Int();
            MountState m = MountOrRefuse(f, id);
            if (m == null)
            {
                return;
            }
            Dictionary<string, string> prom = ClientTables.Row("mountProm", "mountColor", m.Color + 1);
            if (prom == null)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            KeyValuePair<int, int> spall = CostOf(ClientTables.Row("mount", "mountId", id)["mountSpall"])[0];
            if (!PayOrRefuse(f, spall.Key + "," + spall.Value * ClientTables.Int(prom, "mountPromCost") / 100))
            {
                return;
            }
            m.Color++;
            Reply(f, 0, new FieldWriter().Int(id).Int(Role.CountOf(spall.Key)).Byte(m.Color).Message(TextMountAdvanced));
        }

        /// <summary>MountPreBreakRequest: int mount id; the tokens put into its next star so far.</summary>
        [Request("MountPreBreakRequest")]
        private void OnMountPreBreak(Frame f, FieldReader r)
        {
            MountState m = MountOrRefuse(f, r.Int());
            if (m != null)
            {
                Reply(f, 0, new FieldWriter().Short(m.CostNum));
            }
        }

        /// <summary>MountSpallInfoNotify (0x2615) or its change (0x2617): short count, (int fragment id, int count) each.</summary>
        private void SendMountSpalls(ushort id, ICollection<int> ids)
        {
            FieldWriter w = new FieldWriter().Short((short)ids.Count);
            foreach (int spall in ids)
            {
                w.Int(spall).Int(Role.MountSpalls[spall]);
            }
            Send(id, 0, w.ToBytes());
        }

        /// <summary>The role's mount fragments at city entry.</summary>
        [OnEnterCity]
        private void SendMountSpallInfo()
        {
            SendMountSpalls(0x2615, Role.MountSpalls.Keys);
        }

        /// <summary>
        /// MountBreakRequest: int mount id, short count, (int fragment id, int number) each; the
        /// fragments are put into the next star, which is reached at its mountStarCost (mountStar.csv).
        /// </summary>
        [Request("MountBreakRequest")]
        private void OnMountBreak(Frame f, FieldReader r)
        {
            int id = r.Int();
            Dictionary<int, int> put = new Dictionary<int, int>();
            for (int n = r.Short(); n > 0; n--)
            {
                int item = r.Int();
                put[item] = r.Int();
            }
            MountState m = MountOrRefuse(f, id);
            if (m == null)
            {
                return;
            }
            Dictionary<string, string> next = ClientTables.Row("mountStar", "mountStarNum", m.Star + 1);
            int have;
            int sum = 0;
            foreach (KeyValuePair<int, int> p in put)
            {
                sum += p.Value;
                if (!Role.MountSpalls.TryGetValue(p.Key, out have) || have < p.Value || p.Value < 0)
                {
                    next = null;
                }
            }
            if (next == null || sum == 0)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            foreach (KeyValuePair<int, int> p in put)
            {
                Role.MountSpalls[p.Key] -= p.Value;
            }
            SendMountSpalls(0x2617, put.Keys);
            m.CostNum += (short)sum;
            bool up = m.CostNum >= ClientTables.Int(next, "mountStarCost");
            if (up)
            {
                m.CostNum -= (short)ClientTables.Int(next, "mountStarCost");
                m.Star++;
            }
            Reply(f, 0, new FieldWriter().Byte((byte)(up ? 1 : 0)).Short(m.CostNum).Byte(m.Star).Message(up ? TextMountStarUp : TextMountTokensPut));
        }

        /// <summary>
        /// MountReBirthRequest: int mount id, byte type; the mount goes back to level 0, its first
        /// colour and no star, and its training items (mountDomes.csv) come back: all of them for
        /// type 2 (paid with gameConfig mountDecomCostDiamond bound diamonds), mountDecomRate percent for type 1.
        /// </summary>
        [Request("MountReBirthRequest")]
        private void OnMountReBirth(Frame f, FieldReader r)
        {
            int id = r.Int();
            byte type = r.Byte();
            MountState m = MountOrRefuse(f, id);
            if (m == null)
            {
                return;
            }
            string diamonds = ClientTables.Row("gameConfig", "gameConfigName", "mountDecomCostDiamond")["gameConfigValue"];
            if (type == 2 && !PayOrRefuse(f, GameServer.ItemBoundDiamond + "," + diamonds))
            {
                return;
            }
            int rate = type == 2 ? 100 : ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", "mountDecomRate"), "gameConfigValue");
            for (int lv = 1; lv <= m.Level; lv++)
            {
                foreach (KeyValuePair<int, int> c in CostOf(ClientTables.Row("mountDomes", "mountDomesLv", lv)["needItem"]))
                {
                    Role.AddItem(c.Key, c.Value * rate / 100);
                }
            }
            m.Level = 0;
            m.Color = new MountState().Color;
            m.Star = 0;
            m.CostNum = 0;
            m.Skills.Clear();
            SendBagChanges();
            SendMoney();
            FieldWriter w = new FieldWriter().Int(id).Int(m.Level).Byte(m.Color).Byte(m.Star).Short(m.CostNum);
            Reply(f, 0, m.WriteSkills(w).Message(TextMountReborn));
        }

        /// <summary>
        /// MountSkillUpgradeRequest: int mount id, int skill id; one level up for skill.csv's skillUpgradeCostCoin
        /// gold at its level (a skill never upgraded is at level 1, as the client's MountSkill starts).
        /// </summary>
        [Request("MountSkillUpgradeRequest")]
        private void OnMountSkillUpgrade(Frame f, FieldReader r)
        {
            int id = r.Int();
            int skillId = r.Int();
            MountState m = MountOrRefuse(f, id);
            if (m == null)
            {
                return;
            }
            Dictionary<string, string> mount = ClientTables.Row("mount", "mountId", id);
            Dictionary<string, string> skill = ClientTables.Row("skill", "skillId", skillId);
            short level;
            if (!m.Skills.TryGetValue(skillId, out level))
            {
                level = 1;
            }
            string[] coins = skill == null ? new string[0] : skill["skillUpgradeCostCoin"].Split(',');
            if (Array.IndexOf(mount["mountSkillList"].Split(','), skillId.ToString()) < 0 || level >= coins.Length)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, GameServer.ItemGold + "," + coins[level]))
            {
                return;
            }
            m.Skills[skillId] = ++level;
            Reply(f, 0, new FieldWriter().Int(id).Int(skillId).Short(level).Message(TextMountSkillUp, level.ToString()));
        }
    }
}
