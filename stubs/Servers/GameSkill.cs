// Stand-in for the game server's skills and talents (skill trees); not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A skill the role holds: level (0 not learned) and quality.</summary>
    public class RoleSkill
    {
        public int Level;
        public int Quality;
    }

    public partial class Role
    {
        /// <summary>Skills by id (of the role's profession and its skill trees).</summary>
        public Dictionary<int, RoleSkill> Skills;

        /// <summary>Skill trees (talents) by id with their state: 0 in use, 1 open, 2 not open.</summary>
        public Dictionary<int, int> Talents;
    }

    public partial class GameSession
    {
        public const int MsgSkillLearned = 97010;
        public const int MsgTalentSet = 97011;
        public const int MsgNotEnough = 97013;
        public const int MsgSkillTopLevel = 97014;
        public const int SkillCoin = 20100003;
        public const int SkillPoint = 20100005;

        /// <summary>Fills the role's skills and trees from roleProf.csv and skillTree.csv once.</summary>
        private void InitSkills(Role role)
        {
            if (role.Skills != null)
            {
                return;
            }
            role.Skills = new Dictionary<int, RoleSkill>();
            role.Talents = new Dictionary<int, int>();
            // The skill panel's costs: skill coins (20100003) and skill points (20100005).
            role.AddItem(SkillCoin, 500);
            role.AddItem(SkillPoint, 20);
            Dictionary<string, string> prof = ClientTables.Row("roleProf", "roleProfEnumValue", role.Prof);
            List<string> ids = new List<string>();
            if (prof != null)
            {
                ids.AddRange(prof["roleProfSkills"].Split(','));
                foreach (string tree in prof["roleProfSkillTrees"].Split(','))
                {
                    Dictionary<string, string> row = ClientTables.Row("skillTree", "skillTreeId", tree);
                    if (row == null)
                    {
                        continue;
                    }
                    role.Talents[int.Parse(tree)] = role.Talents.Count == 0 ? 0 : 2;
                    ids.AddRange(row["skillTreeBattleSkills"].Split(','));
                    ids.AddRange(row["skillTreePassiveSkills"].Split(','));
                }
            }
            foreach (string id in ids)
            {
                int skillId;
                if (int.TryParse(id, out skillId) && !role.Skills.ContainsKey(skillId))
                {
                    RoleSkill s = new RoleSkill();
                    s.Quality = ClientTables.Int(ClientTables.Row("skill", "skillId", skillId), "skillColor");
                    role.Skills[skillId] = s;
                }
            }
        }

        /// <summary>SkillListResponse 5125 and TalentListResponse 5127, which the skill panel reads.</summary>
        [OnEnterCity]
        private void SendSkills()
        {
            Role role = Role;
            InitSkills(role);
            SendMoney();
            SendSkillList(role, role.Skills.Keys);
            FieldWriter w = new FieldWriter().Byte((byte)role.Talents.Count);
            foreach (KeyValuePair<int, int> t in role.Talents)
            {
                w.Int(t.Key).Byte((byte)t.Value);
            }
            Send(5127, 0, w.ToBytes());
        }

        private void SendSkillList(Role role, IEnumerable<int> ids)
        {
            List<int> list = new List<int>(ids);
            FieldWriter w = new FieldWriter().Byte((byte)list.Count);
            foreach (int id in list)
            {
                w.Int(id).Short((short)role.Skills[id].Level).Byte((byte)role.Skills[id].Quality);
            }
            Send(5125, 0, w.ToBytes());
        }

        /// <summary>
        /// SkillChange: type 0 learns or raises the skill one level, 2 raises it while the role can
        /// pay up to the table's last level (the cost lists' last entry is the top level's), 1 raises its quality by one paying skillColor.csv's cost;
        /// a level costs the skill table's skillUpgradeCostCoin (20100003) and skillUpgradeCostPoint (20100005).
        /// </summary>
        [Request("SkillChange")]
        private void SkillChange(Frame f, FieldReader r)
        {
            int skillId = r.Int();
            byte type = r.Byte();
            Role role = Role;
            InitSkills(role);
            RoleSkill skill;
            Dictionary<string, string> row = ClientTables.Row("skill", "skillId", skillId);
            if (!role.Skills.TryGetValue(skillId, out skill) || row == null)
            {
                Refuse(f, GameServer.MsgNotAvailable, skillId.ToString());
                return;
            }
            string[] costs = row["skillUpgradeCostCoin"].Split(',');
            string[] points = row["skillUpgradeCostPoint"].Split(',');
            int steps = type == 2 ? costs.Length : 1;
            if (type == 1)
            {
                Dictionary<string, string> next = null;
                foreach (Dictionary<string, string> c in ClientTables.Rows("skillColor"))
                {
                    if (ClientTables.Int(c, "skillId") == skillId && ClientTables.Int(c, "skillColor") == skill.Quality + 1)
                    {
                        next = c;
                    }
                }
                List<int[]> cost = new List<int[]>();
                foreach (string pair in next == null ? new string[0] : next["skillColorCost"].Split(';'))
                {
                    string[] p = pair.Split(',');
                    if (p.Length == 2)
                    {
                        cost.Add(new int[] { int.Parse(p[0]), int.Parse(p[1]) });
                    }
                }
                if (next == null || cost.Exists(c => role.CountOf(c[0]) < c[1]))
                {
                    Refuse(f, MsgNotEnough);
                    return;
                }
                foreach (int[] c in cost)
                {
                    role.Pay(c[0], c[1]);
                }
                skill.Quality++;
                SendBagChanges();
            }
            else
            {
                int before = skill.Level;
                for (int i = 0; i < steps && skill.Level + 1 < costs.Length; i++)
                {
                    int cost;
                    int point;
                    int.TryParse(costs[skill.Level], out cost);
                    int.TryParse(skill.Level < points.Length ? points[skill.Level] : "0", out point);
                    if (role.CountOf(SkillCoin) < cost || role.CountOf(SkillPoint) < point)
                    {
                        break;
                    }
                    role.Pay(SkillCoin, cost);
                    role.Pay(SkillPoint, point);
                    skill.Level++;
                }
                if (skill.Level == before)
                {
                    Refuse(f, skill.Level + 1 >= costs.Length ? MsgSkillTopLevel : MsgNotEnough);
                    return;
                }
                SendMoney();
            }
            SendSkillList(role, new int[] { skillId });
            Reply(f, 0, new FieldWriter().Message(MsgSkillLearned));
        }

        /// <summary>TalentEquip: state 1 opens the tree, 2 puts it in use (the tree in use before stays open).</summary>
        [Request("TalentEquip")]
        private void TalentEquip(Frame f, FieldReader r)
        {
            int treeId = r.Int();
            byte state = r.Byte();
            Role role = Role;
            InitSkills(role);
            if (!role.Talents.ContainsKey(treeId))
            {
                Refuse(f, GameServer.MsgNotAvailable, treeId.ToString());
                return;
            }
            if (state == 2)
            {
                foreach (int id in new List<int>(role.Talents.Keys))
                {
                    if (role.Talents[id] == 0)
                    {
                        role.Talents[id] = 1;
                    }
                }
                role.Talents[treeId] = 0;
            }
            else
            {
                role.Talents[treeId] = 1;
            }
            FieldWriter w = new FieldWriter().Byte((byte)role.Talents.Count);
            foreach (KeyValuePair<int, int> t in role.Talents)
            {
                w.Int(t.Key).Byte((byte)t.Value);
            }
            Send(5127, 0, w.ToBytes());
            Reply(f, 0, new FieldWriter().Message(MsgTalentSet));
        }
    }
}
