/*
 * Base for controllers that route socket messages by command code to typed handlers and also track
 * event listeners. Handlers from RegistSocketHandler go into a map keyed by command code. If the
 * manager is already set, the code is registered with the socket manager at once; otherwise
 * InjectManager registers every mapped code before calling OnInit. Incoming messages arrive
 * through handleSocketMsg, and Dispose removes the listeners and unregisters each code.
 */
using System.Collections.Generic;
using System;
using Interface.Base;

public abstract class BaseSocketController<T> : ISocketHandler
    where T : class, IModel
{
    protected T model;
    protected Manager manager;
    public abstract int ModelId { get; }
    public abstract void OnInit();
    public abstract EventDispatcher Dispatcher { get; }

    public void InjectModel(IModel modelI)
    {
        // The as cast yields null when the model is of another type.
        model = modelI as T;
    }

    public virtual int[] OtherModelId
    {
        get { return null; }
    }

    public virtual void InjectOtherModels(List<IModel> modelsI)
    {}

    public virtual void InjectManager(IManager managerI)
    {
        manager = managerI as Manager;
        foreach (KeyValuePair<int, Action<object>> pair in socketHandleMap)
        {
            manager.socketManager.RegisterListener(pair.Key, this);
        }
        OnInit();
    }

    private readonly Dictionary<int, Action<object>> socketHandleMap = new Dictionary<int, Action<object>>();
    private readonly Dictionary<string, Action<IEvent>> listenerMap = new Dictionary<string, Action<IEvent>>();
    public void AddListener(string type, Action<IEvent> function)
    {
        // A repeated type is ignored, so the first handler stays in place.
        if (!listenerMap.ContainsKey(type))
        {
            listenerMap.Add(type, function);
            if (Dispatcher != null)
            {
                Dispatcher.AddEventListener(type, function);
            }
        }
    }

    public virtual void Dispose()
    {
        foreach (KeyValuePair<string, Action<IEvent>> pair in listenerMap)
        {
            if (Dispatcher != null)
            {
                Dispatcher.RemoveEventListener(pair.Key, pair.Value);
            }
        }

        RemoveAllSocketHandle();
    }

    private void RemoveAllSocketHandle()
    {
        foreach (KeyValuePair<int, Action<object>> pair in socketHandleMap)
        {
            if(manager != null) manager.socketManager.UnRegisterListener(pair.Key);
        }
    }

    public void handleSocketMsg(int cmdCode, object proto)
    {
        Action<object> listener;
        // Codes with no handler are ignored.
        if( socketHandleMap.TryGetValue(cmdCode, out listener) )
        {
            listener(proto);
        }
    }

    public void RegistSocketHandler<W>(int cmdCode, Action<W> func)
        where W : class
    {
        // A second registration for the same code keeps the first handler and only logs a warning.
        if (socketHandleMap.ContainsKey(cmdCode))
        {
            DebugUtil.LogWarning(string.Format("Duplicate cmdCode({0}) in {1} class", cmdCode, GetType()));
            return;
        }

        if (manager != null)
        {
            manager.socketManager.RegisterListener(cmdCode, this);
        }

        // The wrapper casts the untyped payload to W; a null payload or one of another type is
        // logged as an error instead of calling func.
        socketHandleMap.Add(cmdCode, (obj) => {
            W tObj = obj as W;
            if(tObj != null)
            {
                func(tObj);
            }
            else
            {
                DebugUtil.LogError("Handle Socket Error : " + cmdCode + " is not type" + typeof(W));
            }
        });
    }

    public void Send(short cmdCode, object cs)
    {
        manager.socketManager.Send(cmdCode, cs);
    }
}
