/*
 * A walk segment over the navmesh. It holds a destination, a stop distance and a NavMeshPath that
 * PathUtil.FindNavPath fills through CalculatePath, plus a step counter that starts at zero for
 * callers to advance.
 */
using System;
using UnityEngine;

/// <summary>
/// 导航路径
/// </summary>
[Serializable]
public class NavPath : BasePath
{
    /// <summary>
    /// Default for PathInfo's point and map constructors and for PathUtil.FindNavPath.
    /// DefaultRoleStopDistance is PathInfo's default when it follows a role.
    /// </summary>
    public const float DefaultStopDistance = 0.2f;
    public const float DefaultRoleStopDistance = 1.5f;
    public const float CornerStopDistance = 0.1f;

    #region 字段
    private Vector3 mTo;
    private float mStopDistance;
    private NavMeshPath mNavMeshPath;
    private int mStep;
    #endregion

    #region 构造
    public NavPath( Vector3 to, float stopDistance = DefaultStopDistance ) : base()
    {
        mTo = to;
        mStopDistance = stopDistance;
        mNavMeshPath = new NavMeshPath();
        mStep = 0;
    }
    #endregion

    #region 属性
    public override PathType type
    {
        get
        {
            return PathType.NavMesh;
        }
    }

    public Vector3 to
    {
        get
        {
            return mTo;
        }
    }

    public float stopDistance
    {
        get
        {
            return mStopDistance;
        }
    }

    public NavMeshPath navMeshPath
    {
        get
        {
            return mNavMeshPath;
        }
        set
        {
            mNavMeshPath = value;
        }
    }

    public int step
    {
        get
        {
            return mStep;
        }
        set
        {
            mStep = value;
        }
    }
    #endregion
}
