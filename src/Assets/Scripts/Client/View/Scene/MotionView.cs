/*
 * Keeps a scene role's body and mount MotionUnits playing the role's chosen action type, which is
 * its actionType, or its defaultActionType when that is empty. Changes to either type, to the
 * units' actions and to the move state arrive through events subscribed in the constructor. A
 * MotionUnitView is added to each attached entity to render its unit. While a mount view exists,
 * the body plays the mount variant of each type given by MotionActionType.ActionToActionOnMount.
 * Dispose removes the subscriptions and needs mSceneRole still set.
 */
using Interface.Base;
using UnityEngine;

public class MotionView : IDispose
{
    public const float ActionFadeTime = 0.2f;

    private ISceneRole mSceneRole;
    private MotionUnitView mMotionView;
    private MotionUnitView mMountMotionView;

    /// <summary>
    /// Holds the previous default type, so a default change can find actions still playing the old
    /// one.
    /// </summary>
    private string mCurrentDefaultActionType;

    public MotionView(ISceneRole sceneRole)
    {
        mSceneRole = sceneRole;
        mCurrentDefaultActionType = mSceneRole.defaultActionType;
        Listen();
    }

    public void SetEntity(GameObject entity)
    {
        mMotionView = entity.AddComponent<MotionUnitView>();
        mMotionView.Setup(mSceneRole.motionUnit);
        OnEntityUpdate();
    }

    public void DisgardEntity()
    {
        // Unsubscribes before the component is destroyed, so the unit no longer calls into it.
        mMotionView.Dispose();
        DestroyUtil.Destroy(mMotionView);
        mMotionView = null;
        OnEntityUpdate();
    }

    public void SetMountEntity(GameObject mountEntity)
    {
        mMountMotionView = mountEntity.AddComponent<MotionUnitView>();
        mMountMotionView.Setup(mSceneRole.mountMotionUnit);
        OnEntityUpdate();
    }

    public void DisgardMountEntity()
    {
        mMountMotionView.Dispose();
        DestroyUtil.Destroy(mMountMotionView);
        mMountMotionView = null;
        // With the mount view gone, PlayAction stops converting types, so the replay puts the body
        // back on the unmounted variant.
        OnEntityUpdate();
    }

    private void Listen()
    {
        mSceneRole.AddEventListener("ActionTypeChange", ActionTypeChangeHandler);
        mSceneRole.AddEventListener("DefaultActionTypeChange", DefaultActionTypeChangeHandler);
        mSceneRole.motionUnit.AddEventListener("ActionChange", MotionActionChangeHandler);
        mSceneRole.mountMotionUnit.AddEventListener("ActionChange", MountMotionActionChangeHandler);
        mSceneRole.moveUnit.AddEventListener("MovingChange", MoveStateChangeHandler);
    }

    private void UnListen()
    {
        mSceneRole.RemoveEventListener("ActionTypeChange", ActionTypeChangeHandler);
        mSceneRole.RemoveEventListener("DefaultActionTypeChange", DefaultActionTypeChangeHandler);
        mSceneRole.motionUnit.RemoveEventListener("ActionChange", MotionActionChangeHandler);
        mSceneRole.mountMotionUnit.RemoveEventListener("ActionChange", MountMotionActionChangeHandler);
        mSceneRole.moveUnit.RemoveEventListener("MovingChange", MoveStateChangeHandler);
    }

    private void OnEntityUpdate()
    {
        var actionType = !string.IsNullOrEmpty(mSceneRole.actionType) ? mSceneRole.actionType : mSceneRole.defaultActionType;
        // Replays with no fade only when the unit is idle or already on this type or its mount
        // variant. An unrelated action in progress is therefore not cut off when an entity is
        // swapped.
        if (mSceneRole.motionUnit.action == null || mSceneRole.motionUnit.action.type == actionType || mSceneRole.motionUnit.action.type == MotionActionType.ActionToActionOnMount(actionType))
        {
            PlayAction(actionType, 0);
        }

        // The mount unit plays plain types, so no mount variant is checked here.
        if (mSceneRole.mountMotionUnit.action == null || mSceneRole.mountMotionUnit.action.type == actionType)
        {
            PlayMountAction(actionType, 0);
        }
    }

    private void ActionTypeChangeHandler(IEvent e)
    {
        var actionType = !string.IsNullOrEmpty(mSceneRole.actionType) ? mSceneRole.actionType : mSceneRole.defaultActionType;
        PlayAction(actionType, ActionFadeTime);
        PlayMountAction(actionType, ActionFadeTime);
    }

    private void DefaultActionTypeChangeHandler(IEvent e)
    {
        if (mCurrentDefaultActionType != mSceneRole.defaultActionType)
        {
            // If the role still explicitly holds the old default, its actionType follows the
            // default to the new value.
            if (mSceneRole.actionType == mCurrentDefaultActionType)
            {
                mSceneRole.actionType = mSceneRole.defaultActionType;
            }
            else
            {
                // Otherwise only actions still playing the old default are stopped, with the body
                // also matching its mount variant. Clearing them lets the ActionChange handlers,
                // which start the default on a null action, bring in the new default.
                if (mSceneRole.motionUnit.action != null && (mSceneRole.motionUnit.action.type == mCurrentDefaultActionType || mSceneRole.motionUnit.action.type == MotionActionType.ActionToActionOnMount(mCurrentDefaultActionType)))
                {
                    mSceneRole.motionUnit.action.state = MotionActionState.Stop;
                    mSceneRole.motionUnit.action = null;
                }
                if (mSceneRole.mountMotionUnit.action != null && mSceneRole.mountMotionUnit.action.type == mCurrentDefaultActionType)
                {
                    mSceneRole.mountMotionUnit.action.state = MotionActionState.Stop;
                    mSceneRole.mountMotionUnit.action = null;
                }
            }
            mCurrentDefaultActionType = mSceneRole.defaultActionType;
        }
    }

    private void MotionActionChangeHandler(IEvent e)
    {
        // A null action means the previous one ended, for example when MotionUnitView clears it at
        // full progress. The default fills the gap.
        if (mSceneRole.motionUnit.action == null)
        {
            PlayAction(mSceneRole.defaultActionType, ActionFadeTime);
        }
    }

    private void MountMotionActionChangeHandler(IEvent e)
    {
        if (mSceneRole.mountMotionUnit.action == null)
        {
            PlayMountAction(mSceneRole.defaultActionType, ActionFadeTime);
        }
    }

    private void MoveStateChangeHandler(IEvent e)
    {
        if (mSceneRole.moveUnit.moving)
        {
            mSceneRole.actionType = "CommonState.walk";
        }
        else
        {
            // actionType is cleared only if walk is still set, so an action chosen while moving
            // survives stopping.
            if (mSceneRole.actionType == "CommonState.walk")
            {
                mSceneRole.actionType = null;
            }
        }
    }

    private void PlayAction(string type, float fadeTime = ActionFadeTime)
    {
        if (mMountMotionView != null)
        {
            // While mounted, every body action is mapped to its mount variant.
            type = MotionActionType.ActionToActionOnMount(type);
        }
        // A new MotionAction object each time means MotionUnitView sees a different action and
        // restarts, even for the same type.
        MotionAction action = new MotionAction(type);
        action.inEase = fadeTime;
        action.outEase = fadeTime;
        mSceneRole.motionUnit.action = action;
    }

    private void PlayMountAction(string type, float fadeTime = ActionFadeTime)
    {
        MotionAction action = new MotionAction(type);
        action.inEase = fadeTime;
        action.outEase = fadeTime;
        mSceneRole.mountMotionUnit.action = action;
    }

    #region IDispose Members

    public void Dispose()
    {
        // UnListen reads mSceneRole, so it runs before the field is cleared.
        UnListen();
        mCurrentDefaultActionType = null;
        mSceneRole = null;
    }

    #endregion
}
