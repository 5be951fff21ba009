/*
 * A Unit holding collision settings and measurements. gravity and trigger raise a PhyxUnitEvent
 * only when their value really changes. pin and the values written through the Sync methods change
 * silently, so listeners are never told about them.
 */
using Engine.Utility;

/// <summary>
/// 物理单元
/// </summary>
public class PhyxUnit : Unit
{
    #region 字段
    private bool mGravity;
    private bool mTrigger;
    private float mProjectY;
    private float mHeight;
    private float mRoleHeight;
    private float mMountHeight;
    private float mRadius;
    private bool mPin;
    #endregion

    #region 构造
    public PhyxUnit() : base()
    {
        mGravity = true;
        mTrigger = false;
        // NaN until SyncProjectY runs. Every comparison with NaN is false, so float.IsNaN tells
        // whether a value has been synced yet.
        mProjectY = float.NaN;
        mHeight = 0;
        mRoleHeight = 0;
        mMountHeight = 0;
        // Starts at 0.5, and the heights start at zero, until the Sync methods overwrite them.
        mRadius = 0.5f;
        mPin = true;
    }
    #endregion

    #region 属性
    public bool gravity
    {
        get
        {
            return mGravity;
        }
        set
        {
            if( mGravity != value )
            {
                mGravity = value;
                DispatchEvent( new PhyxUnitEvent( PhyxUnitEvent.GravityChange ) );
            }
        }
    }

    public bool trigger
    {
        get
        {
            return mTrigger;
        }
        set
        {
            if( mTrigger != value )
            {
                mTrigger = value;
                DispatchEvent( new PhyxUnitEvent( PhyxUnitEvent.TriggerChange ) );
            }
        }
    }

    public float projectY
    {
        get
        {
            return mProjectY;
        }
    }

    public float height
    {
        get
        {
            return mHeight;
        }
    }

    public float roleHeight
    {
        get
        {
            return mRoleHeight;
        }
    }

    public float mountHeight
    {
        get
        {
            return mMountHeight;
        }
    }

    public float radius
    {
        get
        {
            return mRadius;
        }
    }

    public bool pin
    {
        get
        {
            return mPin;
        }
        set
        {
            mPin = value;
        }
    }
    #endregion

    #region 同步
    /// <summary>
    /// Each Sync method stores the value as given, with no range check and no event.
    /// </summary>
    public void SyncProjectY( float value )
    {
        mProjectY = value;
    }

    public void SyncHeight( float value )
    {
        mHeight = value;
    }

    public void SyncRoleHeight( float value )
    {
        mRoleHeight = value;
    }

    public void SyncMountHeight( float value )
    {
        mMountHeight = value;
    }

    public void SyncRadius( float value )
    {
        mRadius = value;
    }
    #endregion
}
