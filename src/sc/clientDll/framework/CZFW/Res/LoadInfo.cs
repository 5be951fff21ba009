using System;

/// <summary>
/// 预加载信息
/// </summary>
public abstract class LoadInfo
{
    /// <summary>
    /// 加载完成回调
    /// </summary>
    public Action callBack;

    public abstract LoadType type { get; }
}
