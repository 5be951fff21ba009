/*
 * Identifies a role's renderable style by a type and an id, and tracks its state. SetStyle raises
 * StyleChange only when the type or id differs, and the state setter raises StateChange only on a
 * real change. StyleValid, StyleEquals and Clone all read the same type and id pair.
 */
using Engine.Utility;

/// <summary>
/// 场景角色可渲染对象类
/// </summary>
public class SceneRoleStyle : EventDispatcher, ISceneRoleStyle
{
    #region 字段
    private SceneRoleStyleState mState;
    private SceneRoleStyleType mType;
    private int mId;
    #endregion

    #region 构造
    public SceneRoleStyle() : base()
    {
        mState = SceneRoleStyleState.None;
        mType = SceneRoleStyleType.NotSet;
        mId = 0;
    }

    public SceneRoleStyle( SceneRoleStyleType type, int id ) : base()
    {
        mState = SceneRoleStyleState.None;
        mType = type;
        mId = id;
    }
    #endregion

    #region 静态属性
    public static ISceneRoleStyle InvalidStyle
    {
        get
        {
            // A new object on every read, so compare it with StyleEquals rather than by reference.
            // It has NotSet and id 0, so it fails StyleValid.
            return new SceneRoleStyle();
        }
    }
    #endregion

    #region 属性
    public SceneRoleStyleState state
    {
        get
        {
            return mState;
        }
        set
        {
            if( mState != value )
            {
                mState = value;
                DispatchEvent( new SceneRoleStyleEvent( SceneRoleStyleEvent.StateChange ) );
            }
        }
    }

    public SceneRoleStyleType type
    {
        get
        {
            return mType;
        }
    }

    public int id
    {
        get
        {
            return mId;
        }
    }
    #endregion

    #region 方法
    public void SetStyle( SceneRoleStyleType type, int id )
    {
        if( mType != type || mId != id )
        {
            mType = type;
            mId = id;
            DispatchEvent( new SceneRoleStyleEvent( SceneRoleStyleEvent.StyleChange ) );
        }
    }

    public void SetStyle( ISceneRoleStyle style )
    {
        SetStyle( style.type, style.id );
    }

    public bool StyleValid()
    {
        // The default constructor gives NotSet and 0, which fails. A set type with id 3 passes;
        // the same type with id 0 fails.
        return mType != SceneRoleStyleType.NotSet && mId > 0;
    }

    public bool StyleEquals( ISceneRoleStyle style )
    {
        return style != null && mType == style.type && mId == style.id;
    }

    public ISceneRoleStyle Clone()
    {
        // Copies type and id only; the clone's state starts at None whatever this object's state
        // is.
        ISceneRoleStyle style = new SceneRoleStyle();
        style.SetStyle( mType, mId );
        return style;
    }
    #endregion
}
