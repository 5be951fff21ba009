/*
 * Keeps an ordered list of child units that follow the list's own pause and speed, and BoxUnit
 * specializes it for BoxItemUnit children. Adding a child copies the current pause and speed into
 * it, and later changes are pushed to every child through OnPauseChange and OnSpeedChange. Add and
 * Remove ignore duplicate and absent children and dispatch AddChild or RemoveChild only when the
 * list actually changes.
 */
using System;
using System.Collections.Generic;

using Interface.Base;

public class UnitList<T>
    : Unit,
    IUnitList<T>
    where T : Unit
{
    private List<T> mChildren;

    public UnitList()
        : base()
    {
        mChildren = new List<T>();
    }

    protected override void OnPauseChange()
    {
        foreach (T child in mChildren)
        {
            child.extendPause = pause;
        }
    }

    protected override void OnSpeedChange()
    {
        foreach (T child in mChildren)
        {
            child.extendSpeed = speed;
        }
    }

    /// <summary>
    /// IUnit.
    /// </summary>
    public int Count
    {
        get
        {
            return mChildren.Count;
        }
    }

    public T this[int index]
    {
        get
        {
            return mChildren[index];
        }
    }

    /// <summary>
    /// IUnit.
    /// </summary>
    public bool Contains(T child)
    {
        return mChildren.Contains(child);
    }

    /// <summary>
    /// IUnit.
    /// </summary>
    public void Add(T child)
    {
        // Membership is checked with List.Contains, so adding a child that is already present
        // sends no event and leaves Count unchanged.
        if (!Contains(child))
        {
            // The child takes on the current pause and speed before it is added, so AddChild
            // listeners see it already in step with the list.
            child.extendPause = pause;
            child.extendSpeed = speed;

            mChildren.Add(child);

            DispatchEvent(new UnitListEvent(UnitListEvent.AddChild, child));
        }
    }

    /// <summary>
    /// IUnit.
    /// </summary>
    public void Remove(T child)
    {
        if (Contains(child))
        {
            mChildren.Remove(child);

            DispatchEvent(new UnitListEvent(UnitListEvent.RemoveChild, child));
        }
    }

    /// <summary>
    /// IUnitList.
    /// </summary>
    public void Clear()
    {
        // Walks backward so that each removal leaves the lower indices valid. Every child goes
        // through Remove and produces its own RemoveChild event, and removed children keep the
        // pause and speed last pushed to them.
        for (int i = Count - 1; i >= 0; i--)
        {
            Remove(this[i]);
        }
    }
}

public class BoxUnit
    : UnitList<BoxItemUnit>
{
    public BoxUnit()
        : base()
    {

    }
}
