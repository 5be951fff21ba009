/*
 * Scene role for the local player. It uses the player's animate avatar info as its default, shows
 * an AvatarCharacter model, and plays the idle animation whenever that animation stops. It also
 * carries a keepControll value with no events.
 */
using System;

using UE = UnityEngine;

using Interface.Base;

using Sys.Scene;

using VisitValidator = System.Func<Role, System.Object, System.Boolean>;

public class SelfScenePlayer
    : ScenePlayer
{
    private BitBool mKeepControll;

    public SelfScenePlayer(Player player)
        : base(player)
    {
        // This is the same value SceneRole's constructor sets, so no LayerChange is dispatched.
        layer = 12;

        // Assigned after the base constructor, so DefaultAnimateAvatarInfo reads null while
        // SceneRole's constructor runs.
        mAnimateAvatarInfo = player.animateAvatarInfo;

        AddDefaultAnimation();
    }

    private void AddDefaultAnimation()
    {
        // Removing the listener before adding it keeps a single subscription even if this runs
        // more than once.
        mAnimateAvatarInfo.RemoveEventListener(ActionEvent.StateChange, OnAnimationStateChange);
        mAnimateAvatarInfo.AddEventListener(ActionEvent.StateChange, OnAnimationStateChange);
    }

    private void OnAnimationStateChange(IEvent e)
    {
        // Whenever the animation reports Stop, Idle is played, so a stopped animation is followed
        // by the idle action.
        if (mAnimateAvatarInfo != null && mAnimateAvatarInfo.ActionState == ActionState.Stop)
            mAnimateAvatarInfo.Play(MotionActionType.Idle);
    }

    #region property

    public BitBool keepControll
    {
        get
        {
            return mKeepControll;
        }
        set
        {
            mKeepControll = value;
        }
    }

    public override AnimateAvatarInfo DefaultAnimateAvatarInfo
    {
        get
        {
            return mAnimateAvatarInfo;
        }
    }

    public override ISceneRoleStyle defaultStyle
    {
        get
        {
            return new SceneRoleStyle(SceneRoleStyleType.AvatarCharacter, player.modelId);
        }
    }

    #endregion property

    override protected void Listen()
    {
        base.Listen();
    }

    override protected void UnListen()
    {
        base.UnListen();
    }
}

public class SelfScenePlayerEvent
    : CustomEvent
{
    public SelfScenePlayerEvent(string type, object data = null)
        : base(type, data)
    {

    }
}
