/*
 * Base for role overlay components. Setup binds a role and runs three hooks in order: OnInit finds
 * the child labels, Listen subscribes to the role's events, and OnPropertyChange fills the labels
 * once. Subclasses extend these hooks. Dispose unsubscribes and clears the fields. OnDestroy calls
 * Dispose only while a role is still bound, so an overlay already disposed by its owner isn't
 * unsubscribed twice.
 */
using System;
using Interface.Base;
using UnityEngine;

public class SceneRoleUI<T> : MonoBehaviour, ISceneRoleUI, IDispose where T : ISceneRole
{
    protected int mDepth;
    protected T mSceneRole;
    protected UILabel mName;
    protected UILabel mCupInfo;

    public void Setup(ISceneRole sceneRole)
    {
        mSceneRole = (T)sceneRole;
        // Starting at 0, outside the setter's 1..1000 range, makes the first depth assignment
        // always differ and call UpdateDepth.
        mDepth = 0;

        OnInit();
        Listen();
        OnPropertyChange();
    }

    public ISceneRole sceneRole
    {
        get { return mSceneRole; }
    }

    protected virtual void OnInit()
    {
        mName = transform.Find("label_name").GetComponent<UILabel>();
        mCupInfo = transform.Find("cup_info").GetComponent<UILabel>();
        mCupInfo.gameObject.SetActive(false);
    }

    protected virtual void Listen()
    {
        // These subscriptions must stay matched with UnListen, which Dispose uses to detach every
        // handler.
        mSceneRole.role.AddEventListener("NameChange", NameChangeHandler);
        mSceneRole.role.AddEventListener("CupInfoChange", CupInfoChangeHandler);
        mSceneRole.role.AddEventListener("GuideProcessChange", GuideProcessChangeHandler);
    }

    protected virtual void UnListen()
    {
        mSceneRole.role.RemoveEventListener("NameChange", NameChangeHandler);
        mSceneRole.role.RemoveEventListener("CupInfoChange", CupInfoChangeHandler);
        mSceneRole.role.RemoveEventListener("GuideProcessChange", GuideProcessChangeHandler);
    }

    protected virtual void OnPropertyChange()
    {
        NameChangeHandler(null);
        RelationChangeHandler(null);
        GuideProcessChangeHandler(null);
    }

    protected virtual void OnDispose()
    {
        mName = null;
        if (mCupInfo != null) {
            mCupInfo.gameObject.SetActive(false);
        }
        mCupInfo = null;
        // Clearing the role marks the overlay as disposed for OnDestroy.
        mSceneRole = default(T);
    }

    protected virtual void NameChangeHandler(IEvent e)
    {
        mName.text = string.Format(
            "[{0}]{1}[-]",
            GetNameColor(),
            mSceneRole.role.name);
    }

    protected virtual void CupInfoChangeHandler(IEvent e)
    {

    }

    protected virtual void GuideProcessChangeHandler(IEvent e)
    {
    }

    protected virtual string GetNameColor()
    {
        string colorValue = "FFFFFF";

        return colorValue;
    }

    void RelationChangeHandler(IEvent e)
    {
        NameChangeHandler(null);
    }

    public int depth
    {
        set
        {
            // Depths 1 to 1000 are accepted and anything else throws; a depth of 5 puts the name
            // label at 1005.
            if (value <= 0 || value > 1000)
                throw new InvalidOperationException();

            if (mDepth != value) {
                mDepth = value;
                UpdateDepth();
            }
        }
    }

    protected virtual void UpdateDepth()
    {
        mName.depth = 1000 + mDepth;
    }

    public virtual void Dispose()
    {
        UnListen();
        OnDispose();
    }

    void OnDestroy()
    {
        if (mSceneRole != null) {
            Dispose();
        }
    }
}
