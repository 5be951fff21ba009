/*
 * Describes one animation action to play: its type name, duration, easing values and an extra
 * value, plus a playback state and a progress that change while it runs. State and progress
 * dispatch MotionActionEvents only when they change. Type and duration are fixed at construction.
 */
using System;

using Interface.Base;

using UE = UnityEngine;

/// <summary>
/// 动作.
/// </summary>
public class MotionAction
    : EventDispatcher
{
    private string mType;
    private float mDuration;
    private float mInEase;
    private float mOutEase;
    private float mEx;
    private MotionActionState mState;
    private float mProgress;

    /// <summary>
    /// One event instance is created per action and dispatched again on every progress change.
    /// Listeners receive the same object each time and should read progress from the action itself.
    /// </summary>
    CustomEvent motionActionEvt = new MotionActionEvent(MotionActionEvent.ProgressChange);

    public MotionAction(String type, float duration = 0)
    {
        mType = type;
        // A positive duration is used as given; otherwise looping types, including their mounted
        // variants, get int.MaxValue and all others get 1. E.g. (Walk, 0) gives 2147483647, (Atsk,
        // 0) gives 1, and (Idle, 2.5) gives 2.5.
        mDuration = duration > 0 ? duration : (MotionActionType.IsLoop(mType) ? int.MaxValue : 1);
        mInEase = 0;
        mOutEase = 0;
        mEx = 0;
        mState = MotionActionState.Start;
        mProgress = 0;
    }

    /// <summary>
    /// 当前播放状态.
    /// <p>开发者禁止调用此属性的setter</p>
    /// </summary>
    public MotionActionState state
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

                DispatchEvent(new MotionActionEvent(MotionActionEvent.StateChange));
            }
        }
    }

    /// <summary>
    /// 播放进度.
    /// <p>开发者禁止调用此属性的setter</p>
    /// </summary>
    public float progress
    {
        get
        {
            return mProgress;
        }
        set
        {
            if (mProgress != value)
            {
                mProgress = value;

                DispatchEvent(motionActionEvt);
            }
        }
    }

    /// <summary>
    /// 动作类型.
    /// </summary>
    public string type
    {
        get
        {
            return mType;
        }
    }

    /// <summary>
    /// 持续时长.
    /// </summary>
    public float duration
    {
        get
        {
            return mDuration;
        }
    }

    /// <summary>
    /// inEase, outEase and ex are plain fields with no change check and no event.
    /// </summary>
    public float inEase
    {
        get
        {
            return mInEase;
        }
        set
        {
            mInEase = value;
        }
    }

    public float outEase
    {
        get
        {
            return mOutEase;
        }
        set
        {
            mOutEase = value;
        }
    }
    public float ex
    {
        get
        {
            return mEx;
        }
        set
        {
            mEx = value;
        }
    }
}
