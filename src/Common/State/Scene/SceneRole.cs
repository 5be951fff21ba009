/*
 * Observable scene-side state of one role: its styles, action types, culling flags, layer and
 * transform, plus the sub-units for motion, mount motion, box items, movement and physics. Setters
 * dispatch SceneRoleEvents only when a value changes. Pause and speed are pushed into every
 * sub-unit, and shadowId manages a RoleShadow kept in the box unit. The constructor reads the
 * virtual default styles, creates the sub-units, subscribes to the role's model id changes and
 * then runs OnPropertyChange, and subclasses can override each of these hooks. Dispose removes the
 * subscription, clears the path and box items, and marks the object expired.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Interface.Base;

using Sys.Scene;

using VisitValidator = System.Func<SceneRole, object, bool>;
using SystemObject = System.Object;
using Style = ISceneRoleStyle;

public class SceneRole
    : Unit,
    ISceneRole
{
    private Role mRole;
    private bool mExpired;

    private ISceneRoleStyle mStyle;
    private ISceneRoleStyle mMountStyle;
    /// <summary>
    /// Copies of the styles that record the last default. ModelIdChangeHandler compares the live
    /// style against them.
    /// </summary>
    private ISceneRoleStyle mCacheStyle;
    private ISceneRoleStyle mMountCacheStyle;

    /// <summary>
    /// Starts as null, while defaultActionType starts as Idle.
    /// </summary>
    private string mActionType;
    private string mDefaultActionType;
    private bool mAutoCulling;
    private bool mExtendCulling;
    private bool mSelfCulling;
    private bool mFilterCulling;
    private bool mActive;
    private int mLayer;
    private string mPath;
    /// <summary>
    /// World position. It is written only through SyncPosition and never dispatches an event.
    /// </summary>
    private Vector3 mPosition;
    private Vector3 mLocalPosition;
    private Vector3 mLocalEulerAngles;
    private Vector3 mLocalScale;
    private int mMapId;
    private bool mCSSync;

    private ShaderInfo mShaderInfo;

    private ShaderInfo mMountShaderInfo;

    private SceneRoleUIInfo mUIInfo;
    private MotionUnit mMotionUnit;
    private MotionUnit mMountMotionUnit;
    private BoxUnit mBoxUnit;
    private MoveUnit mMoveUnit;
    private PhyxUnit mPhyxUnit;
    private RoleShadow mRoleShadow;

    public SceneRole(Role role)
    {
        mRole = role;

        mExpired = false;

        // These virtual getters run before any subclass constructor body. mRole is assigned first,
        // so overrides that go through role, such as player.modelId, already work here.
        mStyle = defaultStyle;
        mMountStyle = defaultMountStyle;
        // The caches start equal to the live styles, so the first model id change updates the live
        // style.
        mCacheStyle = mStyle.Clone();
        mMountCacheStyle = mMountStyle.Clone();

        mActionType = null;
        mDefaultActionType = MotionActionType.Idle;
        mAutoCulling = true;
        mExtendCulling = false;
        mSelfCulling = true;
        mFilterCulling = false;
        mActive = true;
        mLayer = 12;
        mPath = null;
        mPosition = Vector3.zero;
        mLocalPosition = Vector3.zero;
        mLocalEulerAngles = Vector3.zero;
        mLocalScale = Vector3.one;
        mMapId = 0;
        mCSSync = false;

        mShaderInfo = new ShaderInfo();

        mMountShaderInfo = new ShaderInfo();

        mUIInfo = new SceneRoleUIInfo();

        mMotionUnit = new MotionUnit();
        mMountMotionUnit = new MotionUnit();
        mBoxUnit = new BoxUnit();
        mMoveUnit = new MoveUnit();
        mPhyxUnit = new PhyxUnit();

        // The sub-units are created before Listen so overrides can subscribe to them.
        // OnPropertyChange runs last so its setters can use mBoxUnit.
        Listen();
        OnPropertyChange();
    }

    #region override

    virtual public AnimateAvatarInfo AnimateAvatarInfo
    {
        get
        {
            return DefaultAnimateAvatarInfo;
        }
    }

    virtual public AnimateAvatarInfo DefaultAnimateAvatarInfo
    {
        get
        {
            return null;
        }
    }

    virtual public ISceneRoleStyle defaultStyle
    {
        get
        {
            return SceneRoleStyle.InvalidStyle;
        }
    }

    virtual public ISceneRoleStyle defaultMountStyle
    {
        get
        {
            return new SceneRoleStyle(SceneRoleStyleType.Character, 0);
        }
    }

    virtual protected void Listen()
    {
        mRole.AddEventListener("ModelIdChange", ModelIdChangeHandler);
    }

    virtual protected void UnListen()
    {
        mRole.RemoveEventListener("ModelIdChange", ModelIdChangeHandler);
    }

    virtual protected void OnPropertyChange()
    {
        // Goes through the shadowId setter, which creates a RoleShadow and adds it to the box
        // unit. Subclass constructors run afterwards and can set shadowId again, as SceneItem does
        // for teleports.
        shadowId = 11056;
    }

    /// <summary>
    /// Every sub-unit follows this role's pause and speed, and BoxUnit passes them on to each of
    /// its box items.
    /// </summary>
    protected override void OnPauseChange()
    {
        mBoxUnit.extendPause = pause;
        mMotionUnit.extendPause = pause;
        mMountMotionUnit.extendPause = pause;
        mMoveUnit.extendPause = pause;
        mPhyxUnit.extendPause = pause;
    }

    protected override void OnSpeedChange()
    {
        mBoxUnit.extendSpeed = speed;
        mMotionUnit.extendSpeed = speed;
        mMountMotionUnit.extendSpeed = speed;
        mMoveUnit.extendSpeed = speed;
        mPhyxUnit.extendSpeed = speed;
    }

    #endregion override

    #region ISceneRole

    public Role role
    {
        get
        {
            return mRole;
        }
    }

    public bool expired
    {
        get
        {
            return mExpired;
        }
    }

    public ISceneRoleStyle style
    {
        get
        {
            return mStyle;
        }
    }

    public ISceneRoleStyle mountStyle
    {
        get
        {
            return mMountStyle;
        }
    }

    public string actionType
    {
        get
        {
            return mActionType;
        }
        set
        {
            if (mActionType != value)
            {
                mActionType = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.ActionTypeChange));
            }
        }
    }

    public string defaultActionType
    {
        get
        {
            return mDefaultActionType;
        }
        set
        {
            if (mDefaultActionType != value)
            {
                mDefaultActionType = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.DefaultActionTypeChange));
            }
        }
    }

    /// <summary>
    /// True when any of the three flags is set; autoCulling plays no part. selfCulling starts true,
    /// so a new role reports culling.
    /// </summary>
    public bool culling
    {
        get
        {
            return mExtendCulling || mSelfCulling || mFilterCulling;
        }
    }

    public bool selfCulling
    {
        get
        {
            return mSelfCulling;
        }
        set
        {
            if (mSelfCulling != value)
            {
                mSelfCulling = value;

                // All three culling setters dispatch the same CullingChange name, so a listener
                // has to read culling or the individual flags to learn what changed.
                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.CullingChange));
            }
        }
    }

    public bool filterCulling
    {
        get
        {
            return mFilterCulling;
        }
        set
        {
            if (mFilterCulling != value)
            {
                mFilterCulling = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.CullingChange));
            }
        }
    }

    public bool extendCulling
    {
        get
        {
            return mExtendCulling;
        }
        set
        {
            if (mExtendCulling != value)
            {
                mExtendCulling = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.CullingChange));
            }
        }
    }

    /// <summary>
    /// A plain flag with no event and no effect on culling.
    /// </summary>
    public bool autoCulling
    {
        get
        {
            return mAutoCulling;
        }
        set
        {
            mAutoCulling = value;
        }
    }

    public bool active
    {
        get
        {
            return mActive;
        }
        set
        {
            if (mActive != value)
            {
                mActive = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.ActiveChange));
            }
        }
    }

    public int layer
    {
        get
        {
            return mLayer;
        }
        set
        {
            if (mLayer != value)
            {
                mLayer = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.LayerChange));
            }
        }
    }

    public string path
    {
        get
        {
            return mPath;
        }
        set
        {
            if (mPath != value)
            {
                mPath = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.PathChange));
            }
        }
    }

    /// <summary>
    /// Read-only here. It changes only through SyncPosition.
    /// </summary>
    public Vector3 position
    {
        get
        {
            return mPosition;
        }
    }

    public Vector3 localPosition
    {
        get
        {
            return mLocalPosition;
        }
        set
        {
            if (mLocalPosition != value)
            {
                mLocalPosition = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.LocalPositionChange));
            }
        }
    }

    public Vector3 localEulerAngles
    {
        get
        {
            return mLocalEulerAngles;
        }
        set
        {
            if (mLocalEulerAngles != value)
            {
                mLocalEulerAngles = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.LocalEulerAnglesChange));
            }
        }
    }

    public Vector3 localScale
    {
        get
        {
            return mLocalScale;
        }
        set
        {
            if (mLocalScale != value)
            {
                mLocalScale = value;

                DispatchEvent(new SceneRoleEvent(SceneRoleEvent.LocalScaleChange));
            }
        }
    }

    public int shadowId
    {
        get
        {
            // Reads 0 when no shadow exists, because a shadow is kept only for ids above 0.
            return mRoleShadow != null ? mRoleShadow.effectId : 0;
        }
        set
        {
            // Setting the current id again does nothing, so the shadow's state is not restarted.
            if (shadowId != value)
            {
                // For a positive id, the RoleShadow is created and added to the box unit once,
                // then given the id and set to Start. For zero or a negative id, it is removed
                // from the box unit and dropped. E.g. 11056 followed by 0 adds one box item and
                // then removes it, and 11056 followed by 5 keeps the same RoleShadow with id 5.
                if (value > 0)
                {
                    if (mRoleShadow == null)
                    {
                        mRoleShadow = new RoleShadow(BoxItemLocate.Box);

                        mBoxUnit.Add(mRoleShadow);
                    }

                    mRoleShadow.effectId = value;
                    mRoleShadow.state = RoleEffectState.Start;
                }
                else
                {
                    if (mRoleShadow != null)
                    {
                        mBoxUnit.Remove(mRoleShadow);
                        mRoleShadow = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A plain value with no change check and no event.
    /// </summary>
    public int mapId
    {
        get
        {
            return mMapId;
        }
        set
        {
            mMapId = value;
        }
    }

    /// <summary>
    /// A plain flag with no event.
    /// </summary>
    public bool CSSync
    {
        get
        {
            return mCSSync;
        }
        set
        {
            mCSSync = value;
        }
    }

    public ShaderInfo shaderInfo
    {
        get
        {
            return mShaderInfo;
        }
    }

    public ShaderInfo mountShaderInfo
    {
        get
        {
            return mMountShaderInfo;
        }
    }

    public SceneRoleUIInfo uiInfo
    {
        get
        {
            return mUIInfo;
        }
    }

    public MotionUnit motionUnit
    {
        get
        {
            return mMotionUnit;
        }
    }

    public MotionUnit mountMotionUnit
    {
        get
        {
            return mMountMotionUnit;
        }
    }

    public BoxUnit boxUnit
    {
        get
        {
            return mBoxUnit;
        }
    }

    public MoveUnit moveUnit
    {
        get
        {
            return mMoveUnit;
        }
    }

    public PhyxUnit phyxUnit
    {
        get
        {
            return mPhyxUnit;
        }
    }

    #endregion ISceneRole

    /// <summary>
    /// Stores the world position without a change check and without an event.
    /// </summary>
    public void SyncPosition(Vector3 position)
    {
        mPosition = position;
    }

    private void ModelIdChangeHandler(IEvent e)
    {
        // True when the live style still matches the cached copy of the previous default, meaning
        // nothing else has changed it.
        var styleChange = (style.StyleEquals(mCacheStyle));

        // The cache always follows the new default, so the next comparison is made against it.
        mCacheStyle.SetStyle(defaultStyle);

        // Only a style that still matched the old default is switched to the new one. A style
        // changed elsewhere is kept as it is.
        if (styleChange)
        {
            style.SetStyle(mCacheStyle);
        }
    }

    virtual public void Dispose()
    {
        // Unsubscribes first so that no model id change reaches a disposed role.
        UnListen();

        // Goes through MoveUnit's path setter, which marks the old path broken if it is still
        // walking and disposes it. While the move unit is teleporting, the null is not stored.
        mMoveUnit.path = null;
        // Each box item, including the shadow, is removed with its own RemoveChild event.
        mBoxUnit.Clear();

        // Only Dispose sets expired to true, and nothing resets it.
        mExpired = true;
    }
}
