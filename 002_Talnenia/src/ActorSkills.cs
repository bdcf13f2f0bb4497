/*
 * Sorts a unit's skills by the SkillPosIndex in their HerosSkillProperties: index BASESKILL goes
 * to Skill_PuGong, index 5 to Skill_BiSha, and any other index becomes a CommonSkill in a map
 * keyed by that index. Init must run before the UI calls. InitUI adds every slot to the
 * FieldManager and marks every common skill as shown, UpdateUI sends cooldown updates for shown
 * common skills, and AddUI and RemoveUI toggle a single slot. Only common skills carry a shown
 * state and cooldown tracking.
 */
using System;
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.ZoneClient;
using HerosCommon.Plugins;
using CommonLang;
using CommonAI.Zone.Helper;

public class ActorSkills
{
    #region 属性
    #region 特殊技能
    private ZoneUnit.SkillState Skill_PuGong;
    private ZoneUnit.SkillState Skill_BiSha;
    #endregion

    #region 公共技能
    private HashMap<int, CommonSkill> Skill_Common = new HashMap<int, CommonSkill>();
    #endregion
    #endregion

    #region 方法实现
    public void Init(List<ZoneUnit.SkillState> skills)
    {
        Clear();
        foreach (ZoneUnit.SkillState skill in skills)
        {
            // Skills without template data are skipped and appear in no slot.
            if (skill.Data != null)
            {
                int index = ((skill.Data.Properties) as HerosSkillProperties).SkillPosIndex;
                //普通攻击
                if (index == ActorSkill.BASESKILL)
                {
                    Skill_PuGong = skill;
                }
                //必杀技
                else if (index == 5)
                {
                    Skill_BiSha = skill;
                }
                else
                {
                    // Common skills start hidden; InitUI or AddUI must call Show before GetSkillId
                    // or UpdateUI report them.
                    Skill_Common.Put(index, new CommonSkill(index, skill));
                }
            }
        }
    }
    public void Clear()
    {
        //普通攻击
        Skill_PuGong = null;
        //必杀技
        Skill_BiSha = null;
        //添加普通技能处理
        Skill_Common.Clear();
    }

    public int GetSkillId(int index)
    {
        // Returns 0 when the slot is empty, when the index is unknown, or when the common skill is
        // hidden.
        int skill_id = 0;
        if (index == ActorSkill.BASESKILL)
        {
            if (Skill_PuGong != null)
            {
                skill_id = Skill_PuGong.Data.ID;
            }
        }
        else if (index == 5)
        {
            if (Skill_BiSha != null)
            {
                skill_id = Skill_BiSha.Data.ID;
            }
        }
        else
        {
            CommonSkill skill = null;
            if (Skill_Common.TryGetValue(index, out skill) && skill.IsShow)
            {
                skill_id = skill.SkillId;
            }
        }
        return skill_id;
    }

    public void InitUI(FieldManager mgr)
    {
        mgr.OnClearSkill();
        if (Skill_PuGong != null)
        {
            string icon = Skill_PuGong.Data.IconName;
            mgr.AddSkill(ActorSkill.BASESKILL, icon, true);
        }

        if (Skill_BiSha != null)
        {
            string icon = Skill_BiSha.Data.IconName;
            mgr.AddSkill(5, icon, true);
        }

        foreach (CommonSkill skill in Skill_Common.Values)
        {
            skill.Show();
            mgr.AddSkill(skill.Index, skill.Icon, true);
        }
    }

    public void UpdateUI(FieldManager mgr)
    {
        foreach (CommonSkill skill in Skill_Common.Values)
        {
            // Update is called only for shown skills, because of the short-circuit, so a hidden
            // skill's CD flags stay as they were when it was hidden.
            if (skill.IsShow && skill.Update())
            {
                mgr.OnSkillCD(skill.Index, skill.GetCDTime(), skill.GetCDPercent());
            }
        }
    }

    public void AddUI(FieldManager mgr, int index)
    {
        CommonSkill skill = null;
        // Init never puts index 5 into Skill_Common, so at most one of these two branches adds a
        // button.
        if (Skill_Common.TryGetValue(index, out skill))
        {
            skill.Show();
            mgr.AddSkill(index, skill.Icon, true);
        }
        if (index == 5)
        {
            if (Skill_BiSha != null)
            {
                string icon = Skill_BiSha.Data.IconName;
                mgr.AddSkill(5, icon, true);
            }
        }
    }

    public void RemoveUI(FieldManager mgr, int index)
    {
        CommonSkill skill = null;
        if (Skill_Common.TryGetValue(index, out skill))
        {
            skill.Remove();
            // The same AddSkill call with false takes the button away; the CommonSkill stays in
            // the map and can be shown again.
            mgr.AddSkill(index, skill.Icon, false);
        }

        if (index == 5)
        {
            if (Skill_BiSha != null)
            {
                string icon = Skill_BiSha.Data.IconName;
                mgr.AddSkill(5, icon, false);
            }
        }
    }
    #endregion

    #region 子类
    /// <summary>
    /// 公共技能
    /// </summary>
    public class CommonSkill
    {
        #region 属性
        public int Index { get; private set; }
        public string Icon { get; private set; }
        public int SkillId { get; private set; }
        public bool IsShow { get; private set; }

        private ZoneUnit.SkillState Skill;
        /// <summary>
        /// IsThisCD is the value Update reports; IsNextCD lets it stay true for one call after the
        /// cooldown ends.
        /// </summary>
        private bool IsThisCD = false;
        private bool IsNextCD = false;
        #endregion

        #region 构造方法
        /// <summary>
        /// 通用技能
        /// </summary>
        /// <param name="index"></param>
        /// <param name="skill"></param>
        public CommonSkill(int index, ZoneUnit.SkillState skill)
        {
            Index = index;
            Skill = skill;
            Icon = Skill.Data.IconName;
            SkillId = Skill.Data.ID;
            IsShow = false;

            IsThisCD = false;
            IsNextCD = false;
        }
        #endregion

        #region 方法实现
        /// <summary>
        /// Trace: while IsCD is true, both flags are set and true is returned. On the first call
        /// with IsCD false only IsNextCD clears, so true is returned once more and the UI gets a
        /// final update. The next call clears IsThisCD and returns false.
        /// </summary>
        public bool Update()
        {
            if (Skill.IsCD)
            {
                IsThisCD = true;
                IsNextCD = true;
            }
            else
            {
                if (IsNextCD)
                {
                    IsNextCD = false;
                }
                else
                {
                    IsThisCD = false;
                }
            }
            return IsThisCD;
        }

        public void Show()
        {
            IsShow = true;
        }

        public void Remove()
        {
            IsShow = false;
        }

        public float GetCDPercent()
        {
            return 1 - Skill.CDPercent;
        }

        public float GetCDTime()
        {
            return GetCDPercent() * Skill.FullCDTimeMS / 1000f;
        }
        #endregion
    }
    #endregion
}
