/*
 * Holds a role's movement state: whether it may move, its speed, the current path, moving and
 * teleporting flags, a teleport target and collecting progress. Most setters dispatch a
 * MoveUnitEvent only on a real change. The path setter acts as a gate. It rejects a quickly
 * repeated identical path, and it breaks new paths while movement is disabled or a teleport is in
 * progress. Otherwise it disposes the old path before storing the new one. The teleporting flag
 * and moveEnable, as they stand when a path is set, decide whether that path is accepted.
 */
using System;

using Interface.Base;

using UE = UnityEngine;

public class MoveUnit
    : Unit
{
    public const float DefaultMoveSpeed = 6f;

    /// <summary>
    /// Measured in seconds against realtimeSinceStartup in the path setter. An equal path that
    /// arrives within this window of the last accepted one is treated as a repeat.
    /// </summary>
    public const float RepetitionInterval = 1f;

    private BitBool mMoveEnable;
    private float mMoveSpeed;
    private PathInfo mPath;
    private bool mMoving;
    private bool mTeleporting;
    private TeleportPath mTeleportPath;
    private bool mCollecting;
    private float mCollectProgress;
    private float mPathTimeStamp;
    private bool mShowTips;

    public MoveUnit()
        : base()
    {
        mMoveEnable = new BitBool();
        mMoveSpeed = DefaultMoveSpeed;
        mPath = null;
        mMoving = false;
        mTeleporting = false;
        mCollecting = false;
        mCollectProgress = 0;
        mPathTimeStamp = 0;
        mShowTips = false;
    }

    /// <summary>
    /// Read only when a path is blocked by moveEnable. Changing it dispatches nothing.
    /// </summary>
    public bool showTips
    {
        get
        {
            return mShowTips;
        }
        set
        {
            mShowTips = value;
        }
    }

    public BitBool moveEnable
    {
        get
        {
            return mMoveEnable;
        }
        set
        {
            if (mMoveEnable != value)
            {
                mMoveEnable = value;

                DispatchEvent(new MoveUnitEvent(MoveUnitEvent.MoveEnableChange));
            }
        }
    }

    public float moveSpeed
    {
        get
        {
            return mMoveSpeed;
        }
        set
        {
            if (mMoveSpeed != value)
            {
                mMoveSpeed = value;

                DispatchEvent(new MoveUnitEvent(MoveUnitEvent.MoveSpeedChange));
            }
        }
    }

    public PathInfo path
    {
        get
        {
            return mPath;
        }
        set
        {
            if (mPath != value)
            {
                // The repeat check needs a current path that PathEquals the new one, is still
                // Walking, and was accepted less than a second ago. E.g. if a path was accepted at
                // 10.0 s, the same path set at 10.4 s is marked Repetition and the current one
                // keeps running, while at 11.2 s it replaces the current one.
                if (mPath != null && mPath.PathEquals(value) && mPath.state == PathInfoState.Walking && UE.Time.realtimeSinceStartup - mPathTimeStamp < RepetitionInterval)
                {//repetition!

                    if (value != null)
                    {
                        value.state = PathInfoState.Repetition;
                    }
                }
                else
                {
                    // A non-forced path is refused while moveEnable reads as false, and force lets
                    // a path past this check. A null value skips this branch.
                    if (!mMoveEnable && value != null && !value.force)
                    {
                        value.state = PathInfoState.BeBreaked;

                        if (mShowTips)
                        {
                            // The tip text comes from the current move-enable value, and an empty
                            // or null message shows nothing.
                            string msg = SceneUtil.MoveEnableToTip(mMoveEnable);

                            if (!String.IsNullOrEmpty(msg))
                            {
                                GameUITools.ShowMsg(msg, false);
                            }
                        }
                    }
                    else if (mTeleporting)
                    {
                        // During a teleport any new path is marked broken and not stored. A null
                        // assignment is not stored either, so the current path stays.
                        if (value != null)
                        {
                            value.state = PathInfoState.BeBreaked;
                        }
                    }
                    else
                    {
                        if (mPath != null)
                        {
                            PathInfo oldPath = mPath;

                            // Only a path that is still Walking is marked broken, and other states
                            // are kept. Every replaced path is disposed.
                            if (oldPath.state == PathInfoState.Walking)
                            {
                                oldPath.state = PathInfoState.BeBreaked;
                            }

                            oldPath.Dispose();
                        }

                        mPath = value;
                        // Records when the last path was accepted, for the repeat check above. It
                        // is also reset when null is stored.
                        mPathTimeStamp = UE.Time.realtimeSinceStartup;

                        DispatchEvent(new MoveUnitEvent(MoveUnitEvent.PathInfoChange));
                    }
                }
            }
        }
    }

    public bool moving
    {
        get
        {
            return mMoving;
        }
        set
        {
            if (mMoving != value)
            {
                mMoving = value;

                DispatchEvent(new MoveUnitEvent(MoveUnitEvent.MovingChange));
            }
        }
    }

    /// <summary>
    /// Setting a different object dispatches TeleportPathChange, which ScenePlayer handles by
    /// moving the role and marking the path Success.
    /// </summary>
    public TeleportPath teleportPath
    {
        get
        {
            return mTeleportPath;
        }
        set
        {
            if (mTeleportPath != value)
            {
                mTeleportPath = value;

                DispatchEvent(new MoveUnitEvent(MoveUnitEvent.TeleportPathChange));
            }
        }
    }

    public bool teleporting
    {
        get
        {
            return mTeleporting;
        }
        set
        {
            if (mTeleporting != value)
            {
                mTeleporting = value;

                DispatchEvent(new MoveUnitEvent(MoveUnitEvent.TeleportingChange));
            }
        }
    }

    public bool collecting
    {
        get
        {
            return mCollecting;
        }
        set
        {
            if (mCollecting != value)
            {
                mCollecting = value;

                DispatchEvent(new MoveUnitEvent(MoveUnitEvent.CollectingChange));
            }
        }
    }

    public float collectProgress
    {
        get
        {
            return mCollectProgress;
        }
        set
        {
            if (mCollectProgress != value)
            {
                mCollectProgress = value;

                DispatchEvent(new MoveUnitEvent(MoveUnitEvent.CollectProgressChange));
            }
        }
    }
}
