/*
 * Holds the observable state of one item placed in a box: where it attaches, how it is positioned,
 * and its local path, visibility and transform. Each public setter stores a new value and
 * dispatches a BoxItemUnitEvent only when the value differs from the stored one, so listeners get
 * one event per real change. Subclasses override type to report their kind of item. SyncLocalScale
 * writes the scale back without notifying anyone.
 */
using Interface.Base;

using UE = UnityEngine;

public class BoxItemUnit
    : Unit
{
    private BoxItemLocate mLocate;
    private BoxItemPositionType mPositionType;

    private string mLocalPath;
    private bool mActive;
    private UE.Vector3 mLocalPosition;
    private UE.Vector3 mLocalEulerAngles;
    private UE.Vector3 mLocalScale;

    /// <summary>
    /// locate and positionType have no setters, so they stay as given for the object's lifetime.
    /// The other fields start as an empty path, active, zero position and angles, and unit scale.
    /// </summary>
    public BoxItemUnit(BoxItemLocate locate, BoxItemPositionType positionType = BoxItemPositionType.Absolutely)
    {
        mLocate = locate;
        mPositionType = positionType;

        mLocalPath = "";
        mActive = true;
        mLocalPosition = UE.Vector3.zero;
        mLocalEulerAngles = UE.Vector3.zero;
        mLocalScale = UE.Vector3.one;
    }

    /// <summary>
    /// Base items report NotSet, and subclasses such as RoleEffect override this with their own
    /// item type.
    /// </summary>
    virtual public BoxItemType type
    {
        get
        {
            return BoxItemType.NotSet;
        }
    }

    public BoxItemLocate locate
    {
        get
        {
            return mLocate;
        }
    }

    public BoxItemPositionType positionType
    {
        get
        {
            return mPositionType;
        }
    }

    public string localPath
    {
        get
        {
            return mLocalPath;
        }
        set
        {
            if (mLocalPath != value)
            {
                mLocalPath = value;

                DispatchEvent(new BoxItemUnitEvent(BoxItemUnitEvent.LocalPathChange));
            }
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

                DispatchEvent(new BoxItemUnitEvent(BoxItemUnitEvent.ActiveChange));
            }
        }
    }

    public UE.Vector3 localPosition
    {
        get
        {
            return mLocalPosition;
        }
        set
        {
            // Unity's Vector3 inequality treats vectors within a tiny tolerance as equal, so a
            // near-identical assignment neither stores the value nor dispatches an event.
            if (mLocalPosition != value)
            {
                mLocalPosition = value;

                DispatchEvent(new BoxItemUnitEvent(BoxItemUnitEvent.LocalPositionChange));
            }
        }
    }

    public UE.Vector3 localEulerAngles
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

                DispatchEvent(new BoxItemUnitEvent(BoxItemUnitEvent.LocalEulerAnglesChange));
            }
        }
    }

    public UE.Vector3 localScale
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

                DispatchEvent(new BoxItemUnitEvent(BoxItemUnitEvent.LocalScaleChange));
            }
        }
    }

    /// <summary>
    /// Synchronize local scale. Do not call it. 
    /// </summary>
    internal void SyncLocalScale(UE.Vector3 localScale)
    {
        // Writes the field directly and skips both the change check and LocalScaleChange, so the
        // scale can be brought in line with an outside value without listeners reacting.
        mLocalScale = localScale;
    }
}
