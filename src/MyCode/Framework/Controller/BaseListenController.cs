/*
 * Base for controllers that add event listeners on a dispatcher and remove them all on disposal;
 * InjectManager stores the manager and then calls OnInit, so listeners added in OnInit are
 * recorded.
 */
using System.Collections.Generic;
using System;
using Interface.Base;

public abstract class BaseListenController : IController
{
    protected Manager manager;
    public abstract void InjectModel(IModel modelI);
    public abstract int ModelId { get; }
    public abstract void OnInit();
    public abstract EventDispatcher Dispatcher { get; }

    public virtual void InjectOtherModels(List<IModel> modelsI)
    { }

    public virtual int[] OtherModelId
    {
        get { return null; }
    }

    public virtual void InjectManager(IManager managerI)
    {
        manager = managerI as Manager;
        OnInit();
    }

    private readonly Dictionary<string, Action<IEvent>> listenerMap = new Dictionary<string, Action<IEvent>>();
    public void AddListener(string type, Action<IEvent> function)
    {
        // Dictionary.Add throws on a repeated type, so each event type can be added only once per
        // controller.
        listenerMap.Add(type, function);
        Dispatcher.AddEventListener(type, function);
    }

    public virtual void Dispose()
    {
        // Removes each recorded pair using the same delegate instance that was added.
        foreach (KeyValuePair<string, Action<IEvent>> pair in listenerMap)
        {
            Dispatcher.RemoveEventListener(pair.Key, pair.Value);
        }
    }
}
