using System;

/// <summary>
/// 路径
/// </summary>
[Serializable]
public class BasePath
{
    public BasePath()
    {
    }

    /// <summary>
    /// 类型
    /// </summary>
    public virtual PathType type
    {
        get
        {
            return PathType.Unkown;
        }
    }
}
