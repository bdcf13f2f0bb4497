// Stand-in for CommonLang.CUtils (the maker's utility library): clone, time, text and chance helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace CommonLang
{
    public static partial class CUtils
    {
        /// <summary>UTF-8 without byte-order mark.</summary>
        public static readonly Encoding UTF8 = new UTF8Encoding(false);

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public static long CurrentTimeMS
        {
            get { return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds; }
        }

        /// <summary>A clone of src when it is ICloneable, else src itself; null stays null.</summary>
        public static T TryClone<T>(T src)
        {
            if (src is ICloneable)
            {
                return (T)((ICloneable)src).Clone();
            }
            return src;
        }

        /// <summary>A new list whose elements are TryClone of src's; null gives null.</summary>
        public static List<T> CloneList<T>(List<T> src)
        {
            if (src == null)
            {
                return null;
            }
            List<T> ret = new List<T>(src.Count);
            foreach (T e in src)
            {
                ret.Add(TryClone(e));
            }
            return ret;
        }

        /// <summary>The elements joined by split (null elements as "null").</summary>
        public static string ListToString(IEnumerable list, string split)
        {
            if (list == null)
            {
                return "null";
            }
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (object e in list)
            {
                if (!first)
                {
                    sb.Append(split);
                }
                sb.Append(e == null ? "null" : e.ToString());
                first = false;
            }
            return sb.ToString();
        }

        /// <summary>True with a chance of percent in 100 (0 never, 100 always).</summary>
        public static bool RandomPercent(Random random, float percent)
        {
            if (percent <= 0)
            {
                return false;
            }
            if (percent >= 100)
            {
                return true;
            }
            return random.NextDouble() * 100.0 < percent;
        }

        /// <summary>
        /// Formats a count of seconds: "hh" hours, "mm" minutes (the total minutes when the format has
        /// no "hh"), "ss" seconds, two digits each; negative counts as 0.
        /// </summary>
        public static string FormatTime(long seconds, string format)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            long h = seconds / 3600;
            long m = format.Contains("hh") ? (seconds % 3600) / 60 : seconds / 60;
            long s = seconds % 60;
            return format.Replace("hh", h.ToString("00")).Replace("mm", m.ToString("00")).Replace("ss", s.ToString("00"));
        }
    }
}
