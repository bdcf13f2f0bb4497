/*
 * Builds one role's skill model from config tables and keeps it in memory. The constructor reads
 * the profession row, creates a level-0 Skill for each profession skill, then does the same for
 * the battle and passive skills of each tree in the row's comma-separated tree list. Every Skill
 * is registered in allSkillMap by skill id. setSkillTree and setSkillData then change tree
 * statuses and skill level and quality in place. getSkillSnap packs a tree's skills into lists
 * keyed 1, 2 and 3. SkillSnap and SkillDetailSnap read the player's SkillData through
 * RoleDataManager for tree status and skill quality, so a snapshot reflects that state at the
 * moment it is built.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能信息类：封装单个角色技能信息数据，同时对外提供数据服务接口
/// </summary>
public class SkillData
{
    /// <summary>
    /// 内部类：技能树对象(内存单位)
    /// </summary>
    private class SkillTree {
        /// <summary>
        /// 战斗技能列表
        /// </summary>
        public List<Skill> skillTreeBattleSkillList = new List<Skill>();
        /// <summary>
        /// 被动技能列表
        /// </summary>
        public List<Skill> skillTreePassiveSkillList = new List<Skill>();
        /// <summary>
        /// 天赋状态
        /// </summary>
        public int skillTreeStatus = (int)SkillTreeStatus.INACTIVATED;

        public SkillTree() {
        }
    }

    /// <summary>
    /// 内部类：技能对象(内存单位)
    /// </summary>
    private class Skill {
        /// <summary>
        /// 技能编号
        /// </summary>
        public int skillId;
        /// <summary>
        /// 技能对应表格
        /// </summary>
        public SkillCsv skillCsv;
        /// <summary>
        /// 技能品质对应表格
        /// </summary>
        public SkillColorCsv skillColorCsv;
        /// <summary>
        /// 技能等级
        /// </summary>
        public int skillLv;
        /// <summary>
        /// 技能品质
        /// </summary>
        public int skillColor;

        /// <summary>
        /// Starting quality comes from the skill table's skillColor, not from a parameter. The
        /// quality row is loaded only for skillType 1, so skillColorCsv stays null for every other
        /// type and must be checked before use.
        /// </summary>
        public Skill(int _skillId, int _skillLv) {
            skillCsv = ItemManager.getInstance.skillMap.getValue(_skillId, "skillMap");
            skillColor = skillCsv.skillColor;
            skillId = _skillId;
            skillLv = _skillLv;
            if (skillCsv.skillType == 1) {
                // Two-level lookup: the skill id gives that skill's quality table, and the quality
                // value then picks the row inside it.
                skillColorCsv = ItemManager.getInstance.skillColorMap.getValue(_skillId, "skillColorMap").getValue(skillColor, "skillColorMap");
            }
        }
        /// <summary>
        /// 升级/降级
        /// </summary>
        /// <param name="_skillLv">等级</param>
        /// <param name="_skillColor">品质</param>
        public void setSkill(int _skillLv, int _skillColor) {
            // Overwrites level and quality. For type-1 skills it then reloads the quality row, so
            // skillColorCsv always matches the new quality.
            skillLv = _skillLv;
            skillColor = _skillColor;
            if (skillCsv.skillType == 1) {
                skillColorCsv = ItemManager.getInstance.skillColorMap.getValue(skillId, "skillColorMap").getValue(skillColor, "skillColorMap");
            }
        }


    }
    //////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 职业技能编号列表
    /// </summary>
    public List<int> roleProfSkillList = new List<int>();
    /// <summary>
    /// 职业技能列表
    /// </summary>
    private List<Skill> roleProfSkills = new List<Skill>();
    /// <summary>
    /// 技能树表
    /// </summary>
    private ADictionary<int, SkillTree> skillTreeMap = new ADictionary<int, SkillTree>();
    /// <summary>
    /// 全部技能表
    /// </summary>
    private ADictionary<int, Skill> allSkillMap = new ADictionary<int, Skill>();

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="_roleProfEnumValue">职业对应枚举值</param>
    public SkillData(int _roleProfEnumValue) {
        // The profession row supplies both the profession skill ids and the tree id list used
        // below.
        RoleProfCsv roleProfCsv = ItemManager.getInstance.roleProfMap.getValue(_roleProfEnumValue, "roleProfMap");
        //初始化角色技能
        roleProfSkillList = roleProfCsv.roleProfSkillList;
        Skill skill = null;
        // Every profession skill starts at level 0. Its real level arrives later through
        // setSkillData.
        if (roleProfCsv.roleProfSkillList.Count > 0) {
            foreach (int skillId in roleProfCsv.roleProfSkillList) {
                skill = new Skill(skillId, 0);
                roleProfSkills.Add(skill);
                // The same Skill object goes into roleProfSkills and allSkillMap. An update made
                // through the map is therefore seen when getSkillSnap walks the list.
                allSkillMap.Add(skillId, skill);
            }
        }
        SkillTree skillTree;
        SkillTreeCsv skillTreeCsv;
        //初始化技能树
        string[] roleProfSkillTreeIds = roleProfCsv.roleProfSkillTrees.Split(',');
        // Each comma-separated piece goes through int.Parse, so it must be a plain integer. For
        // example, "3,4" yields trees 3 and 4. int.Parse throws FormatException on a piece that is
        // not a number, such as an empty setting.
        foreach (string _skillTreeId in roleProfSkillTreeIds) {
            skillTree = new SkillTree();
            skillTreeCsv = ItemManager.getInstance.skillTreeMap.getValue(int.Parse(_skillTreeId), "skillTreeMap");
            // A null list in the tree row is skipped. The tree is still registered, with an empty
            // battle or passive list.
            if (skillTreeCsv.skillTreeBattleSkillList != null)
            foreach (int skillId in skillTreeCsv.skillTreeBattleSkillList) {
                skill = new Skill(skillId, 0);
                skillTree.skillTreeBattleSkillList.Add(skill);
                allSkillMap.Add(skillId, skill);
            }
            if (skillTreeCsv.skillTreePassiveSkillList != null)
            foreach (int skillId in skillTreeCsv.skillTreePassiveSkillList) {
                skill = new Skill(skillId, 0);
                skillTree.skillTreePassiveSkillList.Add(skill);
                allSkillMap.Add(skillId, skill);
            }
            // Trees are keyed by the same parsed id used to look up the tree row, so
            // getSkillTreeStatus and getSkillSnap take table tree ids.
            skillTreeMap.Add(int.Parse(_skillTreeId), skillTree);
        }
    }
    /// <summary>
    /// 更改天赋状态
    /// </summary>
    /// <param name="_skillTreeStatusMap">需要更改的状态表</param>
    public void setSkillTree(Dictionary<int, int> _skillTreeStatusMap) {
        SkillTree skillTree;
        // Only the trees named in the passed map change status. Every other tree keeps its current
        // status.
        foreach (KeyValuePair<int, int> kvp in _skillTreeStatusMap) {
            skillTree = skillTreeMap[kvp.Key];
            skillTree.skillTreeStatus = kvp.Value;
        }
    }
    /// <summary>
    /// 更新技能
    /// </summary>
    /// <param name="_skillId">技能编号</param>
    /// <param name="_skillLv">技能等级</param>
    /// <param name="_skillColor">技能品质</param>
    public void setSkillData(int _skillId, int _skillLv, int _skillColor) {
        // The lookup covers profession skills and tree skills alike, because both were registered
        // in allSkillMap.
        Skill skill = allSkillMap.getValue(_skillId, "skillMap");
        skill.setSkill(_skillLv, _skillColor);
    }
    /// <summary>
    /// 获取技能品质
    /// </summary>
    /// <param name="_skillId">技能编号</param>
    /// <returns>技能品质</returns>
    public int getSkillColor(int _skillId) {
        // SkillSnap calls this to compare a prerequisite skill's current quality with the quality
        // the table requires.
        return allSkillMap[_skillId].skillColor;
    }
    /// <summary>
    /// 获取全部天赋快照(Data&Info)
    /// </summary>
    /// <returns>技能左边栏快照</returns>
    public List<SkillTreeSnap> getSkillTreeSnap() {
        SkillTreeSnap snap;
        List<SkillTreeSnap> snapList = new List<SkillTreeSnap>();
        // One snapshot per registered tree. Names, icons and banners are re-read from the table,
        // while the status comes from memory.
        foreach (var kvp in skillTreeMap) {
            SkillTreeCsv skillTreeCsv = ItemManager.getInstance.skillTreeMap.getValue(kvp.Key, "skillTreeMap");
            snap = new SkillTreeSnap(skillTreeCsv, kvp.Value.skillTreeStatus);
            snapList.Add(snap);
        }
        return snapList;
    }
    /// <summary>
    /// 获取技能树状态
    /// </summary>
    /// <param name="_treeId">天赋编号</param>
    /// <returns>天赋状态</returns>
    public int getSkillTreeStatus(int _treeId) {
        return skillTreeMap.getValue(_treeId, "skillTreeMap").skillTreeStatus;
    }
    /// <summary>
    /// 获取技能快照
    /// </summary>
    /// <param name="_treeId">天赋编号</param>
    /// <param name="_action">快照类型(1：左边栏快照，2：右边栏快照)</param>
    /// <returns>技能快照</returns>
    public Dictionary<int, List<SkillSnap>> getSkillSnap(int _treeId, int _action) {
        // Both branches build the same three lists: key 1 holds profession skills, key 2 the
        // tree's battle skills and key 3 its passive skills. Profession skills appear in the
        // result for every tree. The left and right results differ only inside SkillSnap, which
        // branches on _action.
        if (_action == (int)SnapShotType.LEFT_SNAPSHOT) {
            SkillTree skillTree = skillTreeMap[_treeId];
            Dictionary<int, List<SkillSnap>> skillSnapLists = new Dictionary<int, List<SkillSnap>>();
            List<SkillSnap> skillSnapList = new List<SkillSnap>();
            foreach (Skill skill in roleProfSkills) {
                skillSnapList.Add(new SkillSnap(_treeId, skill.skillCsv, skill.skillLv, skill.skillColor, _action));
            }
            skillSnapLists.Add(1, skillSnapList);
            skillSnapList = new List<SkillSnap>();
            foreach (Skill skill in skillTree.skillTreeBattleSkillList) {
                skillSnapList.Add(new SkillSnap(_treeId, skill.skillCsv, skill.skillLv, skill.skillColor, _action));
            }
            skillSnapLists.Add(2, skillSnapList);
            skillSnapList = new List<SkillSnap>();
            foreach (Skill skill in skillTree.skillTreePassiveSkillList) {
                skillSnapList.Add(new SkillSnap(_treeId, skill.skillCsv, skill.skillLv, skill.skillColor, _action));
            }
            skillSnapLists.Add(3, skillSnapList);
            return skillSnapLists;
        } else if (_action == (int)SnapShotType.RIGHT_SNAPSHOT) {
            SkillTree skillTree = skillTreeMap[_treeId];
            Dictionary<int, List<SkillSnap>> skillSnapLists = new Dictionary<int, List<SkillSnap>>();
            List<SkillSnap> skillSnapList = new List<SkillSnap>();
            foreach (Skill skill in roleProfSkills) {
                skillSnapList.Add(new SkillSnap(_treeId, skill.skillCsv, skill.skillLv, skill.skillColor, _action));
            }
            skillSnapLists.Add(1, skillSnapList);
            skillSnapList = new List<SkillSnap>();
            foreach (Skill skill in skillTree.skillTreeBattleSkillList) {
                skillSnapList.Add(new SkillSnap(_treeId, skill.skillCsv, skill.skillLv, skill.skillColor, _action));
            }
            skillSnapLists.Add(2, skillSnapList);
            skillSnapList = new List<SkillSnap>();
            foreach (Skill skill in skillTree.skillTreePassiveSkillList) {
                skillSnapList.Add(new SkillSnap(_treeId, skill.skillCsv, skill.skillLv, skill.skillColor, _action));
            }
            skillSnapLists.Add(3, skillSnapList);
            return skillSnapLists;
        }
        // Any _action other than the left or right value gives null.
        return null;
    }
    /// <summary>
    /// 获取技能具体信息(Data&Info)
    /// </summary>
    /// <param name="_skillSnap">技能快照</param>
    /// <returns>技能信息</returns>
    public SkillDetailSnap getSkillDetailSnap(SkillSnap _skillSnap) {
        // A new object is built on every call, from the snapshot and the current tables.
        return new SkillDetailSnap(_skillSnap);
    }
    /// <summary>
    /// 获取技能品质信息(Data&Info)
    /// </summary>
    /// <param name="_skillColorSnap">技能快照</param>
    /// <returns>技能品质信息</returns>
    public SkillColorDetailSnap getSkillColorDetailSnap(SkillSnap _skillColorSnap) {
        // Also built fresh on each call. Its next-quality data falls back to the current quality
        // when no higher quality row exists.
        return new SkillColorDetailSnap(_skillColorSnap);
    }
}
