/*
 * Stores and restores the unit table, a map of template ID to level to HerosUnitData, in a binary
 * form and an XML form. SaveToBin pairs with LoadFromBin, and SaveToXml pairs with LoadFromXml.
 * Both loaders rebuild the nested maps by creating the inner map for an ID the first time that ID
 * appears. The binary form depends on HerosUnitData writing and reading itself; the XML form
 * depends on XmlUtil converting the object to and from an element.
 */
using System;
using System.IO;
using System.Xml;

using CommonLang;
using CommonLang.Log;
using CommonLang.IO;
using CommonLang.Xml;
using CommonLang.XCSV;
using CommonLang.Property;

using CommonAI.Zone;
using CommonAI.Zone.Attributes;
using CommonAI.Zone.ZoneEditor;

namespace HerosCommon.Plugins
{
    public static class XLSMap
    {
        /// <summary>
        /// Written first in the binary form; LoadFromBin reads entries only when the stream starts
        /// with exactly this string.
        /// </summary>
        const string FileHeader = "HerosUnitDataMap";

        /// <summary>
        /// The layout is the header string, the total entry count, then for each entry a label
        /// string "Unit:id(lv)", the ID, the level and the data's own fields. The count is summed
        /// over all inner maps first. With IDs 1001 (levels 1 and 2) and 1002 (level 1), the count
        /// is 3.
        /// </summary>
        public static void SaveToBin(HashMap<int, HashMap<int, HerosUnitData>> usedXCSV, Stream stream)
        {
            OutputStream o = new OutputStream(stream, TemplateManager.MessageCodec);
            // 计算个数
            int count = 0;
            foreach (HashMap<int, HerosUnitData> level in usedXCSV.Values)
             {
                count += level.Count;
            }
            // 写入头
            o.PutUTF(FileHeader);
            o.PutS32(count);

            foreach (int id in usedXCSV.Keys)
            {
                HashMap<int, HerosUnitData> levels = usedXCSV[id];
                foreach (int lv in levels.Keys)
                {
                    HerosUnitData data = levels[lv];
                    o.PutUTF(String.Format("Unit:{0}({1})", id, lv));
                    o.PutS32(id); o.PutS32(lv);
                    // write object
                    data.WriteExternal(o);
                }
            }
        }

        /// <summary>
        /// Returns an empty map, without error, when the header differs. Otherwise reads exactly
        /// count entries. The label string is read only to move the stream forward; its content is
        /// ignored, because the ID and level that follow decide where the entry goes.
        /// </summary>
        public static HashMap<int, HashMap<int, HerosUnitData>> LoadFromBin(Stream stream)
        {
            HashMap<int, HashMap<int, HerosUnitData>> datas = new HashMap<int, HashMap<int, HerosUnitData>>();

            InputStream i = new InputStream(stream, TemplateManager.MessageCodec);
            // read header
            string header = i.GetUTF();
            if (String.Equals(header, FileHeader))
            {
                // 计算个数
                int count = i.GetS32();
                for (int j = 0; j < count; j++)
                {
                    // Row Name
                    string rowname = i.GetUTF();
                    int id = i.GetS32();
                    int level = i.GetS32();

                    HerosUnitData data = new HerosUnitData();
                    data.ReadExternal(i);
                    // Row Data
                    HashMap<int, HerosUnitData> levels = datas.Get(id);
                    if (levels == null)
                    {
                        levels = new HashMap<int, HerosUnitData>();
                        datas.Put(id, levels);
                    }
                    levels.Put(level, data);
                }
            }

            return datas;
        }

        /// <summary>
        /// Each (ID, level) becomes an element with TemplateID and Level attributes and one child
        /// node that holds the data. All the elements sit under a single root.
        /// </summary>
        public static void SaveToXml(HashMap<int, HashMap<int, HerosUnitData>> usedXCSV, Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");

            foreach (int id in usedXCSV.Keys)
            {
                HashMap<int, HerosUnitData> levels = usedXCSV[id];
                foreach (int lv in levels.Keys)
                {
                    HerosUnitData data = levels[lv];
                    XmlElement element = doc.CreateElement("element");
                    element.SetAttribute("TemplateID", id.ToString());
                    element.SetAttribute("Level", lv.ToString());

                    XmlElement node = doc.CreateElement("node");
                    XmlUtil.ObjectToXmlElement(node, data);
                    element.AppendChild(node);
                    root.AppendChild(element);
                }
            }
            
            doc.AppendChild(root);

            XmlUtil.SaveXML(stream, doc, false);
        }

        /// <summary>
        /// Expects the layout SaveToXml writes. Every child of the root must be an element whose
        /// TemplateID and Level attributes parse as ints, since int.Parse throws on a missing or
        /// malformed attribute. The element's first child holds the serialized data.
        /// </summary>
        public static HashMap<int, HashMap<int, HerosUnitData>> LoadFromXml(Stream stream)
        {
            HashMap<int, HashMap<int, HerosUnitData>> datas = new HashMap<int, HashMap<int, HerosUnitData>>();
            
            XmlDocument doc = XmlUtil.LoadXML(stream, false);
            XmlElement root = doc.DocumentElement;
            foreach (XmlElement element in root.ChildNodes)
            {
                int id = int.Parse(element.GetAttribute("TemplateID"));
                int level = int.Parse(element.GetAttribute("Level"));
                XmlElement node = element.FirstChild as XmlElement;

                HerosUnitData data = XmlUtil.ObjectFromXmlElement(node, typeof(HerosUnitData)) as HerosUnitData;

                // Row Data
                HashMap<int, HerosUnitData> levels = datas.Get(id);
                if (levels == null)
                {
                    levels = new HashMap<int, HerosUnitData>();
                    datas.Put(id, levels);
                }
                levels.Put(level, data);
            }

            return datas;

        }

    }
}
