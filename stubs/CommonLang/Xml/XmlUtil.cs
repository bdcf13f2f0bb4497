// Stand-in for CommonLang.Xml.XmlUtil (the maker's utility library): XML files and object <-> XML mapping.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using CommonLang.IO;

namespace CommonLang.Xml
{
    /// <summary>
    /// Objects map to XML through their public instance fields (static and [NonSerialized] ones
    /// left out): one child element per field named after it; values that Parser converts are the
    /// element's text, lists and arrays hold one "e" child per item, other objects nest (with a
    /// "type" attribute when the value's type is not the field's). A null field has no element.
    /// </summary>
    public static partial class XmlUtil
    {
        private const string ITEM = "e";
        private const string TYPE_ATTR = "type";

        public static XmlDocument FromString(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            return doc;
        }

        /// <summary>The document in a file; mpq paths are resolved through Resource.</summary>
        public static XmlDocument LoadXML(string path)
        {
            byte[] data = Resource.LoadData(path);
            if (data == null)
            {
                throw new FileNotFoundException("XML file not found", path);
            }
            using (MemoryStream ms = new MemoryStream(data))
            {
                return LoadXML(ms, false);
            }
        }

        /// <summary>The document read from stream; the stream is closed afterwards when close is true.</summary>
        public static XmlDocument LoadXML(Stream stream, bool close)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                return doc;
            }
            finally
            {
                if (close)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>Writes doc as indented UTF-8; closes the stream afterwards when close is true.</summary>
        public static void SaveXML(Stream stream, XmlDocument doc, bool close)
        {
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = new UTF8Encoding(false);
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    doc.Save(writer);
                }
                stream.Flush();
            }
            finally
            {
                if (close)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>A document whose root element, named after the object's type, holds its fields.</summary>
        public static XmlDocument ObjectToXml(object obj)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(XmlConvert.EncodeLocalName(obj.GetType().Name));
            doc.AppendChild(root);
            ObjectToXmlElement(root, obj);
            return doc;
        }

        /// <summary>The object of type that the document's root element holds.</summary>
        public static object XmlToObject(Type type, XmlDocument doc)
        {
            return ObjectFromXmlElement(doc.DocumentElement, type);
        }

        /// <summary>Appends the fields of obj to element.</summary>
        public static void ObjectToXmlElement(XmlElement element, object obj)
        {
            WriteValue(element, obj, obj.GetType());
        }

        /// <summary>A new object of type (or of the element's "type" attribute) filled from element.</summary>
        public static object ObjectFromXmlElement(XmlElement element, Type type)
        {
            return ReadValue(element, type);
        }

        private static bool IsText(Type t)
        {
            Type n = Nullable.GetUnderlyingType(t);
            if (n != null)
            {
                t = n;
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);
        }

        private static Type ItemType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && typeof(IList).IsAssignableFrom(t))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        private static void WriteValue(XmlElement element, object value, Type declared)
        {
            Type type = value.GetType();
            if (type != declared && !IsText(type) && !declared.IsArray)
            {
                element.SetAttribute(TYPE_ATTR, type.FullName);
            }
            if (IsText(type))
            {
                element.InnerText = Parser.ObjectToString(value);
                return;
            }
            Type itemType = ItemType(type);
            if (itemType != null)
            {
                foreach (object item in (IEnumerable)value)
                {
                    XmlElement e = element.OwnerDocument.CreateElement(ITEM);
                    if (item != null)
                    {
                        WriteValue(e, item, itemType);
                    }
                    element.AppendChild(e);
                }
                return;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                object v = field.GetValue(value);
                if (v == null || v is IDictionary || v is Delegate)
                {
                    continue;
                }
                XmlElement e = element.OwnerDocument.CreateElement(XmlConvert.EncodeLocalName(field.Name));
                WriteValue(e, v, field.FieldType);
                element.AppendChild(e);
            }
        }

        private static object ReadValue(XmlElement element, Type declared)
        {
            Type type = declared;
            string typeName = element.GetAttribute(TYPE_ATTR);
            if (!string.IsNullOrEmpty(typeName))
            {
                type = InputStream.FindType(typeName) ?? declared;
            }
            if (IsText(type))
            {
                return Parser.StringToObject(element.InnerText, type);
            }
            Type itemType = ItemType(type);
            if (itemType != null)
            {
                ArrayList items = new ArrayList();
                foreach (XmlNode n in element.ChildNodes)
                {
                    XmlElement e = n as XmlElement;
                    if (e != null)
                    {
                        items.Add(e.HasChildNodes || e.HasAttributes || IsText(itemType) ? ReadValue(e, itemType) : null);
                    }
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in items)
                {
                    list.Add(o);
                }
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (XmlNode n in element.ChildNodes)
            {
                XmlElement e = n as XmlElement;
                if (e == null)
                {
                    continue;
                }
                FieldInfo field = type.GetField(XmlConvert.DecodeName(e.Name), BindingFlags.Instance | BindingFlags.Public);
                if (field == null || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                field.SetValue(obj, ReadValue(e, field.FieldType));
            }
            return obj;
        }
    }
}
