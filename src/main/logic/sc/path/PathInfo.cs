/*
 * Describes one pathfinding request and steps through it. The destination is a fixed point, a
 * point on another map, or a moving ISceneRole, together with a stop distance. Path segments of
 * the BasePath kind that PathUtil.Find returns are pushed onto a stack and popped one at a time
 * into currentPath, and each pop raises CurrentPathChange. The request starts as Walking and can
 * leave that state only once. That change raises StateChange and, for a role target, drops the
 * TeleportingChange subscription made at construction.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine.Utility;

/// <summary>
/// 路径信息
/// </summary>
public class PathInfo : EventDispatcher
{
    public const float InvalidInterval = 0.5f;

    #region 字段
    private PathInfoState mState;
    private bool mForce;

    /// <summary>
    /// -1 means no map change: PathUtil.Find plans a cross-map teleport only when the map id is not
    /// -1 and differs from the current map.
    /// </summary>
    private int mMapId;
    private Vector3 mTo;
    private ISceneRole mTarget;
    private float mStopDistance;

    /// <summary>
    /// Pending segments, last in, first out, so pushing PathUtil.Find's list from its end backwards
    /// makes the segments come out in travel order.
    /// </summary>
    private Stack<BasePath> mPaths;
    private BasePath mCurrentPath;
    private float mInvalidTick;
    private bool mAutoPath;
    #endregion

    #region 构造
    /// <summary>
    /// 固定寻路
    /// </summary>
    public PathInfo( Vector3 to, float stopDistance = NavPath.DefaultStopDistance )
    {
        mMapId = -1;
        mTo = to;
        mStopDistance = stopDistance;
        mState = PathInfoState.Walking;
        mPaths = new Stack<BasePath>();
        mForce = false;
    }

    /// <summary>
    /// 跨地图寻路
    /// </summary>
    public PathInfo( int mapId, Vector3 to, float stopDistance = NavPath.DefaultStopDistance )
    {
        mMapId = mapId;
        mTo = to;
        mStopDistance = stopDistance;
        mState = PathInfoState.Walking;
        mPaths = new Stack<BasePath>();
        mForce = false;
    }

    /// <summary>
    /// 目标寻路
    /// </summary>
    public PathInfo( ISceneRole target, float stopDistance = NavPath.DefaultRoleStopDistance )
    {
        mMapId = -1;
        mTarget = target;
        // Snapshot of the target's position at construction, while approach reads the live
        // position. The target must not be null here, because it is dereferenced.
        mTo = mTarget.localPosition;
        mStopDistance = stopDistance;
        mState = PathInfoState.Walking;
        mPaths = new Stack<BasePath>();
        mForce = false;
        mInvalidTick = 0f;
        // The subscription lasts until state leaves Walking.
        Listen();
    }
    #endregion

    #region 监听
    private void Listen()
    {
        mTarget.moveUnit.AddEventListener( "TeleportingChange", TeleportingChangeHandler );
    }

    private void UnListen()
    {
        mTarget.moveUnit.RemoveEventListener( "TeleportingChange", TeleportingChangeHandler );
    }

    /// <summary>
    /// Runs when the target's moveUnit raises TeleportingChange. If teleporting then reads false,
    /// the request ends as TargetLoss, and the state setter also unsubscribes.
    /// </summary>
    private void TeleportingChangeHandler( Interface.Base.IEvent e )
    {
        if( !mTarget.moveUnit.teleporting )
        {
            state = PathInfoState.TargetLoss;
        }
    }
    #endregion

    #region 属性
    /// <summary>
    /// 寻路状态
    /// </summary>
    public PathInfoState state
    {
        get
        {
            return mState;
        }
        set
        {
            // Only a move away from Walking is accepted, so the state changes at most once.
            // Walking to TargetLoss dispatches, and a later set back to Walking or to any other
            // state is ignored without an event.
            if( mState == PathInfoState.Walking && mState != value )
            {
                mState = value;
                if( mTarget != null && mState != PathInfoState.Walking )
                {
                    UnListen();
                }
                DispatchEvent( new PathInfoEvent( PathInfoEvent.StateChange, this ) );
            }
        }
    }

    private List<object> m_systemOpenParamList = null;

    public List<object> systemOpenParamList
    {
        get { return m_systemOpenParamList; }
        set { m_systemOpenParamList = value; }
    }

    /// <summary>
    /// 强制执行
    /// </summary>
    public bool force
    {
        get
        {
            return mForce;
        }
        set
        {
            mForce = value;
        }
    }

    /// <summary>
    /// 地图Id
    /// </summary>
    public int mapId
    {
        get
        {
            return mMapId;
        }
    }

    /// <summary>
    /// 目的坐标
    /// </summary>
    public Vector3 to
    {
        get
        {
            return mTo;
        }
    }

    /// <summary>
    /// 目的对象
    /// </summary>
    public ISceneRole target
    {
        get
        {
            return mTarget;
        }
    }

    /// <summary>
    /// 接近坐标
    /// </summary>
    public Vector3 approach
    {
        get
        {
            return mTarget != null ? mTarget.localPosition : mTo;
        }
    }
    
    /// <summary>
    /// 死亡时间
    /// </summary>
    public float invalidTick
    {
        get
        {
            return mInvalidTick;
        }
        set
        {
            mInvalidTick = value;
        }
    }

    /// <summary>
    /// 标识用于自动寻路
    /// </summary>
    public bool autoPath
    {
        get
        {
            return mAutoPath;
        }
        set
        {
            if( mAutoPath != value )
            {
                mAutoPath = value;
                DispatchEvent( new PathInfoEvent( PathInfoEvent.AutoPathChange ) );
            }
        }
    }

    public float stopDistance
    {
        get
        {
            return mStopDistance;
        }
    }
    #endregion

    #region 事件
    public bool PathEquals( PathInfo info )
    {
        // Equal when both follow the same role object, or both have no role and the same
        // destination, and the stop distances are approximately equal. mapId and force are not
        // compared.
        return info != null && ( ( mTarget != null && mTarget == info.target ) || ( mTarget == null && info.target == null && mTo == info.to ) ) && Mathf.Approximately( mStopDistance, info.stopDistance );
    }
    #endregion

    #region 路径
    public int Count
    {
        get
        {
            return mPaths.Count;
        }
    }

    public void Push( BasePath path )
    {
        mPaths.Push( path );
    }

    public void Pop()
    {
        // Stack.Pop throws InvalidOperationException when the stack is empty, so check Count
        // first. The event fires only after currentPath has been replaced.
        mCurrentPath = mPaths.Pop();
        DispatchEvent( new PathInfoEvent( PathInfoEvent.CurrentPathChange ) );
    }

    public BasePath Peek()
    {
        return mPaths.Peek();
    }

    public void Clear()
    {
        // Drops pending segments only; currentPath keeps the segment last popped.
        mPaths.Clear();
    }

    /// <summary>
    /// 当前路径
    /// </summary>
    public BasePath currentPath
    {
        get
        {
            return mCurrentPath;
        }
    }
    #endregion
}
