/*
 * Base class for socket message handlers. Subclasses map command codes to callbacks in handlerDic,
 * and handleSocketMsg dispatches an incoming proto to the callback for its code. Codes registered
 * before a manager is injected are registered with the socket manager in InjectManager, which then
 * runs OnInit; codes added afterwards are registered at once. Dispose unregisters every code in
 * the map.
 */
using LuaInterface;
using pb;
using System;
using System.Collections.Generic;
using Interface.Base;

public abstract class BaseSocketHandler : ISocketHandler, IDisposable, Interface.Base.IManagerInjection
{
    public delegate void HandleFunc(object proto);
    protected Manager manager;

    private readonly Dictionary<int, HandleFunc> handlerDic = new Dictionary<int, HandleFunc>();

    public abstract void OnInit();

    public void handleSocketMsg(int cmdCode, object proto)
    {
        // Codes with no handler, or with a null handler, are silently ignored.
        if (handlerDic.ContainsKey(cmdCode))
        {
            var func = handlerDic[cmdCode];
            if (func != null)
            {
                func(proto);
            }
        }
    }
	
	/**
	 * T类型的类名后缀应是协议码
	 */
	public void RegistSocketHandler<T>(Action<T> action)
	{
		// The class name must be sc_ followed by digits. sc_12001 becomes 12001, while any other
		// name makes int.Parse throw.
		var name = typeof(T).Name.Replace("sc_", "");
		var cmdCode = int.Parse(name);
		RegistSocketHandler(cmdCode, (obj) => action((T)obj));
	}

    public void RegistSocketHandler(int cmdCode, HandleFunc func)
    {
        // A second registration for the same code only logs a warning, and the first handler
        // stays.
        if (handlerDic.ContainsKey(cmdCode))
        {
            DebugUtil.LogWarning(string.Format("Duplicate cmdCode({0}) in {1} class", cmdCode, GetType()));
        }
        else
        {
            if (manager!=null)
                manager.socketManager.RegisterListener(cmdCode, this);
            handlerDic.Add(cmdCode, func);
        }
    }

    public void Send(short cmdCode, object cs)
    {
        manager.socketManager.Send(cmdCode, cs);
    }

    public void SendTimeoutCall(short cmdCode, object cs, short waitCode, Action callBack, float waitTime = 10)
    {
        manager.socketManager.SendTimeoutCall(cmdCode, cs, waitCode, callBack, waitTime);
    }

	public virtual void Dispose()
	{
		foreach (var handleKv in handlerDic)
		{
			if (manager!=null) manager.socketManager.UnRegisterListener(handleKv.Key);
		}
	}

    public void InjectManager(IManager managerI)
    {
        this.manager = managerI as Manager;
        foreach (var handleKv in handlerDic)
        {
            manager.socketManager.RegisterListener(handleKv.Key,this);
        }
        // OnInit runs after the manager is set, so the handlers it registers go straight to the
        // socket manager.
        OnInit();
    }
}
