/*
 * Holds a unit's pause and speed, each combined from a self part and an extend part. The effective
 * pause is true when either part is set, and the effective speed is their product, so 0.5 and 2
 * give 1. Each part's setter acts only on a real change. It first runs the virtual hook so a
 * subclass can react, then dispatches a UnitEvent.
 */
using Interface.Base;
using UnityEngine;

public class Unit : EventDispatcher, IUnit
{
    bool mSelfPause;
    bool mExtendPause;

    float mSelfSpeed;
    float mExtendSpeed;

    public Unit()
    {
        mSelfPause = false;
        mExtendPause = false;

        mSelfSpeed = 1.0f;
        mExtendSpeed = 1.0f;
    }

    /// <summary>
    /// Overridden by subclasses; called after the field has changed and before the event is
    /// dispatched.
    /// </summary>
    protected virtual void OnPauseChange() { }
    protected virtual void OnSpeedChange() { }

    #region IPauseAble接口
    public bool pause
    {
        get
        {
            return mSelfPause || mExtendPause;
        }
    }

    public bool selfPause
    {
        get { return mSelfPause; }
        set
        {
            if (mSelfPause != value)
            {
                mSelfPause = value;

                OnPauseChange();

                DispatchEvent(new UnitEvent(UnitEvent.PauseChange));
            }
        }
    }

    public bool extendPause
    {
        get { return mExtendPause; }
        set
        {
            if (mExtendPause != value)
            {
                mExtendPause = value;

                OnPauseChange();

                DispatchEvent(new UnitEvent(UnitEvent.PauseChange));
            }
        }
    }
    #endregion
    #region ISpeedAble接口
    public float speed
    {
        get
        {
            return mSelfSpeed * mExtendSpeed;
        }
    }

    public float selfSpeed
    {
        get { return mSelfSpeed; }
        set
        {
            // Mathf.Approximately treats nearly equal floats as equal, so a tiny change dispatches
            // nothing.
            if (!Mathf.Approximately(mSelfSpeed, value))
            {
                mSelfSpeed = value;

                OnSpeedChange();

                DispatchEvent(new UnitEvent(UnitEvent.SpeedChange));
            }
        }
    }

    public float extendSpeed
    {
        get { return mExtendSpeed; }
        set
        {
            if (!Mathf.Approximately(mExtendSpeed, value))
            {
                mExtendSpeed = value;

                OnSpeedChange();

                DispatchEvent(new UnitEvent(UnitEvent.SpeedChange));
            }
        }
    }
    #endregion
}
