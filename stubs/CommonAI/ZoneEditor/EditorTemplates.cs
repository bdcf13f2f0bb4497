// Stand-in for the battle engine's template loader (CommonAI.Zone.ZoneEditor); not the engine.
//
// Data folder format (the plainest the stand-in needs; one XML file per kind, all optional):
//   <root>/units.xml     <units>    <unit ID=".." Name=".." UType="Player" HealthPoint=".." .../> ...</units>
//   <root>/skills.xml    <skills>   <skill .../> ...</skills>
//   <root>/buffs.xml     <buffs>    <buff .../> ...</buffs>
//   <root>/spells.xml    <spells>   <spell .../> ...</spells>
//   <root>/items.xml     <items>    <item .../> ...</items>
//   <root>/triggers.xml  <triggers> <trigger .../> ...</triggers>
//   <root>/scenes.xml    <scenes>   <scene ID=".." DefaultUnitLevel=".." .../> ...</scenes>
// Each element fills one object by reflection on its public fields/properties:
//   - an attribute sets a field of a plain type (number, bool, string, enum, comma list of them, e.g.
//     Attributes="type=1,show=1" for a string[] of "key=value" entries);
//   - a child element named like a field fills that field: a class field gets a new object read
//     from the child; a List<T> field gets one entry per grand-child element (a plain T is read
//     from the grand-child's "value" attribute); a HashMap<string,string> field takes the child's
//     attributes as its entries;
//   - a field typed as one of the plug-in property interfaces (IUnitProperties, ISkillProperties,
//     IBuffProperties, ISpellProperties, IItemProperties, IAttackProperties,
//     IUnitTriggerProperties, ISceneProperties) gets the object the factory set by
//     TemplateManager.setFactory creates (Create*Properties) and is read the same way.
// Files are found through CommonLang.IO.Resource (FormatPath + LoadAllText) from the data root.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using CommonLang;
using CommonLang.IO;
using CommonAI.Zone.Instance;

namespace CommonAI.Zone.ZoneEditor
{
    /// <summary>Every template and scene of a data folder.</summary>
    public partial class EditorTemplatesData
    {
        public HashMap<int, UnitInfo> Units = new HashMap<int, UnitInfo>();
        public HashMap<int, SkillTemplate> Skills = new HashMap<int, SkillTemplate>();
        public HashMap<int, BuffTemplate> Buffs = new HashMap<int, BuffTemplate>();
        public HashMap<int, SpellTemplate> Spells = new HashMap<int, SpellTemplate>();
        public HashMap<int, ItemTemplate> Items = new HashMap<int, ItemTemplate>();
        public HashMap<int, UnitTriggerTemplate> UnitTriggers = new HashMap<int, UnitTriggerTemplate>();
        public HashMap<int, SceneData> Scenes = new HashMap<int, SceneData>();
    }

    /// <summary>
    /// Loads the templates of a data folder, gives them to a TemplateManager and hands the
    /// folder to the plug-in (IFormula.InitPluginsData).
    /// </summary>
    public partial class EditorTemplates
    {
        public static bool DEFAULT_LOAD_FROM_BIN = false;

        private readonly string mDataRoot;
        private readonly MessageFactoryGenerator mCodec;
        private readonly bool mLoadFromBin;
        private EditorTemplatesData mData;
        private TemplateManager mTemplates;

        public EditorTemplates(string dataRoot, MessageFactoryGenerator codec, bool loadFromBin)
        {
            mDataRoot = dataRoot;
            mCodec = codec;
            mLoadFromBin = loadFromBin;
        }

        public string DataRoot { get { return mDataRoot; } }
        public TemplateManager Templates { get { return mTemplates; } }
        public EditorTemplatesData Data { get { return mData; } }

        /// <summary>
        /// Reads every template file; the message codec becomes TemplateManager.MessageCodec and the
        /// plug-in then loads its own data from the same folder.
        /// </summary>
        public void LoadAllTemplates()
        {
            if (TemplateManager.Factory == null)
            {
                throw new InvalidOperationException("TemplateManager.setFactory must be called before loading templates");
            }
            if (mCodec != null)
            {
                TemplateManager.MessageCodec = mCodec;
            }
            EditorTemplatesData data = new EditorTemplatesData();
            TemplateReader.ReadAll<UnitInfo>(LoadFile("units.xml"), data.Units, u => u.ID);
            TemplateReader.ReadAll<SkillTemplate>(LoadFile("skills.xml"), data.Skills, s => s.ID);
            TemplateReader.ReadAll<BuffTemplate>(LoadFile("buffs.xml"), data.Buffs, b => b.ID);
            TemplateReader.ReadAll<SpellTemplate>(LoadFile("spells.xml"), data.Spells, s => s.ID);
            TemplateReader.ReadAll<ItemTemplate>(LoadFile("items.xml"), data.Items, i => i.ID);
            TemplateReader.ReadAll<UnitTriggerTemplate>(LoadFile("triggers.xml"), data.UnitTriggers, t => t.ID);
            TemplateReader.ReadAll<SceneData>(LoadFile("scenes.xml"), data.Scenes, s => s.ID);
            mData = data;
            mTemplates = new TemplateManager(data);
            TemplateManager.Formula.InitPluginsData(this);
        }

        private string LoadFile(string name)
        {
            return Resource.LoadAllText(Resource.FormatPath(mDataRoot + "/" + name));
        }

        /// <summary>The skill template of the loaded templates, or null.</summary>
        public SkillTemplate getSkill(int id)
        {
            return mTemplates.getSkill(id);
        }

        /// <summary>The buff template of the loaded templates, or null.</summary>
        public BuffTemplate getBuff(int id)
        {
            return mTemplates.getBuff(id);
        }

        /// <summary>The scene of that ID, or null.</summary>
        public SceneData LoadScene(int sceneID)
        {
            return LoadScene(sceneID, false, false);
        }

        public SceneData LoadScene(int sceneID, bool loadTerrain, bool loadScripts)
        {
            SceneData sd = mData.Scenes.Get(sceneID);
            return sd;
        }

        /// <summary>The resource files a scene needs: those of its units.</summary>
        public ICollection<string> SelectTemplates(SceneData scene)
        {
            HashSet<string> ret = new HashSet<string>();
            if (scene.FileName != null)
            {
                ret.Add(scene.FileName);
            }
            foreach (UnitData u in scene.Units)
            {
                UnitInfo info = mTemplates.getUnit(u.UnitTemplateID);
                if (info != null)
                {
                    ret.UnionWith(SelectTemplates(info));
                }
            }
            return ret;
        }

        /// <summary>The resource files a unit needs: its model and effects.</summary>
        public ICollection<string> SelectTemplates(UnitInfo unit)
        {
            HashSet<string> ret = new HashSet<string>();
            foreach (string f in new string[] { unit.FileName, EffectName(unit.SpawnEffect), EffectName(unit.DeadEffect), EffectName(unit.RemovedEffect) })
            {
                if (!string.IsNullOrEmpty(f))
                {
                    ret.Add(f);
                }
            }
            return ret;
        }
    }

    /// <summary>Reads the XML of the data folder into templates (format: see the top of the file).</summary>
    public static partial class TemplateReader
    {
        public static void ReadAll<T>(string xml, HashMap<int, T> into, Func<T, int> id) where T : new()
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
            {
                XmlElement e = n as XmlElement;
                if (e != null)
                {
                    T t = new T();
                    ReadObject(e, t);
                    into.Put(id(t), t);
                }
            }
        }

        /// <summary>Fills the object's members from the element's attributes and children.</summary>
        public static void ReadObject(XmlElement e, object target)
        {
            Type type = target.GetType();
            foreach (XmlAttribute a in e.Attributes)
            {
                MemberInfo m = FindMember(type, a.Name);
                if (m != null)
                {
                    SetValue(m, target, ParseValue(a.Value, MemberType(m)));
                }
            }
            foreach (XmlNode n in e.ChildNodes)
            {
                XmlElement c = n as XmlElement;
                if (c == null)
                {
                    continue;
                }
                MemberInfo m = FindMember(type, c.Name);
                if (m == null)
                {
                    throw new Exception("No member '" + c.Name + "' in " + type.Name);
                }
                SetValue(m, target, ReadElement(c, MemberType(m)));
            }
        }

        private static object ReadElement(XmlElement e, Type t)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                foreach (XmlNode n in e.ChildNodes)
                {
                    XmlElement c = n as XmlElement;
                    if (c != null)
                    {
                        list.Add(IsPlain(et) ? ParseValue(c.GetAttribute("value"), et) : ReadElement(c, et));
                    }
                }
                return list;
            }
            if (typeof(IDictionary).IsAssignableFrom(t))
            {
                IDictionary map = (IDictionary)Activator.CreateInstance(t);
                foreach (XmlAttribute a in e.Attributes)
                {
                    map[a.Name] = a.Value;
                }
                return map;
            }
            if (IsPlain(t))
            {
                return ParseValue(e.GetAttribute("value"), t);
            }
            object o = t.IsInterface ? CreateProperties(t) : Activator.CreateInstance(t);
            ReadObject(e, o);
            return o;
        }

        /// <summary>The plug-in's object for a property interface, from the factory.</summary>
        private static object CreateProperties(Type t)
        {
            CommonAI.Zone.Instance.InstanceZoneFactory f = TemplateManager.Factory;
            object o = null;
            if (t == typeof(IUnitProperties)) o = f.CreateUnitProperties();
            else if (t == typeof(ISkillProperties)) o = f.CreateSkillProperties();
            else if (t == typeof(IBuffProperties)) o = f.CreateBuffProperties();
            else if (t == typeof(ISpellProperties)) o = f.CreateSpellProperties();
            else if (t == typeof(IItemProperties)) o = f.CreateItemProperties();
            else if (t == typeof(IAttackProperties)) o = f.CreateAttackProperties();
            else if (t == typeof(IUnitTriggerProperties)) o = f.CreateTriggerProperties();
            else if (t == typeof(ISceneProperties)) o = f.CreateSceneProperties();
            if (o == null)
            {
                throw new Exception("The factory makes no " + t.Name);
            }
            return o;
        }

        private static bool IsPlain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);
        }

        private static MemberInfo FindMember(Type t, string name)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
            {
                return f;
            }
            PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return (p != null && p.CanWrite) ? p : null;
        }

        private static Type MemberType(MemberInfo m)
        {
            return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
        }

        private static void SetValue(MemberInfo m, object target, object value)
        {
            if (m is FieldInfo)
            {
                ((FieldInfo)m).SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)m).SetValue(target, value);
            }
        }

        /// <summary>A plain value: number, bool, string, enum name, or a comma list of them.</summary>
        public static object ParseValue(string text, Type t)
        {
            if (t == typeof(string))
            {
                return text;
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, text.Trim(), true);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                string[] parts = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                Array arr = Array.CreateInstance(et, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    arr.SetValue(ParseValue(parts[i], et), i);
                }
                if (t.IsArray)
                {
                    return arr;
                }
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object o in arr)
                {
                    list.Add(o);
                }
                return list;
            }
            if (t == typeof(bool))
            {
                return bool.Parse(text.Trim());
            }
            return Convert.ChangeType(text.Trim(), t, CultureInfo.InvariantCulture);
        }
    }
}
