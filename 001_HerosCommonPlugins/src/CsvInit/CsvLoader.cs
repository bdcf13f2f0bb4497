using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

using CommonLang;
using CommonLang.Log;

namespace HerosCommon.Plugins.CsvInit
{
    /// <summary>
    /// Loads the battle tables (monster.csv, level.csv, skill.csv) from the data root and applies
    /// them to units and skills. A table is read the way the client reads its CSV tables: the first
    /// row names the fields of the row class, every later row is one object; a cell holding a list
    /// is a ',' list inside double quotes.
    /// </summary>
    public class CsvLoader
    {
        private static Logger log = LoggerFactory.GetLogger("Heros CsvLoader");

        private CsvUnit m_Unit;
        private CsvScene m_Scene;
        private CsvSkill m_Skill;

        public CsvLoader()
        {
            m_Unit = new CsvUnit();
            m_Scene = new CsvScene();
            m_Skill = new CsvSkill();
        }

        /// <summary>
        /// Reads the three tables under data_root; throws when one of them cannot be read.
        /// </summary>
        public void LoadInRuntime(string data_root)
        {
            m_Unit.LoadInRuntime(data_root);
            m_Scene.LoadInRuntime(data_root);
            m_Skill.LoadInRuntime(data_root);
            log.Info("CSV loaded from : " + data_root);
        }

        /// <summary>
        /// Overwrites the stats with the monster row of the template, then scales them by the
        /// scene's level row at the given grade. Returns false (prop unchanged) when the template
        /// has no monster row, so a player's own stats are neither replaced nor scaled.
        /// </summary>
        public bool SetUnitProp(int templateID, int sceneID, int level, ref HerosUnitData prop)
        {
            if (m_Unit.SetUnitProp(templateID, ref prop))
            {
                m_Scene.SetUnitProp(sceneID, level, ref prop);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The skill.csv row of the skill, or null.
        /// </summary>
        public SkillItem GetSkill(int id)
        {
            return m_Skill.GetSkill(id);
        }

        /// <summary>
        /// Parses csv text into map, one V per row keyed by the row's keyColumn value. A column with
        /// no field of the same name in V is skipped; an empty cell leaves the field as it is, and an
        /// empty list cell gives an empty list. A later row with the same key replaces the earlier.
        /// </summary>
        public static void Load<K, V>(string csv, ref HashMap<K, V> map, string keyColumn) where V : new()
        {
            List<List<string>> rows = ReadRows(csv);
            if (rows.Count == 0)
            {
                return;
            }
            List<string> head = rows[0];
            int keyIndex = head.IndexOf(keyColumn);
            if (keyIndex < 0)
            {
                throw new Exception("CSV has no key column : " + keyColumn);
            }
            FieldInfo[] fields = new FieldInfo[head.Count];
            for (int c = 0; c < head.Count; c++)
            {
                fields[c] = typeof(V).GetField(head[c], BindingFlags.Public | BindingFlags.Instance);
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                V item = new V();
                for (int c = 0; c < head.Count; c++)
                {
                    FieldInfo field = fields[c];
                    if (field == null)
                    {
                        continue;
                    }
                    string cell = c < row.Count ? row[c] : "";
                    object value = ParseCell(cell, field.FieldType);
                    if (value != null)
                    {
                        field.SetValue(item, value);
                    }
                }
                string key = keyIndex < row.Count ? row[keyIndex] : "";
                map.Put((K)ParseCell(key, typeof(K)), item);
            }
        }

        /// <summary>
        /// One cell as the field's type: number, bool, string, enum, or a ',' list of them. Null
        /// for an empty cell of a single value.
        /// </summary>
        private static object ParseCell(string cell, Type type)
        {
            string text = cell.Trim();
            if (type == typeof(string))
            {
                return cell;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string part in text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    list.Add(ParseCell(part, et));
                }
                return list;
            }
            if (text.Length == 0)
            {
                return null;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(bool))
            {
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits csv text into rows of cells: ',' between cells, a cell in double quotes may hold
        /// ',', line breaks and "" for one quote. Empty lines and a leading byte-order mark are
        /// skipped.
        /// </summary>
        private static List<List<string>> ReadRows(string csv)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            int i = (csv.Length > 0 && csv[0] == '\uFEFF') ? 1 : 0;
            for (; i < csv.Length; i++)
            {
                char ch = csv[i];
                if (quoted)
                {
                    if (ch == '"')
                    {
                        if (i + 1 < csv.Length && csv[i + 1] == '"')
                        {
                            cell.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        cell.Append(ch);
                    }
                }
                else if (ch == '"')
                {
                    quoted = true;
                }
                else if (ch == ',')
                {
                    row.Add(cell.ToString());
                    cell.Length = 0;
                }
                else if (ch == '\n' || ch == '\r')
                {
                    EndRow(rows, row, cell);
                    row = new List<string>();
                    if (ch == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n')
                    {
                        i++;
                    }
                }
                else
                {
                    cell.Append(ch);
                }
            }
            EndRow(rows, row, cell);
            return rows;
        }

        private static void EndRow(List<List<string>> rows, List<string> row, StringBuilder cell)
        {
            row.Add(cell.ToString());
            cell.Length = 0;
            if (row.Count > 1 || row[0].Trim().Length > 0)
            {
                rows.Add(row);
            }
        }
    }
}
