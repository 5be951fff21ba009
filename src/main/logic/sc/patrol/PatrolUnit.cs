/*
 * A Unit holding one patrol state that starts at None. Setting a different value raises
 * PatrolUnitEvent.StateChange; setting the current value raises nothing.
 */
using Engine.Utility;
using UnityEngine;

/// <summary>
/// 巡逻单元
/// </summary>
public class PatrolUnit : Unit
{
    public static readonly Vector2 DazeInterval = new Vector2( 4f, 10f );

    #region 字段
    private PatrolUnitState mState;
    #endregion

    #region 构造
    public PatrolUnit() : base()
    {
        mState = PatrolUnitState.None;
    }
    #endregion

    #region 属性
    /// <summary>
    /// 状态
    /// </summary>
    public PatrolUnitState state
    {
        get
        {
            return mState;
        }
        set
        {
            // This guard means listeners see each real change exactly once.
            if( mState != value )
            {
                mState = value;
                DispatchEvent( new PatrolUnitEvent( PatrolUnitEvent.StateChange ) );
            }
        }
    }
    #endregion
}
