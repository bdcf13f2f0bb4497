/*
 * Exports, from the editor, the part of the units spreadsheet that the edited templates actually
 * use. Among the converted spreadsheet documents, the one whose root name is units.xls is parsed
 * into a template ID to level to HerosUnitData map. The templates are then searched for every
 * referenced (ID, level) pair, and the table is cut down to dynamic units plus those pairs. The
 * result is written as units.xml.bin and units.xml, the two files XLSLoader reads at runtime.
 * Progress is reported by adding to a shared AtomicFloat as each step proceeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;

using CommonLang;
using CommonLang.XCSV;
using CommonLang.Concurrent;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonAI.Zone.Attributes;

namespace HerosCommon.Plugins
{
    public static class XLSWriter
    {
        /// <summary>
        /// Any document whose root name is not units.xls is not exported and only adds 1 to the
        /// progress value.
        /// </summary>
        public static void SaveOnEditor(EditorTemplatesData datas, List<XmlDocument> xls2csv, DirectoryInfo saveto, AtomicFloat progress_percent)
        {
            foreach (XmlDocument doc in xls2csv)
            {
                XmlElement root = doc.DocumentElement;
                string name = root.GetAttribute("name");
                if (String.Equals(name, "units.xls"))
                {
                    SaveOnEditorUnitsXCSV(datas, doc, saveto, progress_percent);
                }
                else
                {
                    progress_percent.AddAndGet(1);
                }
            }
        }

        /// <summary>
        /// The order matters: both the parsed table and the list of used pairs must exist before
        /// filtering. Both output files are opened with FileMode.Create, so earlier exports in
        /// saveto are overwritten, and both files hold the same filtered map.
        /// </summary>
        private static void SaveOnEditorUnitsXCSV(EditorTemplatesData datas, XmlDocument doc, DirectoryInfo saveto, AtomicFloat progress_percent)
        {
            HashMap<int, HashMap<int, HerosUnitData>> unitsXCSV = LoadUnitsXCSV(doc, progress_percent);
            // 列出所有units.xls中使用地方
            List<UnitIDLevel> usedUnitIDLevel = FilterUnitsUsedLevel(datas, progress_percent);
            HashMap<int, HashMap<int, HerosUnitData>> usedUnitsXCSV = FilterUsedXCSV(datas, usedUnitIDLevel, unitsXCSV, progress_percent);
            // 二进制存储
            using (FileStream usedBin = new FileStream(saveto.FullName + "/units.xml.bin", FileMode.Create, FileAccess.Write))
            {
                XLSMap.SaveToBin(usedUnitsXCSV, usedBin);
                usedBin.Flush();
            }

            // xml存储
            using (FileStream usedXml = new FileStream(saveto.FullName + "/units.xml", FileMode.Create, FileAccess.Write))
            {
                XLSMap.SaveToXml(usedUnitsXCSV, usedXml);
                usedXml.Flush();
            }
        }

        /// <summary>
        /// First copies every level of each dynamic unit found in the table, then adds each used
        /// pair that exists in the table. A pair whose ID or level is missing is dropped without
        /// error. For example, with template 1001 dynamic and levels 1 to 3 in the table, all three
        /// levels are kept, while a reference to (1002, 5) is dropped if 1002 has only levels 1 to
        /// 4.
        /// </summary>
        private static HashMap<int, HashMap<int, HerosUnitData>> FilterUsedXCSV(EditorTemplatesData datas, List<UnitIDLevel> usedLevel, HashMap<int, HashMap<int, HerosUnitData>> unitsXCSV, AtomicFloat progress_percent)
        {
            // 单步进度
            float step_percent = (1.0f / usedLevel.Count) * datas.Units.Count * 0.25f;
            // 导出Unit包含的全部
            HashMap<int, HashMap<int, HerosUnitData>> finalUnitsXCSV = new HashMap<int, HashMap<int, HerosUnitData>>();
            foreach (UnitInfo info in datas.Units.Values)
            {
                if (info.IsDynamic)
                {
                    HashMap<int, HerosUnitData> levels = unitsXCSV.Get(info.ID);
                    if (levels != null)
                    {
                        // Builds a new inner map instead of reusing the table's map, so the later
                        // Put calls for used pairs go into the export map.
                        finalUnitsXCSV.Put(info.ID, new HashMap<int, HerosUnitData>(levels));
                    }
                }
                progress_percent.AddAndGet(step_percent);
            }
            // 过滤使用过的
            foreach (UnitIDLevel unitidlv in usedLevel)
            {
                int id = unitidlv.ID;
                int level = unitidlv.Level;
                HashMap<int, HerosUnitData> levels = unitsXCSV.Get(id);
                if (levels != null)
                {
                    HerosUnitData data = levels.Get(level);
                    if (data != null)
                    {
                        HashMap<int, HerosUnitData> finaldata = finalUnitsXCSV.Get(id);
                        if (finaldata == null)
                        {
                            finaldata = new HashMap<int, HerosUnitData>();
                            finalUnitsXCSV.Put(id, finaldata);
                        }
                        finaldata.Put(level, data);
                    }
                }
                progress_percent.AddAndGet(step_percent);
            }

            return finalUnitsXCSV;
        }

        /// <summary>
        /// A template ID paired with a level, as read from one reference in the templates.
        /// </summary>
        struct UnitIDLevel { public int ID, Level; public UnitIDLevel(int id, int level) { ID = id; Level = level; } }

        /// <summary>
        /// Gathers the TemplateLevelAttribute values in datas and, for each one, reads the ID and
        /// level from the object that owns the field, chosen by that object's type. A
        /// SpawnUnitAbilityData gives one pair per ID in UnitTemplatesID, all at its single
        /// UnitLevel. SceneData and null owners give no pair. Any other owner type throws, so a new
        /// template class that uses the attribute needs its own branch here. Duplicate pairs are
        /// kept.
        /// </summary>
        private static List<UnitIDLevel> FilterUnitsUsedLevel(EditorTemplatesData datas, AtomicFloat progress_percent)
        {
            List<UnitIDLevel> retList = new List<UnitIDLevel>();
            List<TFieldAttributeValue<TemplateLevelAttribute, int>> result = new List<TFieldAttributeValue<TemplateLevelAttribute, int>>();

            PropertyUtil.CollectFieldAttributeValuesGeneric<TemplateLevelAttribute, int>(datas, result);
            // 单步进度
            float step_percent = (1.0f / result.Count) * 0.25f;
            foreach (TFieldAttributeValue<TemplateLevelAttribute, int> value in result)
            {
                // 此处按照不同类型的TemplateData进行过滤
                if (value.FieldOwner is SummonUnit)
                {
                    SummonUnit d = value.FieldOwner as SummonUnit;
                    retList.Add(new UnitIDLevel(d.UnitTemplateID, d.UnitLevel));
                }
                else if (value.FieldOwner is PlayerStartAbilityData)
                {
                    PlayerStartAbilityData d = value.FieldOwner as PlayerStartAbilityData;
                    retList.Add(new UnitIDLevel(d.TestActorTemplateID, d.TestActorLevel));
                }
                else if (value.FieldOwner is UnitData)
                {
                    UnitData d = value.FieldOwner as UnitData;
                    retList.Add(new UnitIDLevel(d.UnitTemplateID, d.UnitLevel));
                }
                else if (value.FieldOwner is SpawnUnitAbilityData)
                {
                    SpawnUnitAbilityData d = value.FieldOwner as SpawnUnitAbilityData;
                    foreach (int id in d.UnitTemplatesID)
                    {
                        retList.Add(new UnitIDLevel(id, d.UnitLevel));
                    }
                }
                else if (value.FieldOwner is SpawnUnitAbilityData.SpawnUnit)
                {
                    SpawnUnitAbilityData.SpawnUnit d = value.FieldOwner as SpawnUnitAbilityData.SpawnUnit;
                    retList.Add(new UnitIDLevel(d.UnitTemplateID, d.UnitLevel));
                }
                else if (value.FieldOwner is EventTrigger.AddUnitAction)
                {
                    EventTrigger.AddUnitAction d = value.FieldOwner as EventTrigger.AddUnitAction;
                    retList.Add(new UnitIDLevel(d.UnitTemplateID, d.UnitLevel));
                }
                else if (value.FieldOwner is SceneData)
                {
                    // do nothing 理论上此对象已经解体成child node 传上来了
                }
                else if (value.FieldOwner != null)
                {
                    throw new Exception("没有检查此类型，在过滤units.xls可用性时。" + value.FieldOwner.GetType());
                }

                progress_percent.AddAndGet(step_percent);
            }
            return retList;
        }

        /// <summary>
        /// Parses the workbook into a template ID to level to data map. In each sheet, row 0 holds
        /// field names, row 1 is skipped, and data starts at row 2. Column 1 is the ID, column 2 is
        /// the level, and columns from 3 on are set by name on HerosUnitData through reflection.
        /// Rows with an ID of 0 or less are skipped, but their ID and level must still parse as
        /// ints.
        /// </summary>
        private static HashMap<int, HashMap<int, HerosUnitData>> LoadUnitsXCSV(XmlDocument doc, AtomicFloat progress_percent)
        {

            WorkBook wb = WorkBook.LoadFromXML(doc);
            HashMap<int, HashMap<int, HerosUnitData>> unitsXCSV = new HashMap<int, HashMap<int, HerosUnitData>>();
            int total_row = 0;
            foreach (Sheet sheet in wb.Sheets)
            {
                // Leaves the two header rows of each sheet out of the row total that sizes each
                // progress step.
                total_row += sheet.Rows.Count - 2;
            }
            float step_percent = (1.0f / total_row) * 0.25f;
            foreach (Sheet sheet in wb.Sheets)
            {
                for (int i = 2; i < sheet.Rows.Count; i++)
                {
                    // 解析内容
                    try
                    {
                        Row row = sheet.Rows[i];
                        Row header = sheet.Rows[0];
                        int id = int.Parse(row.Cells[1].Text);
                        int level = int.Parse(row.Cells[2].Text);
                        // For example, a row whose cells 1 and 2 read 1001 and 3 is stored at
                        // [1001][3]. A later row with the same ID and level is passed to Put
                        // again.
                        if (id > 0)
                        {
                            HerosUnitData data = new HerosUnitData();
                            for (int c = 3; c < row.Cells.Count; c++)
                            {
                                // 解析数据
                                Cell cell = row.Cells[c];
                                try
                                {
                                    string fieldName = header.Cells[c].Text;
                                    string cellText = cell.Text;

                                    // 这里我们只设置 HerosUnitData 的成员
                                    FieldInfo field = typeof(HerosUnitData).GetField(fieldName);
                                    // A header name that matches no public field of HerosUnitData
                                    // makes GetField return null, and SetValue then throws. That
                                    // error and any parse failure are caught below and rethrown
                                    // with the row, column and sheet.
                                    field.SetValue(data, Parser.StringToObject(cellText, field.FieldType));

                                }
                                catch (Exception e)
                                {
                                    throw new Exception(String.Format("解析units.xls错误 : row[{0}] column[{1}] sheet[{2}]", cell.RowIndex, cell.ColumnIndex, cell.OwnSheet.Name), e);
                                }

                            }
                            HashMap<int, HerosUnitData> levels = unitsXCSV.Get(id);
                            if (levels == null)
                            {
                                levels = new HashMap<int, HerosUnitData>();
                                unitsXCSV.Put(id, levels);
                            }
                            levels.Put(level, data);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // Runs for every row, including skipped rows and rows that throw.
                        progress_percent.AddAndGet(step_percent);
                    }
                }
            }
            return unitsXCSV;
        }
    }
}
