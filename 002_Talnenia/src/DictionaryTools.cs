using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HashTable的工具方法  Tools  主要是泛型的简单操作
/// </summary>
public class DictionaryTools
{

    /// <summary>
    /// 快速 获得dict里面的 key
    /// 如果 不存在的话 会 返回 defaultValue
    /// </summary>
    public static TValue getValue<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default(TValue))
    {

        // A null dictionary and a missing key both log an error and return defaultValue, so this
        // never throws for an absent key.
        if (null == dict || !dict.ContainsKey(key))
        {
            Debug.LogError("[No ID :] " + key);
            return defaultValue;
        }

        return dict[key];

    }

    /// <summary>
    /// 计算后面的时间减去最开始的时间得出的时间
    /// </summary>
    /// <param name="_dateTime"></param>
    /// <returns></returns>
    public static System.TimeSpan getLastTimeSpan(System.DateTime _dateTime)
    {
        // Milliseconds until _dateTime are rounded away from zero, then truncated to whole
        // seconds. For example, 1499.6 ms becomes 1500 and then 1 s.
        long ticks = (long)System.Math.Round((_dateTime - System.DateTime.Now).TotalMilliseconds, System.MidpointRounding.AwayFromZero);
        int second = (int)(ticks * 0.001f);
        // A time already past gives a negative count, which is clamped so the result is never
        // below zero.
        if (second < 0)
        {
            second = 0;
        }
        return new System.TimeSpan(0, 0, second);
    }
}
