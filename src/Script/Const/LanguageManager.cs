/*
 * Parse fills a dictionary from key=value lines, and GetStr serves lookups from it. Before Parse
 * runs, every lookup falls back to the key.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 多语言文字，读自config/language.txt(每行 key=value)
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
    private Dictionary<string, string> mStrs = new Dictionary<string, string>();

    public void Parse()
    {
        // Clearing first makes a second Parse replace the earlier entries instead of merging with
        // them.
        mStrs.Clear();
        foreach (string line in File.ReadAllLines(Driver.GetConfigPath("config/language.txt")))
        {
            int index = line.IndexOf('=');
            // Splits at the first '=', so "a=x=y" stores key "a" with value "x=y". Lines with no
            // '=' or a leading '=' are skipped, a repeated key keeps its last value, and a literal
            // backslash-n becomes a newline.
            if (index > 0) mStrs[line.Substring(0, index)] = line.Substring(index + 1).Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// 取文字，没有时返回key
    /// </summary>
    public string GetStr(string key)
    {
        string str;
        return mStrs.TryGetValue(key, out str) ? str : key;
    }
}
