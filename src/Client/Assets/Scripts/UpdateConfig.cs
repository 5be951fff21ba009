/*
 * Reads key=value settings lazily: the first Get loads the file found through Driver.GetConfigPath
 * into a static dictionary, and every later call, including the property getters and the instance
 * field initializers, reads that cached copy. Missing keys give null.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 更新与登录地址，读自数据目录下的settings.txt(每行 key=value)
/// </summary>
public class UpdateConfig
{
    private const string SETTINGS_FILE = "settings.txt";

    private static Dictionary<string, string> mSettings;

    // 服务器列表地址
    public string sl_url = Get("sl_url");
    // 额外服务器列表地址
    public string sl_extra_url = Get("sl_extra_url");
    // 玩家上次登录数据地址
    public string PreferencePath = Get("PreferencePath");

    // 账号验证地址，{0}用户名 {1}suid {2}ext
    public static string loginVerifyUrl
    {
        get { return Get("loginVerifyUrl"); }
    }

    public static string BGP_loginVerifyUrl
    {
        get { return Get("BGP_loginVerifyUrl"); }
    }

    // 内网版本使用固定的测试服
    public static bool IsInternalVersion
    {
        get { return Get("IsInternalVersion") == "true"; }
    }

    public static string Get(string key)
    {
        if (mSettings == null)
        {
            mSettings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Driver.GetConfigPath(SETTINGS_FILE)))
            {
                int index = line.IndexOf('=');
                // Lines without '=' or starting with it are skipped, a later duplicate key
                // overwrites an earlier one, and only the first '=' splits, so "a=b=c" maps a to
                // "b=c".
                if (index > 0) mSettings[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
            }
        }
        string value;
        mSettings.TryGetValue(key, out value);
        return value;
    }
}
