/*
 * Parses delimited config text into short, int, float and string arrays or lists, splitting on
 * commas, '|' or ';', and offers byte-length checks, substring cuts, signed float-difference
 * formatting and placeholder replacement. The nested list parsers split on ';' first and pass each
 * trimmed segment to the '|' parsers. Null or empty input gives null or an empty list, but a
 * segment that doesn't parse throws.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class StrUtils
{

    public StrUtils()
    {
    }

    /// <summary>
    /// Reads the first double-quoted comma list, e.g. 1,2,3 wrapped in double quotes gives [1, 2,
    /// 3]; input with no quote, or with a comma before the first quote, gives null, and an unclosed
    /// quote makes Substring throw.
    /// </summary>
    public static short[] getShortAry(string buf)
    {
        if (buf == null || buf.Equals(string.Empty))
        {
            return null;
        }

        string desc;
        short[] ary = null;
        int index = buf.IndexOf(",");
        int index1 = buf.IndexOf("\"");
        // Strings start with a comma before any quote return null. C# strings are immutable, so
        // the buf.Remove calls left in this file have no effect on the caller.
        if (index != -1 && index < index1)
        {
            buf.Remove(0, 1);
            return null;
        }

        int index2 = buf.IndexOf("\"", index1 + 1);
        if (index1 == -1)
        {
            desc = buf;
            buf.Remove(0, buf.Length);
        }
        else
        {
            desc = buf.Substring(index1 + 1, index2 - index1 - 1);
            string[] strAry = desc.Split(',');
            int len = strAry.Length;
            ary = new short[len];
            if (strAry != null && len > 0)
            {
                for (int i = 0; i < len; i++)
                {
                    ary[i] = short.Parse(strAry[i]);
                }
            }
        }
        return ary;
    }

    //传入的buf是带格式的
    public static int[] getIntAry2(string buf)
    {
        if (buf == null || buf.Equals(string.Empty))
        {
            return null;
        }
        int[] intAry = null;
        int index = buf.IndexOf(",");
        // A leading comma gives an empty array; otherwise the text before the first comma, or the
        // whole string, is split on '|', e.g. 3|4,xyz gives [3, 4].
        if (index == 0)
        {
            buf.Remove(0, index + 1);
            return new int[0];
        }

        string desc;
        if (index == -1 && buf.Length > 0)
        {
            desc = buf.Substring(0, buf.Length);
        }
        else
        {
            desc = buf.Substring(0, index);
        }

        string[] strAry = desc.Split('|');
        intAry = new int[strAry.Length];

        for (int j = 0; j < strAry.Length; j++)
        {
            intAry[j] = int.Parse(strAry[j]);
        }

        buf.Remove(0, index + 1);
        return intAry;
    }

    public static List<int> getIntAry1(string buf)
    {
        List<int> intAry = new List<int>();
        if (buf == null || buf.Equals(string.Empty))
        {
            return intAry;
        }

        // An empty segment, as from a trailing ';', makes int.Parse throw.
        string[] strAry = buf.Split(';');
        for (int i = 0; i < strAry.Length; i++)
        {
            intAry.Add(int.Parse(strAry[i]));
        }
        return intAry;
    }

    public static List<int> getIntAry3(string buf)
    {
        List<int> intAry = new List<int>();
        if (buf == null || buf.Equals(string.Empty))
        {
            return intAry;
        }

        string[] strAry = buf.Split('|');
        for (int i = 0; i < strAry.Length; i++)
        {
            intAry.Add(int.Parse(strAry[i]));
        }
        return intAry;
    }

    public static List<float> getFloatAry3(string buf)
    {
        List<float> floatAry = new List<float>();
        // A lone "0", even padded with spaces, counts as no values; values parse with invariant
        // culture so '.' is the decimal mark in every locale, e.g. 1.5|2 gives [1.5, 2].
        if (buf == null || buf.Equals(string.Empty) || buf.Trim().Equals("0"))
        {
            return floatAry;
        }

        string[] strAry = buf.Split('|');
        for (int i = 0; i < strAry.Length; i++)
        {
            floatAry.Add(float.Parse(strAry[i], System.Globalization.CultureInfo.InvariantCulture));
        }
        return floatAry;
    }

    public static List<List<float>> getFloatListList(string buf)
    {
        List<List<float>> floatListList = new List<List<float>>();
        if (buf == null || buf.Equals(string.Empty))
        {
            return floatListList;
        }

        // Example: 1|2; 3;0 gives [[1, 2], [3], []], the "0" segment keeping its slot as an empty
        // list.
        string[] strAry = buf.Split(';');
        foreach (string str in strAry)
        {
            string s = str.Trim();
            List<float> floatAry = getFloatAry3(s);
            floatListList.Add(floatAry);
        }
        return floatListList;
    }

    public static bool isNull(string str)
    {
        // Whitespace-only text also counts as null.
        if (str == null || str.Trim().Length == 0)
            return true;

        return false;
    }

    public static bool ChangeByte(string str, int maxlen)
    {
        str = str.Trim();
        // True only when the trimmed text's byte count in the default encoding is strictly below
        // maxlen.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
        int len = bytes.Length;
        if (len < maxlen)
        {
            return true;
        }
        return false;
    }

    public static int strLen(String str)
    {
        return System.Text.Encoding.Default.GetBytes(str.Trim()).Length;
    }

    public static string SubStr(string objStr, string indexStr = "-")
    {
        if (objStr == string.Empty)
        {
            return string.Empty;
        }
        // Returns the trimmed text before the first indexStr, e.g. ab - cd gives ab; if indexStr
        // is absent, IndexOf gives -1 and Substring throws.
        var index = objStr.IndexOf(indexStr);
        return objStr.Substring(0, index).Trim();
    }

    public static string SubLastStr(string objStr, string indexStr = "-")
    {
        if (objStr == string.Empty)
        {
            return string.Empty;
        }
        // Returns the trimmed text after the last indexStr, or the whole string if absent; the +1
        // skips one character, so a longer separator leaves its remaining characters in the
        // result.
        var index = objStr.LastIndexOf(indexStr);
        return objStr.Substring(index + 1, objStr.Length - (index + 1)).Trim();
    }

    public static string subStrLen(String objStr, int len)
    {
        // Every prefix is re-encoded and measured; with ASCII text, abcdef and len 4 gives abcd.
        if (strLen(objStr) > len)
        {
            // The longest prefix of at most len bytes is returned.
            for (int i = 1; i <= objStr.Length; i++)
            {
                String s = objStr.Substring(0, i);
                if (strLen(s) > len)
                {
                    return objStr.Substring(0, i - 1);
                }
            }
        }
        return objStr;
    }

    public static String getRoleDes(String des, int flag = 2)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        String[] strs = des.Split('|');
        // Returns the flag-th '|' field counting from zero, e.g. a|b|c gives c by default; fewer
        // fields throw.
        builder.Append(strs[flag]);

        return builder.ToString();
    }

    public static List<String> getStringList(string buf)
    {
        List<String> strList = new List<string>();
        // Only an exact "0" means empty here; empty segments between semicolons are kept as empty
        // strings.
        if (buf == null || buf.Equals(string.Empty) || buf.Equals("0"))
        {
            return strList;
        }

        string[] strAry = buf.Split(';');
        for (int i = 0; i < strAry.Length; i++)
        {
            strList.Add(strAry[i]);
        }
        return strList;
    }

    public static List<String> getStringList2(string buf)
    {
        List<String> strList = new List<string>();
        // Unlike getStringList, "0" is matched after trimming, but the items themselves are not
        // trimmed.
        if (buf == null || buf.Equals(string.Empty) || buf.Trim().Equals("0"))
        {
            return strList;
        }

        string[] strAry = buf.Split('|');
        for (int i = 0; i < strAry.Length; i++)
        {
            strList.Add(strAry[i]);
        }
        return strList;
    }

    //初始为0的判断
    public static string getFloatToString(float fsmall, float fbig, int pointlen = 2, bool bshow = false, float addf = 0.001f, int addlen = 2)
    {
        // Equal values give "0" with no sign even when bshow is set.
        if (fbig == fsmall)
        {
            return "0";
        }

        string fuhao = string.Empty;
        float Difference = fbig - fsmall;
        if (fbig > fsmall)
        {
            fuhao = "+";
        }
        else
        {
            Difference = Mathf.Abs(Difference);
            fuhao = "-";
        }
        Difference += addf; //避免一些临界值的bug
        string str = Difference.ToString(System.Globalization.CultureInfo.InvariantCulture);
        string[] strs = str.Split('.');
        string ret = string.Empty;
        if (strs.Length == 0)
        {
            ret = str;
        }
        else if (strs.Length == 1)
        {
            ret = strs[0];
        }
        else
        {
            // Digits are cut, not rounded: fsmall 1 and fbig 1.5 give 0.501, whose fraction 501 is
            // cut to addlen 2 digits 50, trailing zeros dropped to 5, capped at pointlen, result
            // 0.5, or +0.5 with bshow.
            str = strs[1].Substring(0, Mathf.Min(strs[1].Length, addlen));
            int len = Mathf.Min(str.TrimEnd('0').Length, pointlen);
            string s = str.TrimEnd('0').Substring(0, len);
            if (s.Length == 0)
            {
                ret = strs[0];
            }
            else
            {
                ret = strs[0] + "." + s;
            }
        }

        return bshow ? fuhao + ret : ret;
    }

    //替换字段
    public static string replaceStr(string des, string replaceDes)
    {
        List<string> strList = new List<string>();
        string pattern = @"\{.*?\}";
        Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
        MatchCollection mc = reg.Matches(des);
        foreach (Match match in mc)
            strList.Add(match.Value);
        // Only the first {...} match is used, the lazy pattern stopping at the first closing
        // brace, but Replace swaps every identical occurrence, e.g. Get {0} of {0} with 5 gives
        // Get 5 of 5; with no placeholder strList is empty and indexing throws.
        des = des.Replace(strList[0], replaceDes);

        return des;
    }

    public static List<List<int>> getIntListList(string buf)
    {
        List<List<int>> intListList = new List<List<int>>();
        if (buf == null || buf.Equals(string.Empty))
        {
            return intListList;
        }

        string[] strAry = buf.Split(';');
        foreach (string str in strAry)
        {
            string s = str.Trim();
            // Unlike getFloatAry3, getIntAry3 has no "0" shortcut, so a "0" segment gives [0], not
            // an empty list.
            List<int> intAry = getIntAry3(s);
            intListList.Add(intAry);
        }
        return intListList;
    }
}
