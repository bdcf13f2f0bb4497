/*
 * Loads per-level stat multipliers from level.csv under a data directory and applies them to a
 * unit's combat stats. LoadInRuntime must run before SetUnitProp, because SetUnitProp reads the
 * map that the load fills. SetUnitProp looks up the SceneItem for a levelId and has it rescale the
 * HerosUnitData passed by ref. Each stat is multiplied by the percentage stored at the grade's
 * index in the matching list.
 */
using CommonAI.Zone.Instance;
using CommonLang;
using CommonLang.IO;
using CommonLang.Log;
using System;
using System.Collections.Generic;

namespace HerosCommon.Plugins.CsvInit
{
    public class CsvScene
    {
        private const string SCENE_PATH = "/level.csv";

        public static Logger log = LoggerFactory.GetLogger("Heros CsvScene");
        
        /// <summary>
        /// Set only by LoadInRuntime and null until then, so SetUnitProp must not be called before
        /// a successful load.
        /// </summary>
        private HashMap<int, SceneItem> SceneCsv;

        public void LoadInRuntime(string data_dir)
        {
            string path = Resource.FormatPath(data_dir + SCENE_PATH);
            string csv = Resource.LoadAllText(path);
            // A null read becomes an exception that carries the resolved path, so a missing file
            // stops start-up and any earlier map stays in place.
            if (csv != null)
            {
                // A fresh map replaces any earlier one, so a second load drops the rows of the
                // first. CsvLoader fills the map by ref and is given levelId as the key field
                // name.
                SceneCsv = new HashMap<int, SceneItem>();
                CsvLoader.Load<int, SceneItem>(csv, ref SceneCsv, "levelId");
            }
            else
            {
                throw new Exception("无法加载场景配置文件 ：" + path);
            }

        }
      
        /// <summary>
        /// Returns false when no SceneItem comes back for levelId or when levelGrade is outside
        /// that item's range, and prop is then left as it was.
        /// </summary>
        public bool SetUnitProp(int levelId, int levelGrade, ref HerosUnitData prop)
        {
            SceneItem item = SceneCsv.Get(levelId);
            if (item != null)
            {
                return item.InitData(levelGrade, ref prop);
            }
            return false;
        }
    }

    public class SceneItem
    {
        public int levelId;
        public int levelGrade;
        public List<int> levelHp;
        public List<int> levelAtk;
        public List<int> levelDef;
        public List<int> levelBreakDef;
        public List<int> levelCrit;
        public List<int> levelDecrit;
        public List<int> levelAddDam;
        public List<int> levelMinDam;
        public List<int> levelHit;
        public List<int> levelDodge;
        public List<int> levelVamp;
        public List<int> levelIncDamPer;
        public List<int> levelDecDamPer;
        /// <summary>
        /// Scales prop in place rather than assigning it: each stat is multiplied by the list entry
        /// at index grade read as a percentage, so 100 keeps the value and 150 raises it by half.
        /// Example: HealthPoint 333 with levelHp[grade] 50 gives 333 * 0.5 = 166.5, which the int
        /// cast truncates to 166.
        /// </summary>
        public bool InitData(int grade, ref HerosUnitData prop)
        {
            // grade counts from 0 and must be below this row's levelGrade. A list shorter than
            // grade + 1 leaves only that stat unscaled, and true is still returned. Count is read
            // on every list, so all of them must be filled in by the loader.
            if(grade >= 0 && grade < levelGrade)
            {
                if (grade < levelHp.Count) prop.HealthPoint = (int)(prop.HealthPoint * (levelHp[grade] / (float)100));
                if (grade < levelAtk.Count) prop.NormalAttack = (int)(prop.NormalAttack * (levelAtk[grade] / (float)100));
                if (grade < levelDef.Count) prop.NormalDefense = (int)(prop.NormalDefense * (levelDef[grade] / (float)100));
                if (grade < levelBreakDef.Count) prop.BreakDef = (int)(prop.BreakDef * (levelBreakDef[grade] / (float)100));
                if (grade < levelCrit.Count) prop.Critical = (int)(prop.Critical * (levelCrit[grade] / (float)100));
                if (grade < levelDecrit.Count) prop.Ductility = (int)(prop.Ductility * (levelDecrit[grade] / (float)100));
                if (grade < levelAddDam.Count) prop.AddDam = (int)(prop.AddDam * (levelAddDam[grade] / (float)100));
                if (grade < levelMinDam.Count) prop.MinDam = (int)(prop.MinDam * (levelMinDam[grade] / (float)100));
                if (grade < levelHit.Count) prop.Hit = (int)(prop.Hit * (levelHit[grade] / (float)100));
                if (grade < levelDodge.Count) prop.Dodge = (int)(prop.Dodge * (levelDodge[grade] / (float)100));
                if (grade < levelVamp.Count) prop.NormalVampirismPct = (int)(prop.NormalVampirismPct * (levelVamp[grade] / (float)100));
                if (grade < levelIncDamPer.Count) prop.IncDamPct = (int)(prop.IncDamPct * (levelIncDamPer[grade] / (float)100));
                if (grade < levelDecDamPer.Count) prop.DecDamPct = (int)(prop.DecDamPct * (levelDecDamPer[grade] / (float)100));
                return true;
            }
            return false;
        }
    }
}
