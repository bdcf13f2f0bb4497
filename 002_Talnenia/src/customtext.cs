/*
 * Replaces brace-delimited placeholders in src, in order of appearance, with the matching entries
 * of values. Placeholder text is not parsed, so the Nth brace pair gets values[N].
 */
using UnityEngine;
using System;
using System.Collections;
public class customtext {

	void Start () {
		stringFormat ("abc{0}def{1}ghi",1,"4");
	}

	public static string stringFormat(string src, params object[] values)
    {
        ArrayList paramList = new ArrayList();
        int len = src.Length;
        for (int pos = 0; pos < len; pos ++)
        {
            int sPos = src.IndexOf("{", pos);
            int ePos = src.IndexOf("}", pos + 1);
            if (sPos >= 0 && ePos > 1 && ePos > sPos)
            {
                string item = src.Substring(sPos, ePos - sPos + 1);
                paramList.Add(item);
                pos = ePos;
            }
        }

        // A count mismatch logs an error and returns src unchanged. For example, "abc{0}def{1}ghi"
        // with 1 and "4" gives "abc1def4ghi".
        if (paramList.Count != values.Length)
        {
            Debuger.LogError("Unvalid Param");
            return src;
        }

        int n = 0;
        string result = src;
        while (n < paramList.Count)
        {
            string s = (string)paramList[n];
            result = result.Replace(s, values[n].ToString());
            n++;
        }

        return result;
    }
}
