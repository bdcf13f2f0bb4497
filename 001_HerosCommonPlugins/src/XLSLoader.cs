/*
 * Loads the unit table, a map from template ID to level to HerosUnitData, from a data directory
 * and answers lookups by template ID and level. LoadInRuntime must run first. Until it succeeds,
 * UnitXLS stays null and every SetUnitProp call returns false.
 */
using System;
using System.IO;

using CommonLang;
using CommonLang.Log;
using CommonLang.XCSV;

namespace HerosCommon.Plugins
{
    public class XLSLoader
    {
        HashMap<int, HashMap<int, HerosUnitData>> UnitXLS;
        private Logger log = LoggerFactory.GetLogger("Heros XLSLoader");
        public XLSLoader()
        {
        }

        /// <summary>
        /// Tries xls/units.xml.bin first and falls back to xls/units.xml. It throws only when
        /// LoadData returns null for both files. A binary file that exists stops the fallback, even
        /// if its header does not match and the table comes back empty.
        /// </summary>
        public void LoadInRuntime(string data_dir)
        {
            if (LoadUnitsBin(data_dir + "/xls/units.xml.bin")) return;
            if (LoadUnitsXml(data_dir + "/xls/units.xml")) return;
            throw new Exception("Can not read units data from : " + data_dir + "/xls/units.xml");
        }

        private bool LoadUnitsBin(string path)
        {
            byte[] buf = CommonLang.IO.Resource.LoadData(path);
            if (buf == null)
            {
                return false;
            }
            else
            {
                using (MemoryStream m = new MemoryStream(buf))
                {
                    UnitXLS = XLSMap.LoadFromBin(m);
                    return true;
                }
            }
        }

        private bool LoadUnitsXml(string path)
        {
            byte[] buf = CommonLang.IO.Resource.LoadData(path);
            if (buf == null)
            {
                return false;
            }
            else
            {
                using (MemoryStream m = new MemoryStream(buf))
                {
                    UnitXLS = XLSMap.LoadFromXml(m);
                    return true;
                }
            }
        }

        /// <summary>
        /// With the table not loaded or the template ID absent, returns false without logging. With
        /// the template present but the level absent, logs an error and returns false. Otherwise
        /// passes prop to data.CopyToPanelData and returns true. For example, with levels 1 to 5
        /// loaded for template 1001, asking for (1001, 6) logs and returns false.
        /// </summary>
        public bool SetUnitProp(int templateID, int level, ref HerosUnitData prop)
        {
            if (UnitXLS != null)
            {
                HashMap<int, HerosUnitData> datas = UnitXLS.Get(templateID);
                if (datas != null)
                {
                    HerosUnitData data = datas.Get(level);
                    if (data != null)
                    {
                        data.CopyToPanelData(prop);
                        return true;
                    }
                    else
                    {
                        log.Error(String.Format("单位技能表读取错误 XLS : {0} Lv{1}", templateID, level));
                    }
                }
            }
            return false;
        }
    }
}
