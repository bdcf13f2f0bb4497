/*
 * A Dictionary subclass whose getValue logs a warning and returns default(TValue) for a missing
 * key, except when the caller names the object "languageMap". In that case it builds a fresh
 * TValue by reflection and fills its Text field from the key's string form, so a missing language
 * entry yields an object that carries the key text.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Display.Text;


public class ADictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
    public ADictionary()
    {
    }

    /// <summary>
    /// _objectName appears only in the log messages, and it picks the "languageMap" path. Any other
    /// name, including the default empty string, gets default(TValue) on a miss.
    /// </summary>
    public TValue getValue(TKey _key,string _objectName = "")
    {
        //检查当前对象是否被实例化
        if (this==null)
        {
            Debuger.LogError("ADictionary error Object:" + _objectName + " not be instance!");
            return default(TValue);
        }
        //检查元素是否存在，如果不存在返回新建的一个实例。
        if (!this.ContainsKey(_key))
        {
            Debuger.LogWarning("ADictionary error Object:" + _objectName + "'s Key: " + _key + " not found!");
    		if (_objectName.Equals("languageMap"))
    		{
                //新建一个实例
                Debuger.Log("1");
                Type type = typeof(TValue);
                Debuger.Log("2");
                // This path needs TValue to expose a public field named exactly "Text". The public
                // fields are indexed by name in hashMap so that field can be looked up.
                TValue instance = (TValue)CommonLang.Property.ReflectionUtil.CreateInstance(type);
                Debuger.Log("3");
                CommonLang.HashMap<string, System.Reflection.FieldInfo> hashMap = new CommonLang.HashMap<string, System.Reflection.FieldInfo>();
                System.Reflection.FieldInfo[] fieldInfos = type.GetFields();
                if (fieldInfos != null)
                {
                    for (int i = 0; i < fieldInfos.Length; i++)
                    {
                        System.Reflection.FieldInfo fieldInfo = fieldInfos[i];
                        hashMap.Add(fieldInfo.Name, fieldInfo);
                    }
                }
                Debuger.Log("4");
                // The key's ToString() is parsed by CsvParser into the Text field's declared type,
                // with ',' passed as both separator arguments. For a string field the result is
                // the key text itself.
                object value = CsvParser.TextStreamToAny(_key.ToString(), hashMap["Text"].FieldType, ',', ',');
                Debuger.Log("5");
                hashMap["Text"].SetValue(instance, value);
                return instance;
    		}
            else
            {
                return default(TValue);
            }
        }
        else
        {
            return this[_key];
        }
    }
}
