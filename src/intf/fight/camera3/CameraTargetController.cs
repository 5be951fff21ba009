/*
 * Points a camera at a role or a fixed world point. Each frame it slerps the transform toward the
 * configured rotation. It then moves toward the focus point unless a camera action is running, and
 * a delay action still lets the position follow.
 */
using UnityEngine;

public class CameraTargetController : CameraBaseController
{
    public ISceneRole target;
    public Vector3 targetPos = Vector3.zero;
    public float height = 0;

    public CameraTargetController(Transform trans, ISceneRole target, CameraConfig config)
        : base(trans, config)
    {
        // Aims at the role's mid-height.
        height = target.phyxUnit.height / 2;
        this.target = target;
    }

    /// <summary>
    /// 以某个world位置为target
    /// </summary>
    public CameraTargetController(Transform trans, Vector3 targetPos, CameraConfig config)
        : base(trans, config)
    {
        this.targetPos = targetPos;
    }

    public override void Update(int count, float deltaTime)
    {
        UpdateRotate(count, deltaTime);

        if (cameraAction != null)
        {
            cameraAction.Update(this, count, deltaTime);
            // Any running action other than a delay leaves the position unchanged here.
            if (cameraAction is CameraActionDelayTime)
            {
                UpdatePosition(count, deltaTime);
            }
        }
        else
        {
            UpdatePosition(count, deltaTime);
        }
    }

    void UpdatePosition(int count, float deltaTime)
    {
        // A role takes precedence over targetPos, and its localPosition is used.
        Vector3 focusPosition = this.target != null ? this.target.localPosition + new Vector3(0, this.height, 0) : this.targetPos;
        UpdateByPoint(count, deltaTime, focusPosition);
    }

    void UpdateRotate(int count, float deltaTime)
    {
        // The Slerp factor is rotateSpeedAngle converted as degrees to radians, times deltaTime.
        // For example, 90 with deltaTime 0.02 gives about 0.031 per frame, and a factor of 1 or
        // more snaps to the target rotation.
        this.transform.rotation = Quaternion.Slerp(
			Quaternion.Euler(this.transform.rotation.eulerAngles), 
			Quaternion.Euler (this.rotation), 
			this.rotateSpeedAngle / 180f * Mathf.PI * deltaTime);
    }
}
