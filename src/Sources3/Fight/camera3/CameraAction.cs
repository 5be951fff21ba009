/*
 * Defines per-frame camera effects that CameraEngine runs around the active process's update.
 * UpdateBefore runs before the process moves and UpdateAfter runs after it. An action is removed
 * once delete reports true. Speed-up actions add a boost before the update and take it away after,
 * so the boost only lasts for that frame's update. Other actions override the result the process
 * produced.
 */
using UnityEngine;

public abstract class CameraActionBase
{
    /// <summary>
    /// CameraEngine checks this after UpdateAfter and removes the action at the end of that frame.
    /// </summary>
    public abstract bool delete { get; }

    public virtual void UpdateBefore(int count, float deltaTime, CameraProcessBase process)
    {
    }

    public virtual void UpdateAfter(int count, float deltaTime, CameraProcessBase process)
    {
    }

    public virtual void OnEnd()
    { }

    public virtual void OnBreak()
    { }
}

/// <summary>
/// Adds a growing boost to the process's move and distance speeds for the duration of its update.
/// </summary>
public class CameraActionMoveSpeedUp : CameraActionBase
{
    float acceleration;
    float limit;

    float speed;

    public override bool delete
    {
        get { return false; }
    }

    public CameraActionMoveSpeedUp(float acceleration, float limit)
    {
        this.acceleration = acceleration;
        this.limit = limit;
        speed = 0;
    }

    public override void UpdateBefore(int count, float deltaTime, CameraProcessBase process)
    {
        speed += acceleration * deltaTime;
        // A limit of zero or less leaves the boost uncapped. For example, with acceleration 2 and
        // limit 3, the boost grows by 1 per half-second step until it stops at 3.
        if (limit > 0)
        {
            speed = speed < limit ? speed : limit;
        }
        process.moveSpeed += speed;
        process.distanceSpeed += speed;
    }

    #region override CameraActionBase

    public override void UpdateAfter(int count, float deltaTime, CameraProcessBase process)
    {
        // Subtracting the same amount restores the base speeds, so the boost does not pile up
        // across frames.
        process.moveSpeed -= speed;
        process.distanceSpeed -= speed;
    }

    #endregion
}

namespace Fight
{
    /// <summary>
    /// Each frame, after the process has updated, sets the process target at once to the camera
    /// focus plus offset.
    /// </summary>
    public class CameraActionOffset : CameraActionBase
    {
        public override bool delete
        {
            get { return false; }
        }
        public Vector3 offset;
        public override void UpdateAfter(int count, float deltaTime, CameraProcessBase process)
        {
            process.SetTargetPositionImmediate(process.camera.Focus + offset);
        }
    }

    /// <summary>
    /// Spins the camera yaw from the rotation held at its first frame. With ySpeed 180 and
    /// rotateNum 1, progress reaches 1 after 2 seconds and the action is deleted.
    /// </summary>
    public class CameraActionRotate : CameraActionBase
    {
        private Vector3 rotate;

        private bool record = false;

        private float curRotate;
        private float ySpeed;
        private readonly int rotateNum;

        public override bool delete
        {
            get { return progress >= 1; }
        }

        public float progress
        {
            get { return curRotate / (rotateNum * 360); }
        }

        public CameraActionRotate(float ySpeed, int rotateNum)
        {
            curRotate = 0;
            this.ySpeed = ySpeed;
            this.rotateNum = rotateNum;
        }

        #region override CameraActionBase

        public override void UpdateBefore(int count, float deltaTime, CameraProcessBase process)
        {
            if (!record)
            {
                // Captures the starting rotation only once, so every frame adds curRotate to the
                // same base angles.
                record = true;
                rotate = process.camera.rotation.eulerAngles;
            }
        }

        public override void UpdateAfter(int count, float deltaTime, CameraProcessBase process)
        {
            curRotate += ySpeed * deltaTime;

            // Applied after the process update, so this yaw overrides any rotation the process set
            // this frame.
            process.SetRotateImmediate(rotate + new Vector3(0, curRotate, 0));
        }
        #endregion
    }
}

public class CameraActionRotateSpeedUp : CameraActionBase
{
    float acceleration;
    float limit;

    float speedup;

    public override bool delete
    {
        get { return false; }
    }

    public CameraActionRotateSpeedUp(float acceleration, float limit)
    {
        this.acceleration = acceleration;
        this.limit = limit;
        speedup = 0;
    }

    public override void UpdateBefore(int count, float deltaTime, CameraProcessBase process)
    {
        speedup += acceleration * deltaTime;
        // Unlike the move variant, the limit always applies, so a limit of 0 holds a
        // positive-acceleration boost at 0.
        speedup = Mathf.Min(speedup, limit);
        process.rotateSpeedAngle += speedup;
    }

    #region override CameraActionBase

    public override void UpdateAfter(int count, float deltaTime, CameraProcessBase process)
    {
        process.rotateSpeedAngle -= speedup;
    }

    #endregion
}
