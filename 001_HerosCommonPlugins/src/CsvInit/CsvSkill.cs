/*
 * Loads skill rows from skill.csv into a map keyed by skill id and lets callers fetch a row by id.
 * Right after the load, each row's Init turns its semicolon-separated passive text into per-level
 * integer lists, so skillEffect is ready before any lookup. SkillItem.InitData then copies one
 * level's entries from skillPower and skillDamage into a HerosSkillProperties passed by ref.
 */
using CommonAI.Zone.Instance;
using CommonLang;
using CommonLang.IO;
using CommonLang.Log;
using System;
using System.Collections.Generic;

namespace HerosCommon.Plugins.CsvInit
{
    class CsvSkill
    {
        public static Logger log = LoggerFactory.GetLogger("Heros CsvScene");

        private const string SKILL_PATH = "/skill.csv";

        private HashMap<int, SkillItem> SkillCsv;

        public void LoadInRuntime(string data_dir)
        {
            string path = Resource.FormatPath(data_dir + SKILL_PATH);
            string csv = Resource.LoadAllText(path);
            if (csv != null)
            {
                SkillCsv = new HashMap<int, SkillItem>();
                CsvLoader.Load<int, SkillItem>(csv, ref SkillCsv, "skillId");
                // Init runs on every row immediately after loading; code that reads skillEffect
                // depends on this pass having happened.
                foreach (SkillItem item in SkillCsv.Values)
                {
                    item.Init();
                }
            }
            else
            {
                throw new Exception("无法加载技能配置文件 ：" + path);
            }
        }

        /// <summary>
        /// 根据ID获取技能信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public SkillItem GetSkill(int id)
        {
            SkillItem skill = null;
            // An unknown id yields null here rather than an exception, so callers must handle
            // null.
            SkillCsv.TryGetValue(id, out skill);
            return skill;
        }
    }

    public class SkillItem
    {
        /// <summary>
        /// 技能编号
        /// </summary>
        public int skillId;
        /// <summary>
        /// 技能类型
        /// </summary>
        public int skillType;
        /// <summary>
        /// 技能特殊效果
        /// </summary>
        public List<int> skillPower;
        /// <summary>
        /// 技能特殊伤害
        /// </summary>
        public List<int> skillDamage;
        /// <summary>
        /// 被动技能效果
        /// </summary>
        public string skillPassiveEffectValue;

        /// <summary>
        /// 被动技能效果
        /// </summary>
        public HashMap<int, List<int>> skillEffect;

        /// <summary>
        /// skillEffect stays null when skillPassiveEffectValue is null or empty, so a row without
        /// passive text has no effect map at all.
        /// </summary>
        public void Init()
        {
            if (!string.IsNullOrEmpty(skillPassiveEffectValue))
            {
                skillEffect = new HashMap<int, List<int>>();
                // idx advances only when a segment parses, so the keys stay contiguous from 0. For
                // a;b;c where b does not parse, a is stored at 0 and c at 1.
                int idx = 0;
                foreach (string val in skillPassiveEffectValue.Split(';'))
                {
                    // Each segment between semicolons is converted to a List<int>, and a segment
                    // that yields null is dropped.
                    object obj = Parser.StringToObject(val, typeof(List<int>));
                    if (obj != null)
                    {
                        skillEffect.Put(idx++, (List<int>)obj);
                    }
                }
            }
        }

        /// <summary>
        /// 技能类型
        /// </summary>
        public enum SkillType
        {
            ZhuDong = 1,
            NuQi = 2,
            BeiDong = 3,
        }

        /// <summary>
        /// Assigns rather than scales: lv is a zero-based index into both lists, and a missing list
        /// or one with no entry at lv leaves that property unchanged.
        /// </summary>
        public void InitData(int lv, ref HerosSkillProperties prop)
        {
            if (skillPower != null && lv < skillPower.Count)
            {
                prop.SkillRatioPrecent = skillPower[lv];
            }
            if (skillDamage != null && lv < skillDamage.Count)
            {
                prop.SkillAttack = skillDamage[lv];
            }
        }
    }
}
