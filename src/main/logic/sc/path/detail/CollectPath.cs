/*
 * A collect segment that carries a fixed interval, set at creation by PathUtil.FindCollectPath. It
 * also has a tick counter that starts at zero and is left for callers to advance.
 */
using System;
using UnityEngine;

/// <summary>
/// 采集路径
/// </summary>
[Serializable]
public class CollectPath : BasePath
{
    /// <summary>
    /// One static vector, created once and shared by every instance.
    /// </summary>
    public static readonly Vector3 VirtualTo = new Vector3( 0f, float.MinValue, float.MaxValue );

    #region 字段
    private float mInterval;
    private float mTick;
    #endregion

    #region 构造
    public CollectPath( float interval )
    {
        mInterval = interval;
        mTick = 0f;
    }
    #endregion

    #region 属性
    public override PathType type
    {
        get
        {
            return PathType.Collect;
        }
    }

    public float interval
    {
        get
        {
            return mInterval;
        }
    }

    public float tick
    {
        get
        {
            return mTick;
        }
        set
        {
            mTick = value;
        }
    }
    #endregion
}
