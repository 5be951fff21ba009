/*
 * Scene role for a player, whose default style is a Character model taken from the player's model
 * id. It also listens for teleport path changes on its move unit. When a teleport path arrives, it
 * places the role at the target if the target map matches and then marks the path as succeeded.
 */
using System;

using UE = UnityEngine;

using Interface.Base;

using Sys.Scene;

using VisitValidator = System.Func<SceneRole, System.Object, System.Boolean>;

public class ScenePlayer
    : SceneRole
{
    private Player mPlayer;

    private bool mSkateboard;
    /// <summary>
    /// Assigned by subclasses. It is null for a plain ScenePlayer, so DefaultAnimateAvatarInfo
    /// returns null there.
    /// </summary>
    protected AnimateAvatarInfo mAnimateAvatarInfo;

    public ScenePlayer(Player player)
        : base(player)
    {

    }

    #region property

    public Player player
    {
        get
        {
            if (mPlayer == null)
            {
                mPlayer = role as Player;
            }

            return mPlayer;
        }
    }

    public bool skateboard
    {
        get
        {
            return mSkateboard;
        }
        set
        {
            mSkateboard = value;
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
            return new SceneRoleStyle(SceneRoleStyleType.Character, player.modelId);
        }
    }

    #endregion property

    override protected void Listen()
    {
        base.Listen();

        // moveUnit already exists at this point because SceneRole creates its sub-units before
        // calling Listen.
        moveUnit.AddEventListener(MoveUnitEvent.TeleportPathChange, TeleportPathChangeHandler);
    }

    override protected void UnListen()
    {
        base.UnListen();

        moveUnit.RemoveEventListener(MoveUnitEvent.TeleportPathChange, TeleportPathChangeHandler);
    }

    virtual protected void TeleportPathChangeHandler(IEvent e)
    {
        var teleportPath = moveUnit.teleportPath;
        if (teleportPath != null)
        {
            // A map id of -1 matches any map. Otherwise the position changes only when the target
            // map equals this role's mapId.
            if (teleportPath.mapId == -1 || teleportPath.mapId == mapId)
            {
                localPosition = teleportPath.to;
            }

            // The path is marked Success even when the map did not match and the position was left
            // alone. Setting teleportPath back to null does nothing here.
            teleportPath.state = TeleportPathState.Success;
        }
    }
}
