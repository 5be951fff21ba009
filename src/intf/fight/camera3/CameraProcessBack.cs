/*
 * Provides two focus-moving processes. One moves the camera focus toward a set point at a constant
 * speed, with optional hooks around each step. The other follows a role, either easing toward it
 * through the base target or snapping to it every frame once locked.
 */
using UnityEngine;

public class CameraMoveConstSpeedProcess : CameraProcessBase
{
    public System.Func<Vector3?, Vector3> onUpdateFocusBefore;
    public System.Action onUpdateFocusAfter;

    public CameraMoveConstSpeedProcess(Vector3 position, float speed)
    {
        moveSpeed = speed;
        distanceSpeed = speed;
        SetTargetPosition(position);
    }

    protected override void UpdateFocus(int count, float deltaTime)
    {
        // Nothing moves until a target position has been set.
        if (position != null)
        {
            Vector3 dest = position.Value;
            // MoveTowards never overshoots. For example, speed 5 with deltaTime 0.1 moves at most
            // 0.5 units in the frame.
            Vector3 next = Vector3.MoveTowards(camera.Focus, dest, moveSpeed * deltaTime);

            if (onUpdateFocusBefore != null)
            {
                // The hook may replace the step that was computed; its return value becomes the
                // new focus.
                next = onUpdateFocusBefore(next);
            }
            camera.Focus = next;

            if (onUpdateFocusAfter != null)
            {
                onUpdateFocusAfter();
            }
        }
    }
}

public class CameraProcessTargetRole : CameraProcessBase
{
    public ISceneRole targetRole { get; private set; }
    public ISceneRole lockedRole { get; private set; }
    /// <summary>
    /// 目标位置对角色位置的偏移量
    /// </summary>
    public Vector3 offset = Vector3.zero;

    /// <summary>
    /// Eases toward the role through the base target, and clears any lock.
    /// </summary>
    public void SetTargetRole(ISceneRole role)
    {
        lockedRole = null;
        targetRole = role;
    }
    /// <summary>
    /// Snaps to the role every frame, and clears any eased target.
    /// </summary>
    public void SetTargetRoleImmediate(ISceneRole role)
    {
        targetRole = null;
        lockedRole = role;
    }

    #region override CameraProcessBase

    protected override void UpdateFocus(int count, float deltaTime)
    {
        if (targetRole != null)
        {
            // Aims at the role's mid-height plus offset, updating the target every frame as the
            // role moves.
            SetTargetPosition(targetRole.position + new Vector3(0, targetRole.phyxUnit.height / 2, 0) + offset);
        }
        if (lockedRole != null)
        {
            SetTargetPositionImmediate(lockedRole.position + new Vector3(0, lockedRole.phyxUnit.height / 2, 0) + offset);
        }

        base.UpdateFocus(count, deltaTime);
    }

    protected override void OnFocus()
    {
        // Once OnFocus runs, a role that was being approached becomes locked, so later frames snap
        // to it instead of easing.
        if (targetRole != null)
        {
            lockedRole = targetRole;
            targetRole = null;
        }

        base.OnFocus();
    }

    #endregion
}
