/*
 * A teleport segment holding a destination, a map id, and a state that starts as Teleporting and
 * is changed by callers.
 */
using System;
using UnityEngine;

/// <summary>
/// 传送路径
/// </summary>
[Serializable]
public class TeleportPath : BasePath
{
    public const float TelportDuration = 0.5f;
    public const float TeleportOverTime = 5f;

    #region 字段
    private int mMapId;
    private Vector3 mTo;
    private TeleportPathState mState;
    #endregion

    #region 构造
    public TeleportPath( Vector3 to ) : base()
    {
        // -1 marks a teleport within the current map, as PathUtil's same-map detour builds it. The
        // other constructor, used by the cross-map plan, stores the target map id.
        mMapId = -1;
        mTo = to;
        mState = TeleportPathState.Teleporting;
    }

    public TeleportPath( int mapId, Vector3 to ) : base()
    {
        mMapId = mapId;
        mTo = to;
        mState = TeleportPathState.Teleporting;
    }
    #endregion

    #region 属性
    public override PathType type
    {
        get
        {
            return PathType.Teleport;
        }
    }

    public int mapId
    {
        get
        {
            return mMapId;
        }
    }

    public Vector3 to
    {
        get
        {
            return mTo;
        }
    }

    public TeleportPathState state
    {
        get
        {
            return mState;
        }
        set
        {
            mState = value;
        }
    }
    #endregion
}
