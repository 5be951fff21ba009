/*
 * Base for UI views: Start calls Init, which asks Injector.inst to inject models into this view at
 * most once, and subclasses override ModelId, OtherModelId and the two Inject methods to receive
 * them. The event dispatcher is created by the first AddEventListener; until then
 * RemoveEventListener and DispatchEvent do nothing, and Dispose drops it so later listeners start
 * on a new one.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

/// <summary>
/// 界面基类：Start时通过注入器注入一次模型，自带事件派发
/// </summary>
public class BaseView : MonoBehaviour, IModelInjection
{
    private bool mInjected = false;

    /// <summary>
    /// 界面事件派发器，第一次添加监听时创建
    /// </summary>
    protected EventDispatcher dispatcher;

    public virtual int ModelId
    {
        get { return 0; }
    }

    public virtual void InjectModel(IModel modelI)
    {
    }

    public virtual int[] OtherModelId
    {
        get { return null; }
    }

    public virtual void InjectOtherModels(List<IModel> modelsI)
    {
    }

    public virtual void Start()
    {
        Init();
    }

    /// <summary>
    /// 注入模型，只注入一次
    /// </summary>
    public void Init()
    {
        if (mInjected) return;
        // Set before injecting, so a nested Init call made during injection returns early.
        mInjected = true;
        Injector.inst.InjectModels(this);
    }

    public void AddEventListener(string type, Action<IEvent> listener)
    {
        if (dispatcher == null) dispatcher = new EventDispatcher();
        dispatcher.AddEventListener(type, listener);
    }

    public void RemoveEventListener(string type, Action<IEvent> listener)
    {
        if (dispatcher != null) dispatcher.RemoveEventListener(type, listener);
    }

    public void DispatchEvent(IEvent e)
    {
        if (dispatcher != null) dispatcher.DispatchEvent(e);
    }

    public virtual void Dispose()
    {
        if (dispatcher != null)
        {
            dispatcher.Dispose();
            dispatcher = null;
        }
    }
}
