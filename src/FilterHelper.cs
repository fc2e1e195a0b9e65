/*
 * Lazily created singleton that checks text for banned words and symbols and hands out random
 * names. The banned-word text, in the form (a)|(b)|(c), is kept both as one regex pattern and as a
 * list of literal words; IsStFilter uses the list and IsStFilterByRegex the pattern, so
 * InitFliterString must run before either. InitRandomName must run before getRandomName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// 屏蔽字工具类
/// </summary>
public class FilterHelper {

    private FilterHelper() {
        rex = new Regex(@"^[a-z]*|[A-Z]*$");
    }

    private static FilterHelper instance = null;

    public static FilterHelper Manager() {
        if (instance == null) {
            instance = new FilterHelper();
        }
        return instance;
    }

    private string FilterSt;

    private List<string> FilterStList;

    private List<string> SymbolStrList;

    private List<string> RandomNameList;

    protected static Regex rex;

    /// <summary>
    /// 屏蔽字初始化
    /// </summary>
    public void InitFliterString(TextAsset FilterStData) {

        var data = Encoding.UTF8.GetString(FilterStData.bytes);

        // Wraps the alternation so a match covers the whole line that contains any banned word.
        FilterSt = ".*(" + data + ").*";

        // Drops the outer parentheses and splits on the separators: "(ab)|(cd)" becomes "ab)|(cd",
        // then ["ab", "cd"].
        FilterStList = StaticDataManger.splitByStr(RemoveStartEnd(data, "(", ")"),")|(");
        SymbolStrList = new List<string>() { "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "-", "+", "=", "{", "}", "[", "]", ";", ":", "'", "\"", "|", "\\", "<", ">", ",", ".", "?", "/","。","，"," "};
    }

    /// <summary>
    /// 随机名字库初始化
    /// </summary>
    public void InitRandomName(TextAsset randomNameData) {
        var data = Encoding.UTF8.GetString(randomNameData.bytes);
        RandomNameList = StaticDataManger.splitByStr(data, "\n");
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init() {
        string baseName = "FilterRes/BanhaoFliter";
        //读取文件并初始化
        TextAsset temp = Resources.Load(baseName) as TextAsset;

        string data = Encoding.UTF8.GetString(temp.bytes);

        FilterSt = ".*(" + data + ").*";

        FilterStList = StaticDataManger.splitByStr(RemoveStartEnd(data, "(", ")"),")|(");
        SymbolStrList = new List<string>() { "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "-", "+", "=", "{", "}", "[", "]", ";", ":", "'", "\"", "|", "\\", "<", ">", ",", ".", "?", "/","。","，"," "};
    }

    /// <summary>
    /// Removes at most one leading removeS and one trailing removeE; other text is left as is.
    /// </summary>
    private string RemoveStartEnd(string s, string removeS,string removeE) {
        string str = s;
        if (str.StartsWith(removeS)) {
            str = str.Remove(0, removeS.Length);
        }
        if (str.EndsWith(removeE)) {
            str = str.Remove(str.Length - removeE.Length, removeE.Length);
        }
        return str;
    }

    /// <summary>
    /// 获得随机名字
    /// </summary>
    public string getRandomName() {
        return RandomNameList[StaticDataManger.getRandomNum(0, RandomNameList.Count)];
    }


    /// <summary>
    /// 特殊字符替换
    /// </summary>
    public bool IsFilterSymbol(string input) {

        // Returns true at the first symbol found in input; the Replace result is only compared,
        // and input is never changed.
        foreach (var item in SymbolStrList) {
            var res = input.Replace(item, "**");
            if (!res.Equals(input)) {
                return true;
            }
        }
        return false;
    }

    private bool InputIsAllLetter(string input) {
        if (rex != null) {
            return rex.IsMatch(input);
        }
        else {
            return false;
        }

    }

    /// <summary>
    /// 存在屏蔽字返回true.否则返回false.
    /// </summary>
    public bool IsStFilter(ref string input,bool isReplace) {

        if (string.IsNullOrEmpty(input)) {
            return false;
        }
        bool isReplaceSt = false;

        foreach (var item in FilterStList) {
            // A word longer than input cannot occur in it, so it is skipped.
            if (item.Length <= input.Length) {
                var res = input.Replace(item, "**");
                if (!res.Equals(input)) {
                    isReplaceSt = true;
                    // Without isReplace the first hit ends the loop and input stays as given; with
                    // it, every word found is replaced by "**" and later words are checked on the
                    // already replaced text, so "xabx" with "ab" becomes "x**x".
                    if (!isReplace) {
                        break;
                    }
                    else {
                        input = res;
                    }
                }
            }
        }
        return isReplaceSt;
    }


    public bool IsStFilterByRegex(ref string input) {
        if (string.IsNullOrEmpty(input)) {
            return false;
        }
        // The regex is built on each call; because the pattern spans the line, any matching line
        // becomes just "**".
        Regex rx = new Regex(FilterSt);
        bool isMatch = rx.IsMatch(input);
        input = rx.Replace(input, "**");
        return isMatch;

    }

}
