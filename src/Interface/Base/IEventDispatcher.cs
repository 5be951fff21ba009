/*
 * Declares adding and removing listeners per event type string, and dispatching an IEvent.
 */
using System;

namespace Interface.Base
{
    /// <summary>
    /// 事件派发器
    /// </summary>
    public interface IEventDispatcher
    {
        void AddEventListener(string type, Action<IEvent> listener);
        void RemoveEventListener(string type, Action<IEvent> listener);
        void DispatchEvent(IEvent e);
    }
}
