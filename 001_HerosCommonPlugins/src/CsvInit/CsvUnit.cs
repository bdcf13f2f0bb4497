/*
 * Loads monster rows from monster.csv, keyed by template id, and writes a row's flat combat stats
 * into a unit's HerosUnitData. LoadInRuntime must succeed before SetUnitProp can find anything;
 * until then SetUnitProp just returns false. A matching row overwrites thirteen stats in the data
 * passed by ref and leaves the rest untouched.
 */
using CommonAI.Zone.Instance;
using CommonLang.IO;
using CommonLang.Log;
using System;

namespace HerosCommon.Plugins.CsvInit
{
    public class CsvUnit
    {
        CommonLang.Log.Logger log = CommonLang.Log.LoggerFactory.GetLogger("Heros CsvUnit");

        private const string UNIT_PATH = "/monster.csv";

        private CommonLang.HashMap<int, UnitItem> UnitCsv;

        public void LoadInRuntime(string data_dir)
        {
            string path = Resource.FormatPath(data_dir + UNIT_PATH);
            string csv = Resource.LoadAllText(path);
            if (csv != null)
            {
                UnitCsv = new CommonLang.HashMap<int, UnitItem>();
                // The key field named here is monsterTemplate, not monsterId, so SetUnitProp must
                // be given template ids.
                CsvLoader.Load<int, UnitItem>(csv, ref UnitCsv, "monsterTemplate");
            }
            else
            {
                throw new Exception("无法加载怪物配置文件 ：" + path);
            }
        }

        /// <summary>
        /// Returns true only when a row was found and applied. An unknown template id is logged as
        /// an error and returns false, while a table that was never loaded returns false without
        /// logging.
        /// </summary>
        public bool SetUnitProp(int templateID, ref HerosUnitData prop)
        {
            if (UnitCsv != null)
            {
                UnitItem item = UnitCsv.Get(templateID);
                if (item != null)
                {
                    item.InitData(ref prop);
                    return true;
                }
                else
                {
                    log.Error(string.Format("单位属性表读取错误 CSV : {0}", templateID));
                }
            }
            return false;
        }
    }

    public class UnitItem
    {
        public int monsterId;
        public int monsterName;
        public int monsterType;
        public int monsterTemplate;
        public int monsterAiBuild;
        public string monsterSkills;
        public string monsterTriggers;
        /// <summary>
        /// 这里的移动速度 单位是：像素/秒
        /// </summary>
        public int monsterMoveSpeed;

        public int monsterHp;
        public int monsterAtk;
        public int monsterDef;
        public int monsterBreakDef;
        public int monsterCrit;
        public int monsterDecrit;
        public int monsterAddDam;
        public int monsterMinDam;
        public int monsterHit;
        public int monsterDodge;
        public int monsterVamp;
        public int monsterIncDamPer;
        public int monsterDecDamPer;

        /// <summary>
        /// Plain assignment from the row, so whatever prop held for these fields is lost.
        /// Percentage scaling such as SceneItem.InitData performs therefore has to run after this
        /// to have any effect.
        /// </summary>
        public void InitData(ref HerosUnitData prop)
        {
            prop.HealthPoint = monsterHp;
            prop.NormalAttack = monsterAtk;
            prop.NormalDefense = monsterDef;
            prop.BreakDef = monsterBreakDef;
            prop.Critical = monsterCrit;
            prop.Ductility = monsterDecrit;
            prop.AddDam = monsterAddDam;
            prop.MinDam = monsterMinDam;
            prop.Hit = monsterHit;
            prop.Dodge = monsterDodge;
            prop.NormalVampirismPct = monsterVamp;
            prop.IncDamPct = monsterIncDamPer;
            prop.DecDamPct = monsterDecDamPer;
        }
    }
}
