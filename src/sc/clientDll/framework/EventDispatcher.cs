/*
 * Keeps a list of handlers per event type string and, on dispatch, calls the handlers for the
 * event's type in the order they were added. A delegate is stored at most once per type.
 */
using System;
using System.Collections.Generic;
using Interface.Base;

/// <summary>
/// 事件派发器
/// </summary>
public class EventDispatcher : IEventDispatcher
{
    private Dictionary<string, List<Action<IEvent>>> mListeners = new Dictionary<string, List<Action<IEvent>>>();

    /// <summary>
    /// 添加监听，重复添加忽略
    /// </summary>
    public void AddEventListener(string type, Action<IEvent> listener)
    {
        List<Action<IEvent>> list;
        if (!mListeners.TryGetValue(type, out list))
        {
            list = new List<Action<IEvent>>();
            mListeners.Add(type, list);
        }
        if (!list.Contains(listener)) list.Add(listener);
    }

    public void RemoveEventListener(string type, Action<IEvent> listener)
    {
        List<Action<IEvent>> list;
        if (mListeners.TryGetValue(type, out list)) list.Remove(listener);
    }

    /// <summary>
    /// 移除某类型的全部监听
    /// </summary>
    public void RemoveListeners(string type)
    {
        mListeners.Remove(type);
    }

    /// <summary>
    /// 派发事件，派发过程中增删监听不影响本次派发
    /// </summary>
    public void DispatchEvent(IEvent e)
    {
        // target is set even when no listener exists for the type.
        e.target = this;
        List<Action<IEvent>> list;
        if (!mListeners.TryGetValue(e.type, out list)) return;
        // Loops over a snapshot, so a handler removed during dispatch still runs this time and one
        // added during it does not. An exception from a handler skips the handlers after it.
        foreach (Action<IEvent> listener in list.ToArray())
        {
            listener(e);
        }
    }

    public void Dispose()
    {
        mListeners.Clear();
    }
}
