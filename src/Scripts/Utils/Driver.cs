using System.IO;
using UnityEngine;

/// <summary>
/// 资源路径与版本
/// </summary>
public class Driver
{
    /// <summary>
    /// 显示用的版本号
    /// </summary>
    public static string VersionShow
    {
        get { return UpdateConfig.Get("version"); }
    }

    /// <summary>
    /// 资源的WWW地址
    /// </summary>
    public static string GetPath(string path)
    {
        return "file://" + GetConfigPath(path);
    }

    /// <summary>
    /// 配置文件的本地路径
    /// </summary>
    public static string GetConfigPath(string path)
    {
        return Path.Combine(Application.streamingAssetsPath, path).Replace('\\', '/');
    }
}
