using UnityEngine;

/// <summary>
/// 应用路径
/// </summary>
public class YApplication
{
    /// <summary>
    /// 可写数据目录
    /// </summary>
    public static string DataPath
    {
        get { return Application.persistentDataPath; }
    }
}
