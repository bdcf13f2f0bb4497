using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// The client's CSV reader. A table is text in the usual CSV form: the header line names the
/// columns, and each later line is one row. Cells are separated by commas; a cell holding a comma,
/// a quote or a line end is written in double quotes, with "" for a quote inside. Line ends may be
/// "\n", "\r\n" or "\r\r\n", and blank lines are skipped. A column fills the public field (or
/// settable property) of the row class that has the header's name; columns without such a member
/// are ignored and members without a column keep their initial value. An empty cell leaves the
/// member at its initial value. Collections in a cell are split on the list separator (or '|'),
/// dictionary entries on the pair separator. Cells that fail to convert leave the member unset and
/// are reported through GetError.
/// </summary>
public static class CsvParser
{
    /// <summary>
    /// Separator between cells.
    /// </summary>
    public const char CELL_SEPARATOR = ',';
    /// <summary>
    /// Default separator between the items of a collection inside one cell.
    /// </summary>
    public const char LIST_SEPARATOR = ',';
    /// <summary>
    /// Default separator between key and value of a dictionary entry inside one cell.
    /// </summary>
    public const char PAIR_SEPARATOR = ':';
    /// <summary>
    /// Second list separator, as written by data_base.getFromCell for cells in a joined row.
    /// </summary>
    public const char ALT_LIST_SEPARATOR = '|';

    [ThreadStatic]
    private static StringBuilder m_Error;

    /// <summary>
    /// Problems found since the last load that started on this thread (one per line), or an empty
    /// string.
    /// </summary>
    public static string GetError
    {
        get { return m_Error == null ? string.Empty : m_Error.ToString(); }
    }

    /// <summary>
    /// Encoding named by the file's byte-order mark, or defaultEncoding when it has none or cannot
    /// be read.
    /// </summary>
    public static Encoding GetEncoding(string path, Encoding defaultEncoding)
    {
        try
        {
            byte[] head = new byte[3];
            int count;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                count = fs.Read(head, 0, head.Length);
            }
            if (count < head.Length)
            {
                Array.Resize(ref head, count);
            }
            return GetEncoding(head, defaultEncoding);
        }
        catch (IOException)
        {
            return defaultEncoding;
        }
        catch (UnauthorizedAccessException)
        {
            return defaultEncoding;
        }
    }

    /// <summary>
    /// Encoding named by the buffer's byte-order mark (UTF-8, UTF-16 LE or BE), or
    /// defaultEncoding.
    /// </summary>
    public static Encoding GetEncoding(byte[] buffer, Encoding defaultEncoding)
    {
        if (buffer != null)
        {
            if (buffer.Length >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
            {
                return Encoding.UTF8;
            }
            if (buffer.Length >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
            {
                return Encoding.Unicode;
            }
            if (buffer.Length >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode;
            }
        }
        return defaultEncoding;
    }

    /// <summary>
    /// Length in bytes of the byte-order mark at the start of the buffer: 3 for UTF-8, 2 for
    /// UTF-16, 0 when there is none.
    /// </summary>
    public static int IsBOM(byte[] buffer)
    {
        if (buffer == null)
        {
            return 0;
        }
        if (buffer.Length >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
        {
            return 3;
        }
        if (buffer.Length >= 2 && ((buffer[0] == 0xFF && buffer[1] == 0xFE) || (buffer[0] == 0xFE && buffer[1] == 0xFF)))
        {
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// Splits CSV text into rows of cells (see the class summary). Blank lines are dropped; a
    /// leading U+FEFF is ignored. Null text gives no rows.
    /// </summary>
    public static List<string[]> SplitRows(string text, char separator)
    {
        List<string[]> rows = new List<string[]>();
        if (string.IsNullOrEmpty(text))
        {
            return rows;
        }
        int i = 0;
        if (text[0] == '\uFEFF')
        {
            i = 1;
        }
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool inQuotes = false;
        bool quoted = false;
        for (; i < text.Length; i++)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"' && cell.Length == 0 && !quoted)
            {
                inQuotes = true;
                quoted = true;
            }
            else if (c == separator)
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
                quoted = false;
            }
            else if (c == '\r' || c == '\n')
            {
                EndRow(rows, cells, cell, quoted);
                quoted = false;
            }
            else
            {
                cell.Append(c);
            }
        }
        EndRow(rows, cells, cell, quoted);
        return rows;
    }

    private static void EndRow(List<string[]> rows, List<string> cells, StringBuilder cell, bool quoted)
    {
        if (cells.Count == 0 && cell.Length == 0 && !quoted)
        {
            return;
        }
        cells.Add(cell.ToString());
        cell.Length = 0;
        rows.Add(cells.ToArray());
        cells.Clear();
    }

    /// <summary>
    /// Reads every row of the table into a new TValue, in file order. Null text gives an empty
    /// list.
    /// </summary>
    public static List<TValue> LoadCSVObjectList<TValue>(string text) where TValue : new()
    {
        return LoadCSVObjectList<TValue>(text, 0, 0, LIST_SEPARATOR, PAIR_SEPARATOR);
    }

    /// <summary>
    /// As LoadCSVObjectList(text), with the header on line headRow (0-based, blank lines not
    /// counted), skipRows lines after the header left out (e.g. a line of type names), and the
    /// separators used inside a collection cell.
    /// </summary>
    public static List<TValue> LoadCSVObjectList<TValue>(string text, int headRow, int skipRows, char listSeparator, char pairSeparator) where TValue : new()
    {
        m_Error = new StringBuilder();
        List<TValue> result = new List<TValue>();
        List<string[]> rows = SplitRows(text, CELL_SEPARATOR);
        if (text == null)
        {
            AddError("no text to parse for " + typeof(TValue).Name);
            return result;
        }
        if (rows.Count <= headRow)
        {
            return result;
        }
        MemberBinding[] bindings = BindHeader(typeof(TValue), rows[headRow]);
        for (int r = headRow + 1 + skipRows; r < rows.Count; r++)
        {
            TValue row = new TValue();
            FillRow(row, bindings, rows[r], r, listSeparator, pairSeparator);
            result.Add(row);
        }
        return result;
    }

    /// <summary>
    /// Reads every row into a new TValue, keyed by the row's keyField cell converted to TKey. Rows
    /// with an empty or unreadable key are left out; for a repeated key the first row is kept and
    /// the repeat is reported through GetError. Null text gives an empty map.
    /// </summary>
    public static ADictionary<TKey, TValue> LoadCSVObjectMap<TKey, TValue>(string text, string keyField) where TValue : new()
    {
        return LoadCSVObjectMap<TKey, TValue>(text, keyField, 0, 0, LIST_SEPARATOR, PAIR_SEPARATOR);
    }

    /// <summary>
    /// As LoadCSVObjectMap(text, keyField), with the header line, the lines skipped after it and
    /// the collection separators of LoadCSVObjectList.
    /// </summary>
    public static ADictionary<TKey, TValue> LoadCSVObjectMap<TKey, TValue>(string text, string keyField, int headRow, int skipRows, char listSeparator, char pairSeparator) where TValue : new()
    {
        m_Error = new StringBuilder();
        ADictionary<TKey, TValue> result = new ADictionary<TKey, TValue>();
        if (text == null)
        {
            AddError("no text to parse for " + typeof(TValue).Name);
            return result;
        }
        List<string[]> rows = SplitRows(text, CELL_SEPARATOR);
        if (rows.Count <= headRow)
        {
            return result;
        }
        string[] header = rows[headRow];
        int keyColumn = -1;
        for (int c = 0; c < header.Length; c++)
        {
            if (header[c].Trim() == keyField)
            {
                keyColumn = c;
                break;
            }
        }
        if (keyColumn < 0)
        {
            AddError(typeof(TValue).Name + ": no key column " + keyField);
            return result;
        }
        MemberBinding[] bindings = BindHeader(typeof(TValue), header);
        for (int r = headRow + 1 + skipRows; r < rows.Count; r++)
        {
            string[] cells = rows[r];
            string keyText = keyColumn < cells.Length ? cells[keyColumn].Trim() : string.Empty;
            if (keyText.Length == 0)
            {
                continue;
            }
            object key;
            if (!TryConvert(keyText, typeof(TKey), listSeparator, pairSeparator, out key))
            {
                AddError(typeof(TValue).Name + " line " + (r + 1) + ": bad key " + keyText);
                continue;
            }
            if (result.ContainsKey((TKey)key))
            {
                AddError(typeof(TValue).Name + " line " + (r + 1) + ": repeated key " + keyText);
                continue;
            }
            TValue row = new TValue();
            FillRow(row, bindings, cells, r, listSeparator, pairSeparator);
            result.Add((TKey)key, row);
        }
        return result;
    }

    /// <summary>
    /// Builds one object of type from a single row whose cells are in the order of the type's
    /// public fields (declaration order, base class fields last). Missing trailing cells leave
    /// their fields unset. Returns null for null or empty text or a type without a public
    /// parameterless constructor.
    /// </summary>
    public static object TextStreamToObject(string text, Type type, char separator)
    {
        if (string.IsNullOrEmpty(text) || type == null)
        {
            return null;
        }
        if (m_Error == null)
        {
            m_Error = new StringBuilder();
        }
        object obj;
        try
        {
            obj = Activator.CreateInstance(type);
        }
        catch (MissingMethodException)
        {
            AddError(type.Name + ": no parameterless constructor");
            return null;
        }
        List<string[]> rows = SplitRows(text, separator);
        if (rows.Count == 0)
        {
            return obj;
        }
        FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
        MemberBinding[] bindings = new MemberBinding[fields.Length];
        for (int i = 0; i < fields.Length; i++)
        {
            bindings[i] = new MemberBinding(fields[i], null);
        }
        FillRow(obj, bindings, rows[0], 0, separator, PAIR_SEPARATOR);
        return obj;
    }

    /// <summary>
    /// Converts one cell to type: numbers (invariant culture), bool ("1"/"0"/"true"/"false"),
    /// enums (name or number), strings as they are, arrays and List&lt;T&gt; split on
    /// listSeparator or '|', and Dictionary&lt;K,V&gt; entries split on listSeparator with key and
    /// value split on pairSeparator (a ':' also separates them when both separators are the same
    /// character and the cell holds one). Returns the type's default value when the text cannot be
    /// converted.
    /// </summary>
    public static object TextStreamToAny(string text, Type type, char listSeparator, char pairSeparator)
    {
        object value;
        if (TryConvert(text, type, listSeparator, pairSeparator, out value))
        {
            return value;
        }
        AddError("cannot read \"" + text + "\" as " + type.Name);
        return DefaultOf(type);
    }

    private static object DefaultOf(Type type)
    {
        return type.IsValueType ? Activator.CreateInstance(type) : null;
    }

    private static void AddError(string message)
    {
        if (m_Error == null)
        {
            m_Error = new StringBuilder();
        }
        m_Error.AppendLine(message);
    }

    /// <summary>
    /// Field or property a column writes to (null where the column has no member).
    /// </summary>
    private class MemberBinding
    {
        public FieldInfo m_Field;
        public PropertyInfo m_Property;

        public MemberBinding(FieldInfo field, PropertyInfo property)
        {
            m_Field = field;
            m_Property = property;
        }

        public Type MemberType
        {
            get { return m_Field != null ? m_Field.FieldType : m_Property.PropertyType; }
        }

        public string Name
        {
            get { return m_Field != null ? m_Field.Name : m_Property.Name; }
        }

        public void SetValue(object target, object value)
        {
            if (m_Field != null)
            {
                m_Field.SetValue(target, value);
            }
            else
            {
                m_Property.SetValue(target, value, null);
            }
        }
    }

    private static MemberBinding[] BindHeader(Type type, string[] header)
    {
        MemberBinding[] bindings = new MemberBinding[header.Length];
        for (int c = 0; c < header.Length; c++)
        {
            string name = header[c].Trim();
            if (name.Length == 0)
            {
                continue;
            }
            FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (field != null && !field.IsInitOnly)
            {
                bindings[c] = new MemberBinding(field, null);
                continue;
            }
            PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite)
            {
                bindings[c] = new MemberBinding(null, property);
            }
        }
        return bindings;
    }

    private static void FillRow(object row, MemberBinding[] bindings, string[] cells, int line, char listSeparator, char pairSeparator)
    {
        int count = Math.Min(bindings.Length, cells.Length);
        for (int c = 0; c < count; c++)
        {
            MemberBinding binding = bindings[c];
            if (binding == null)
            {
                continue;
            }
            string cell = cells[c];
            if (cell.Length == 0)
            {
                continue;
            }
            object value;
            if (TryConvert(cell, binding.MemberType, listSeparator, pairSeparator, out value))
            {
                binding.SetValue(row, value);
            }
            else
            {
                AddError(row.GetType().Name + " line " + (line + 1) + ": cannot read " + binding.Name + " \"" + cell + "\"");
            }
        }
    }

    private static bool TryConvert(string text, Type type, char listSeparator, char pairSeparator, out object value)
    {
        value = null;
        if (type == typeof(string))
        {
            value = text;
            return true;
        }
        if (text == null)
        {
            value = DefaultOf(type);
            return true;
        }
        string trimmed = text.Trim();
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            List<object> items;
            if (!TryConvertItems(trimmed, element, listSeparator, pairSeparator, out items))
            {
                return false;
            }
            Array array = Array.CreateInstance(element, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                array.SetValue(items[i], i);
            }
            value = array;
            return true;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type element = type.GetGenericArguments()[0];
            List<object> items;
            if (!TryConvertItems(trimmed, element, listSeparator, pairSeparator, out items))
            {
                return false;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
            {
                list.Add(item);
            }
            value = list;
            return true;
        }
        if (typeof(IDictionary).IsAssignableFrom(type) && type.IsGenericType)
        {
            return TryConvertDictionary(trimmed, type, listSeparator, pairSeparator, out value);
        }
        if (trimmed.Length == 0)
        {
            value = DefaultOf(type);
            return true;
        }
        if (type.IsEnum)
        {
            try
            {
                value = Enum.Parse(type, trimmed, true);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        if (type == typeof(bool))
        {
            if (trimmed == "1" || string.Equals(trimmed, "true", StringComparison.OrdinalIgnoreCase))
            {
                value = true;
                return true;
            }
            if (trimmed == "0" || string.Equals(trimmed, "false", StringComparison.OrdinalIgnoreCase))
            {
                value = false;
                return true;
            }
            return false;
        }
        if (type == typeof(char))
        {
            value = trimmed[0];
            return true;
        }
        if (type.IsPrimitive || type == typeof(decimal))
        {
            try
            {
                if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                {
                    value = Convert.ChangeType(trimmed, type, CultureInfo.InvariantCulture);
                }
                else
                {
                    // Integer columns sometimes hold "12.0" from the spreadsheet export.
                    long whole;
                    if (long.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                    {
                        value = Convert.ChangeType(whole, type, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        double real = double.Parse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture);
                        if (real != Math.Floor(real))
                        {
                            return false;
                        }
                        value = Convert.ChangeType((long)real, type, CultureInfo.InvariantCulture);
                    }
                }
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
        return false;
    }

    private static string[] SplitItems(string text, char listSeparator)
    {
        if (text.Length == 0)
        {
            return new string[0];
        }
        return text.Split(new char[] { listSeparator, ALT_LIST_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
    }

    private static bool TryConvertItems(string text, Type element, char listSeparator, char pairSeparator, out List<object> items)
    {
        items = new List<object>();
        foreach (string part in SplitItems(text, listSeparator))
        {
            object item;
            if (!TryConvert(part, element, listSeparator, pairSeparator, out item))
            {
                return false;
            }
            items.Add(item);
        }
        return true;
    }

    private static bool TryConvertDictionary(string text, Type type, char listSeparator, char pairSeparator, out object value)
    {
        value = null;
        Type[] args = type.GetGenericArguments();
        if (args.Length != 2)
        {
            return false;
        }
        IDictionary map = (IDictionary)Activator.CreateInstance(type);
        char pair = pairSeparator;
        if (pairSeparator == listSeparator)
        {
            pair = PAIR_SEPARATOR;
        }
        foreach (string part in SplitItems(text, listSeparator))
        {
            int at = part.IndexOf(pair);
            if (at < 0)
            {
                return false;
            }
            object key;
            object item;
            if (!TryConvert(part.Substring(0, at), args[0], listSeparator, pairSeparator, out key)
                || !TryConvert(part.Substring(at + 1), args[1], listSeparator, pairSeparator, out item))
            {
                return false;
            }
            map[key] = item;
        }
        value = map;
        return true;
    }
}
