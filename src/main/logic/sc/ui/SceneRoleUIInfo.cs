/*
 * Holds whether a role's UI is active, starting as true. It raises ActiveChange without data only
 * when the value really changes.
 */
using Engine.Utility;

/// <summary>
/// 场景角色UI信息
/// </summary>
public class SceneRoleUIInfo : EventDispatcher
{
    #region 字段
    private bool mActive;
    #endregion

    #region 构造
    public SceneRoleUIInfo() : base()
    {
        mActive = true;
    }
    #endregion

    #region 属性
    public bool active
    {
        get
        {
            return mActive;
        }
        set
        {
            if( mActive != value )
            {
                mActive = value;
                DispatchEvent( new SceneRoleUIInfoEvent( SceneRoleUIInfoEvent.ActiveChange ) );
            }
        }
    }
    #endregion
}
