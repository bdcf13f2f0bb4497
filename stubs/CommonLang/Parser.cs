// Stand-in for CommonLang.Parser (the maker's utility library): text <-> value conversion.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CommonLang
{
    /// <summary>
    /// Converts between text and primitives, enums, strings, arrays and lists (elements joined by ',').
    /// </summary>
    public static partial class Parser
    {
        /// <summary>The value of text as type, or null when it cannot be converted.</summary>
        public static object StringToObject(string text, Type type)
        {
            try
            {
                return Convert(text, type);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (text == null)
            {
                return null;
            }
            string t = text.Trim();
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                return t.Length == 0 ? null : Convert(t, nullable);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, t, true);
            }
            if (type == typeof(bool))
            {
                if (t == "1")
                {
                    return true;
                }
                if (t == "0" || t.Length == 0)
                {
                    return false;
                }
                return bool.Parse(t);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (t.Length == 0)
                {
                    return Activator.CreateInstance(type);
                }
                return System.Convert.ChangeType(t, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<object> items = SplitItems(t, et);
                Array array = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in SplitItems(t, et))
                {
                    list.Add(o);
                }
                return list;
            }
            return System.Convert.ChangeType(t, type, CultureInfo.InvariantCulture);
        }

        private static List<object> SplitItems(string text, Type elementType)
        {
            List<object> items = new List<object>();
            if (text.Length == 0)
            {
                return items;
            }
            foreach (string s in text.Split(','))
            {
                items.Add(Convert(s, elementType));
            }
            return items;
        }

        /// <summary>The text of value that StringToObject reads back (null gives "").</summary>
        public static string ObjectToString(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is IEnumerable)
            {
                StringBuilder sb = new StringBuilder();
                foreach (object e in (IEnumerable)value)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(',');
                    }
                    sb.Append(ObjectToString(e));
                }
                return sb.ToString();
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }
}
