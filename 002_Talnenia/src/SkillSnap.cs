/*
 * Builds the snapshot for one skill in a tree panel. _action selects the branch: the left branch
 * covers learning and upgrading, and the right branch covers awakening. Any other value leaves
 * every field at its default. Both branches check the prerequisite skill's quality through the
 * player's SkillData and set the icon status. The left branch also sets the upgrade costs and
 * holdings and the learn or upgrade reminder. The right branch collects the next quality's
 * materials and sets the awakening reminder. SkillDetailSnap later reads canUpdateSkillLv and
 * needLv to choose its condition text.
 */
using System.Collections.Generic;

/// <summary>
/// 技能快照
/// </summary>
public class SkillSnap {
    /// <summary>
    /// 天赋编号
    /// </summary>
    public int treeId;

    /// <summary>
    /// 当前技能编号
    /// </summary>
    public int skillId;

    /// <summary>
    /// 技能面板显示名称
    /// </summary>
    public string skillName;

    /// <summary>
    /// 技能图标
    /// </summary>
    public string skillIcon;

    /// <summary>
    /// 技能等级
    /// </summary>
    public int skillLv;

    /// <summary>
    /// 技能品阶
    /// </summary>
    public int skillColor;

    /// <summary>
    /// 技能解锁所需等级
    /// </summary>
    public int needLv;

    /// <summary>
    /// 技能图标状态
    /// </summary>
    public int skillIconStatus;

    /// <summary>
    /// 技能提升状态
    /// 0：不高亮，1：标记为可学习，2：标记为可升级，3：标记为可洗练
    /// </summary>
    public int skillRemindStatus;

    /// <summary>
    /// 升级或洗练所需银两
    /// </summary>
    public int needCoin;

    /// <summary>
    /// 拥有的银两
    /// </summary>
    public int haveCoin;

    /// <summary>
    /// 升级所需技能点
    /// </summary>
    public int needPoint;

    /// <summary>
    /// 拥有的技能点
    /// </summary>
    public int havePoint;

    /// <summary>
    /// 可否升级技能
    /// </summary>
    public bool canUpdateSkillLv = true;

    /// <summary>
    /// 升级所需材料
    /// </summary>
    public List<ItemBase.ItemSimpleInfo> needStuffList = new List<ItemBase.ItemSimpleInfo>();

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="_treeId">天赋编号</param>
    /// <param name="_skillCsv">技能表格数据类</param>
    /// <param name="_skillLv">技能等级</param>
    /// <param name="_skillColor">技能品质</param>
    /// <param name="_action">动作类型</param>
    public SkillSnap(int _treeId, SkillCsv _skillCsv, int _skillLv, int _skillColor, int _action)
    {
        if (_action == (int)SnapShotType.LEFT_SNAPSHOT)
        {
            treeId = _treeId;
            skillId = _skillCsv.skillId;
            skillName = _skillCsv.skillNameLang;
            skillIcon = _skillCsv.skillIcon;
            skillLv = _skillLv;
            skillColor = _skillColor;

            //前置技能品阶要求是否满足
            if (_skillCsv.skillPreSkillArray != null)
            {
                // skillPreSkillArray holds the prerequisite skill id followed by its required
                // quality, as strings. For example, ["1001","3"] with skill 1001 currently at
                // quality 2 clears canUpdateSkillLv.
                int preSkillId = int.Parse(_skillCsv.skillPreSkillArray[0]);
                int preSkillColorValue = int.Parse(_skillCsv.skillPreSkillArray[1]);
                int currentPreSkillColor = RoleDataManager.getInstance().getPlayer().skillData.getSkillColor(preSkillId);
                if (preSkillColorValue > currentPreSkillColor)
                {
                    canUpdateSkillLv = false;
                }
            }

            //获取需要银两
            if (_skillCsv.skillUpgradeCostCoinArray != null)
            {
                // Costs are indexed by the current level, so index 0 is the learning cost and
                // index n is the cost of going from level n to n + 1.
                needCoin = int.Parse(_skillCsv.skillUpgradeCostCoinArray[_skillLv]);
            }
            // Holdings are item counts for fixed item ids, read from the role's inventory.
            haveCoin = RoleDataManager.getInstance().getItemCount(20100003);

            //获取需要技能点
            if (_skillCsv.skillUpgradeCostPointArray != null)
            {
                needPoint = int.Parse(_skillCsv.skillUpgradeCostPointArray[_skillLv]);
            }
            havePoint = RoleDataManager.getInstance().getItemCount(20100005);

            //技能图标状态
            if (_skillLv == 0)
            {
                // A profession skill at level 0 is learnable whatever its tree status or level
                // requirement. It gets the LEARN reminder only when both coins and points cover
                // the cost, then returns. Non-profession skills at level 0 fall through to the
                // tree check below.
                if (RoleDataManager.getInstance().getPlayer().skillData.roleProfSkillList.Contains(skillId))
                {//若为职业基本技能
                    skillIconStatus = (int)SkillIconStatus.LEARNABLE;
                    if (haveCoin >= needCoin && havePoint >= needPoint)
                    {
                        skillRemindStatus = (int)SkillRemindStatus.LEARN;
                    }
                    return;
                }
            }
            else if (_skillLv > 0)
            {
                // 100 is the cap used when the skill has no quality row for its current quality.
                int skillLvMax = 100;
                if (ItemManager.getInstance.skillColorMap.ContainsKey(skillId) && ItemManager.getInstance.skillColorMap[skillId].ContainsKey(_skillColor))
                {//是被动技
                    skillLvMax = ItemManager.getInstance.skillColorMap[skillId][_skillColor].skillLvMax;
                }
                skillIconStatus = (int)SkillIconStatus.ACTIVATED;
                // The UPGRADE reminder needs enough coins and points, a player level at or above
                // the requirement for the current level, and a level below the cap. For example,
                // level 5 with a cap of 5 gets no reminder.
                if (haveCoin >= needCoin && havePoint >= needPoint && RoleDataManager.getInstance().characterInfo.lvl >= _skillCsv.skillUnitLvNeedList[_skillLv] && _skillLv < skillLvMax)
                {
                    skillRemindStatus = (int)SkillRemindStatus.UPGRADE;
                }
                return;
            }
            // Only non-profession skills at level 0 reach this point. An inactive tree makes them
            // gray before any level check.
            if (RoleDataManager.getInstance().getPlayer().skillData.getSkillTreeStatus(treeId) >= (int)SkillTreeStatus.INACTIVATED) {
                skillIconStatus = (int)SkillIconStatus.GRAY;
            } else if (canUpdateSkillLv && RoleDataManager.getInstance().characterInfo.lvl >= _skillCsv.skillUnitLvNeedList[_skillLv]) {
                // The prerequisite is met and the player level is high enough, so the skill is
                // learnable. Learning is reminded only when both resources suffice.
                skillIconStatus = (int)SkillIconStatus.LEARNABLE;
                if (haveCoin >= needCoin && havePoint >= needPoint)
                {
                    skillRemindStatus = (int)SkillRemindStatus.LEARN;
                }
                return;
            }
            else {
                skillIconStatus = (int)SkillIconStatus.GRAY;
                if (canUpdateSkillLv)
                {
                    // needLv is set only when the prerequisite is met, so a nonzero value marks
                    // player level as the sole blocker.
                    needLv = _skillCsv.skillUnitLvNeedList[_skillLv];
                }
                return;
            }
        }
        if (_action == (int)SnapShotType.RIGHT_SNAPSHOT)
        {
            treeId = _treeId;
            skillId = _skillCsv.skillId;
            skillName = _skillCsv.skillNameLang;
            skillIcon = _skillCsv.skillIcon;
            skillLv = _skillLv;
            skillColor = _skillColor;
            // Starts true, so a skill with no next-quality row counts as having enough materials.
            // The reminder below still requires that row to exist.
            bool haveEnoughStuff = true;

            //技能图标状态
            if (_skillLv == 0)
            {
                if (RoleDataManager.getInstance().getPlayer().skillData.roleProfSkillList.Contains(skillId))
                {//若为职业基本技能
                    // This returns before the material lookup, so a level-0 profession skill keeps
                    // an empty needStuffList.
                    skillIconStatus = (int)SkillIconStatus.LEARNABLE;
                    return;
                }
            }

            //是否是启蒙技能
            if (!ItemManager.getInstance.skillColorMap.ContainsKey(_skillCsv.skillId) || !ItemManager.getInstance.skillColorMap[_skillCsv.skillId].ContainsKey(_skillColor))
            {
                skillIconStatus = (int)SkillIconStatus.ENLIGHTENED;
                return;
            }

            //觉醒所需物品数量
            SkillColorCsv skillColorCsv = null;
            // At the highest quality there is no next row, so skillColorCsv stays null and no
            // materials are listed.
            if (ItemManager.getInstance.skillColorMap[_skillCsv.skillId].ContainsKey(_skillColor + 1))
            {
                skillColorCsv = ItemManager.getInstance.skillColorMap[_skillCsv.skillId][_skillColor + 1];
            }
            if (skillColorCsv != null)
            foreach (var kvp in skillColorCsv.skillColorCostMap)
            {
                ItemBaseCsv itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(kvp.Key, "itemBaseMap");
                // Each cost entry pairs the item's table data with the required count and the
                // role's current count, so the panel can show have-versus-need.
                needStuffList.Add(new ItemBase.ItemSimpleInfo(itemBaseCsv.itemId, itemBaseCsv.itemNameLang, itemBaseCsv.itemMiniIcon, itemBaseCsv.itemColor,kvp.Value,RoleDataManager.getInstance().getItemCount(kvp.Key)));
                // Any single item in short supply clears the flag, which blocks the awakening
                // reminder.
                if (kvp.Value > RoleDataManager.getInstance().getItemCount(kvp.Key))
                {
                    haveEnoughStuff = false;
                }
            }

            //前置技能品阶要求是否满足
            if (_skillCsv.skillPreSkillArray != null)
            {
                int preSkillId = int.Parse(_skillCsv.skillPreSkillArray[0]);
                int preSkillColorValue = int.Parse(_skillCsv.skillPreSkillArray[1]);
                int currentPreSkillColor = RoleDataManager.getInstance().getPlayer().skillData.getSkillColor(preSkillId);
                if (preSkillColorValue > currentPreSkillColor)
                {
                    canUpdateSkillLv = false;
                }
            }

            //技能图标状态
            if (_skillLv > 0)
            {//已学到觉醒阶段技能
                skillIconStatus = (int)SkillIconStatus.ACTIVATED;
                // The awakening reminder needs a next quality row, enough of every material, and a
                // level at or above that row's skillLvNeed. For example, a need of 9 at level 8
                // gives no reminder.
                if (skillColorCsv != null && haveEnoughStuff && _skillLv >= ItemManager.getInstance.skillColorMap[skillId][_skillColor + 1].skillLvNeed)
                {
                    skillRemindStatus = (int)SkillRemindStatus.ENLIGHTENMENT;
                }
            }
            else if (RoleDataManager.getInstance().getPlayer().skillData.getSkillTreeStatus(treeId) >= (int)SkillTreeStatus.INACTIVATED)
            {//未学到觉醒阶段技能
                // Level-0 skills in an inactive tree are gray, the same rule as the left branch.
                skillIconStatus = (int)SkillIconStatus.GRAY;
            }
            else if (canUpdateSkillLv && RoleDataManager.getInstance().characterInfo.lvl >= _skillCsv.skillUnitLvNeedList[_skillLv])
            {
                skillIconStatus = (int)SkillIconStatus.LEARNABLE;
            }
            else
            {
                skillIconStatus = (int)SkillIconStatus.GRAY;
                if (canUpdateSkillLv)
                {
                    // As in the left branch, needLv is set only when the prerequisite quality is
                    // met.
                    needLv = _skillCsv.skillUnitLvNeedList[_skillLv];
                }
            }
        }
    }
}
