/*
 * Turns numeric text codes into display strings through the static IniParser and fills their
 * placeholders with string.Format. ComCode is the base lookup that every variant goes through. It
 * returns null when no parser is set or the code is 1000, and a visible "not found" text when the
 * parser returns nothing. Each AppendParam variant returns an empty string when ComCode gives null
 * or empty. The variants differ in how arguments are supplied: one string, a split string, an
 * array, or a Message whose template and keyed arguments come from dicPairs.
 */
using System;
using System.Collections.Generic;
using CommonNetwork.Net;
namespace Talnenia.Net
{
    /// <summary>
    /// 网络协议处理工具
    /// </summary>
    public sealed class HerosComAny
    {
        //当前项目用的字符码
        public static IniParser Parser = null;

        //存放转义后的字符串
        private static Dictionary<string, string> dicPairs = new Dictionary<string, string>();

        public static string ComCode(short i)
        {
            if (Parser == null)
            {
                return null;
            }
            // Code 1000 always yields null, so every AppendParam variant returns an empty string
            // for it.
            if (i == 1000)
            {
                return null;
            }
            // The lookup key is the code's decimal text; for example, 25 is looked up as "25".
            string result = Parser.GetCSVString(i.ToString());

            if (string.IsNullOrEmpty(result))
            {
                Debuger.LogWarning("未能找到字符串 " + i);
                // Missing codes get a placeholder instead of null, so the AppendParam variants go
                // on to format that placeholder text.
                result = "ID： " + i + "未找到对应字符串";
            }
            return result;
        }
        
        public static string ComCodeAppendParam(short i, string param)
        {
            string temp = ComCode(i);
            if (string.IsNullOrEmpty(temp))
            {
                return string.Empty;
            }
            string str = string.Empty;
            try
            {
                // A template without {0} comes back unchanged. A format error is logged and yields
                // an empty string.
                str = string.Format(temp, param);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            return str;
        }

        public static string ComCodeAppendParam(short i, string param, char split)
        {
            string temp = ComCode(i);
            if (string.IsNullOrEmpty(temp))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(param))
            {
                // With an empty param the template is returned unformatted, including any brace
                // placeholders.
                return temp;
            }
            string str = string.Empty;
            try
            {
                // The string[] from Split binds to the params object[] parameter, so each piece
                // becomes its own argument. For example, template "{0} gets {1}" with "x,5" and
                // split ',' gives "x gets 5".
                str = string.Format(temp, param.Split(split));
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            return str;
        }

        //自定应格式化分隔符号
        public static string ComCodeAppendParamBySplit(short i, string param, char split = '|')
        {
            string temp = ComCode(i);
            if (string.IsNullOrEmpty(temp))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(param))
            {
                return temp;
            }
            string str = string.Empty;
            // Unlike the overload above, there is no try/catch here. A template with more
            // placeholders than pieces throws FormatException to the caller.
            str = string.Format(temp, param.Split(split));
            return str;
        }

        public static string ComCodeAppendParamArray(short i, string[] paramStrings)
        {
            string temp = ComCode(i);
            if (string.IsNullOrEmpty(temp))
            {
                return string.Empty;
            }
            string str = string.Empty;
            try
            {
                // The array elements become the positional arguments {0}, {1} and so on.
                str = string.Format(temp, paramStrings);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            return str;
        }

        public static string ComCodeAppendParamArray(Message msg)
        {
            string value = string.Empty;
            // The template is looked up by the message id's decimal text. When absent, it stays
            // empty, and formatting then produces an empty string.
            if (dicPairs.ContainsKey(msg.id.ToString()))
            {
                value = dicPairs[msg.id.ToString()];
            }
            if (msg.count > 0)
            {
                string[] args = new string[msg.count];
                for (int i = 0; i < msg.strParam.Length; i++)
                {
                    // Each parameter has the form "text[flag]". Splitting on the brackets turns
                    // "abc[0]" into {"abc","0"}. Parameters that do not give exactly two pieces
                    // leave their slot null.
                    string[] args2 = msg.strParam[i].Split( new string[]{ "[", "]" } , StringSplitOptions.RemoveEmptyEntries);
                    if (args2.Length == 2)
                    {
                        string text = args2[0];
                        if (int.Parse(args2[1]) == 0)
                        {
                            // Flag 0 means the text is used literally.
                            args[i] = text;
                        }
                        else
                        {
                            // Any other flag treats the text as a dicPairs key, and the indexer
                            // throws KeyNotFoundException for an unknown key.
                            args[i] = dicPairs[text];
                        }
                    }
                }
                value = string.Format(value, args);
            }
            return value;
        }
    }
}
