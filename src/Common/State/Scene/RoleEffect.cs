/*
 * A box item that plays an effect identified by an id. Its state, progress and time limit each
 * dispatch a RoleEffectEvent on change. RoleBodyEffect reuses all of this and only reports a
 * different item type.
 */
using Interface.Base;

using UE = UnityEngine;

public class RoleEffect
    : BoxItemUnit
{
    private int mEffectId;
    private RoleEffectState mState;
    private float mProgress;
    private float mTimeLimit;

    public RoleEffect(BoxItemLocate locate, BoxItemPositionType positionType = BoxItemPositionType.Absolutely)
        : base(locate, positionType)
    {
        // Starts with effect id 0, state None, and zero progress and time limit.
        mEffectId = 0;
        mState = RoleEffectState.None;
        mProgress = 0;
        mTimeLimit = 0;
    }

    override public BoxItemType type
    {
        get
        {
            return BoxItemType.RoleEffect;
        }
    }

    public int effectId
    {
        get
        {
            return mEffectId;
        }
        set
        {
            if (mEffectId != value)
            {
                mEffectId = value;

                DispatchEvent(new RoleEffectEvent(RoleEffectEvent.EffectIdChange));
            }
        }
    }

    public RoleEffectState state
    {
        get
        {
            return mState;
        }
        set
        {
            if (mState != value)
            {
                mState = value;

                DispatchEvent(new RoleEffectEvent(RoleEffectEvent.StateChange));
            }
        }
    }

    public float progress
    {
        get
        {
            return mProgress;
        }
        set
        {
            // Uses Mathf.Approximately rather than an exact comparison, so updates that differ
            // only by float rounding do not dispatch ProgressChange.
            if (!UE.Mathf.Approximately(mProgress, value))
            {
                mProgress = value;

                DispatchEvent(new RoleEffectEvent(RoleEffectEvent.ProgressChange));
            }
        }
    }

    public float timeLimit
    {
        get
        {
            return mTimeLimit;
        }
        set
        {
            if (mTimeLimit != value)
            {
                mTimeLimit = value;

                DispatchEvent(new RoleEffectEvent(RoleEffectEvent.TimeLimitChange));
            }
        }
    }
}

public class RoleBodyEffect
    : RoleEffect
{
    public RoleBodyEffect(BoxItemLocate locate, BoxItemPositionType positionType = BoxItemPositionType.Absolutely)
        : base(locate, positionType)
    {

    }

    /// <summary>
    /// Only the reported item type differs from RoleEffect.
    /// </summary>
    override public BoxItemType type
    {
        get
        {
            return BoxItemType.RoleBodyEffect;
        }
    }
}
