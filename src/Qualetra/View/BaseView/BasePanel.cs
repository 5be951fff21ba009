/*
 * Gives popup panels a lifecycle. Setup runs Init, Listen and OnPropertyChange in that order, and
 * each show or hide toggle re-subscribes and refreshes on show and unsubscribes on hide.
 */
using System;
using Interface.Base;
using UnityEngine;
using Object = UnityEngine.Object;


public class BasePanel : PopContainer
{
    public void Setup()
    {
        Init();
        Listen();
        OnPropertyChange();
    }

    protected virtual void Init() { }

    protected virtual void Listen() { }

    protected virtual void UnListen() { }

    protected virtual void OnPropertyChange() { }

    protected override void OnClose(GameObject go = null)
    {
    }

    protected virtual void OnShow()
    {
        Listen();
        OnPropertyChange();
    }

    protected virtual void OnHide()
    {
        UnListen();
    }

    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing)
        {
            OnShow();
        }
        else
        {
            OnHide();
        }
    }
}
