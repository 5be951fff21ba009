/*
 * Eases a FocusCamera toward target values for field of view, distance, rotation and focus point,
 * moving part of the way each frame. The plain setters only record a target, while the Immediate
 * setters also write it straight to the camera. Update runs the steps in a fixed order: field of
 * view, distance, rotation, rotation end check, focus, then focus end check. Rotation and focus
 * targets are nullable and are cleared once reached, and reaching the focus target raises onFocus.
 * Subclasses override single steps, either to spin the camera themselves or to reload targets from
 * a CameraConfig, a fixed point or a scene role each frame before the base easing runs.
 */
using System;
using UnityEngine;

public class CameraProcessBase
{
    public System.Action onFocus;
    public System.Action onExit;

	/// <summary>
	/// Null until Setup runs; until then Update does nothing and the Immediate setters only log an
	/// error.
	/// </summary>
	public FocusCamera camera { get; private set; }
    public float distance { get; private set; }
    /// <summary>
    /// Null means no pending rotation target; CheckRotateEnd clears it once the camera is within
    /// 0.1 degree of it.
    /// </summary>
    public Quaternion? rotation { get; private set; }
    /// <summary>
    /// Null means no pending focus target; CheckFocusEnd clears it once the camera is within 0.01
    /// units of it.
    /// </summary>
    public Vector3? position { get; private set; }
    public float fieldOfView { get; private set; }

    /// <summary>
    /// Together with rotateSpeed this sets the slerp factor rotateSpeed * rotateSpeedAngle / 180 *
    /// PI * deltaTime; the defaults give PI * deltaTime, about 0.05 of the remaining angle per
    /// frame at deltaTime 0.016.
    /// </summary>
    public float rotateSpeedAngle = 180;
    public float moveSpeed = 6f;
    public float distanceSpeed = 6f;
    public float fovSpeed = 6f;
    public float rotateSpeed = 1f;

    public CameraProcessBase()
    {

    }

    /// <summary>
    /// Copies the camera's current distance and field of view so the first Update leaves them
    /// unchanged; rotation and position stay null.
    /// </summary>
    public virtual void Setup(FocusCamera focusCamera)
    {
        camera = focusCamera;
        distance = camera.distance;
        fieldOfView = camera.FieldOfView;
    }

    public void SetDistance(float distance)
    {
        this.distance = distance;
    }
    public void SetDistanceImmediate(float distance)
    {
        if (camera == null)
        {
            DebugUtil.LogError("[NotSetup] SetDistanceImmediate");
            return;
        }

        camera.distance = distance;
        this.distance = distance;
    }
    public void SetRotate(Vector3 rotation)
    {
        this.rotation = Quaternion.Euler(rotation);
    }

    public void SetRotateSpeed(float rotateSpeed)
    {
        this.rotateSpeed = rotateSpeed;
    }
    public void SetRotateImmediate(Vector3 rotation)
    {
        if (camera == null)
        {
            DebugUtil.LogError("[NotSetup] SetRotateImmediate");
            return;
        }

        camera.rotation = Quaternion.Euler(rotation);
        this.rotation = Quaternion.Euler(rotation);
    }
    public void SetTargetPosition(Vector3 pos)
    {
        position = pos;
    }
    public void SetTargetPositionImmediate(Vector3 pos)
    {
        if (camera == null)
        {
            DebugUtil.LogError("[NotSetup] SetRotateImmediate");
            return;
        }

        // Clearing the pending target stops UpdateFocus from pulling the focus back; this path
        // does not raise onFocus.
        position = null;
        camera.Focus = pos;
    }
    public void SetFieldOfView(float fov)
    {
        fieldOfView = fov;
    }
    public void SetFieldOfViewImmediate(float fov)
    {
        if (camera == null)
        {
            DebugUtil.LogError("[NotSetup] SetRotateImmediate");
            return;
        }

        fieldOfView = fov;
        camera.FieldOfView = fov;
    }

    public virtual void Update(int count, float deltaTime)
    {
        if (null == camera)
            return;
        UpdateFieldOfView(count, deltaTime);
        UpdateDistance(count, deltaTime);
        UpdateRotate(count, deltaTime);
        CheckRotateEnd();
        UpdateFocus(count, deltaTime);
        CheckFocusEnd();
    }

    /// <summary>
    /// A target of zero is written directly without easing. Otherwise t = fovSpeed * deltaTime, for
    /// example 6 * 0.016 = 0.096 of the gap per frame, so the value approaches the target gradually
    /// and Mathf.Lerp clamps t at 1.
    /// </summary>
    protected virtual void UpdateFieldOfView(int count, float deltaTime)
    {
        if (fieldOfView == 0)
        {
            camera.FieldOfView = fieldOfView;
        }
        else
        {
            if (!Mathf.Approximately(camera.FieldOfView, fieldOfView))
            {
                camera.FieldOfView = Mathf.Lerp(camera.FieldOfView, fieldOfView, fovSpeed * deltaTime);
            }
        }
    }

    private float Speed(float distanceSpeed)
    {
        return distanceSpeed;
    }

    protected virtual void UpdateDistance(int count, float deltaTime)
    {
        // Once the values are approximately equal, the write is skipped.
        if (!Mathf.Approximately(camera.distance, distance))
        {
            camera.distance = Mathf.Lerp(camera.distance, distance, Speed(distanceSpeed) * deltaTime);
        }
    }
    protected virtual void UpdateRotate(int count, float deltaTime)
    {
        if (rotation != null)
        {
            Quaternion dest = rotation.Value;
            camera.rotation = Quaternion.Slerp(camera.rotation, dest, rotateSpeed * rotateSpeedAngle / 180f * Mathf.PI * deltaTime);
        }
    }
    protected virtual void CheckRotateEnd()
    {
        if (rotation != null)
        {
            Quaternion dest = rotation.Value;

            // Slerp with a fractional factor only approaches the target, so it snaps to the exact
            // value within 0.1 degree and drops the target.
            float diffAngle = Quaternion.Angle(camera.rotation, dest);
            if (diffAngle < 0.1f)
            {
                rotation = null;
                camera.rotation = dest;
            }
        }
    }
    protected virtual void UpdateFocus(int count, float deltaTime)
    {
        if (position != null)
        {
            Vector3 dest = position.Value;
            camera.Focus = Vector3.Lerp(camera.Focus, dest, Speed(moveSpeed) * deltaTime);
        }
    }
    protected virtual void CheckFocusEnd()
    {
        if (position != null)
        {
            Vector3 dest = position.Value;

            float dis = Vector3.Distance(camera.Focus, dest);
            // It snaps, clears the target and then raises OnFocus, so the callback sees the camera
            // already at its destination.
            if (dis < 0.01f)
            {
                camera.Focus = dest;
                position = null;

                OnFocus();
            }
        }
    }
    /// <summary>
    /// onFocus is cleared only after it returns normally. If it throws, the exception is logged and
    /// the callback is kept, so it runs again the next time a focus target is reached.
    /// </summary>
    protected virtual void OnFocus()
    {
        if (onFocus != null)
        {
            try
            {
                onFocus();
                onFocus = null;
            }
            catch (System.Exception e)
            {
                DebugUtil.LogError("CameraProcess [OnFocus] Failed : " + e);
            }
        }
    }

    /// <summary>
    /// Update never calls this, so callers must invoke it.
    /// </summary>
    public virtual void OnExit()
    {
        if (onExit != null)
        {
            try
            {
                onExit();
                onExit = null;
            }
            catch (System.Exception e)
            {
                DebugUtil.LogError("CameraProcess [OnExit] Failed : " + e);
            }
        }
    }
}

public class CameraAutoRotateProcess : CameraProcessBase
{
    /// <summary>
    /// This field hides the base float rotateSpeed, and base.UpdateRotate still reads the base
    /// float.
    /// </summary>
    Vector3 rotateSpeed;

    public CameraAutoRotateProcess(Vector3 rotateSpeed)
    {
        this.rotateSpeed = rotateSpeed;
    }

    protected override void UpdateRotate(int count, float deltaTime)
    {
        base.UpdateRotate(count, deltaTime);

        // SetRotateImmediate also sets the rotation target to the new camera rotation, so
        // CheckRotateEnd clears it in the same frame.
        SetRotateImmediate(camera.rotation.eulerAngles + rotateSpeed * deltaTime);
    }
}

public class CameraAutoRotateProcess2 : CameraProcessBase
{
    float rotateSpeed;
    float lhsLimit;
    float rhsLimit;
    float cur;

    int direction = 1;

    public CameraAutoRotateProcess2(float rotateSpeed, float lhsLimit, float rhsLimit)
    {
        this.rotateSpeed = rotateSpeed;
        this.lhsLimit = lhsLimit;
        this.rhsLimit = rhsLimit;
        cur = 0;
    }

    /// <summary>
    /// Swings yaw back and forth between lhsLimit and rhsLimit. For example, with limits -30 and
    /// 30, a yaw of 335 becomes -25 after Round360; if the next step reaches -31, yaw is clamped to
    /// -30 and the sign of rotateSpeed flips.
    /// </summary>
    protected override void UpdateRotate(int count, float deltaTime)
    {
        base.UpdateRotate(count, deltaTime);

        var r = camera.rotation.eulerAngles;
        var s = rotateSpeed * deltaTime;
        cur += s;

        r += new Vector3(0, s, 0);

        float c = Round360(r.y);

        if (c >= rhsLimit)
        {
            rotateSpeed = -rotateSpeed;
            r.y = rhsLimit;
        }
        else if (c <= lhsLimit)
        {
            rotateSpeed = -rotateSpeed;
            r.y = lhsLimit;
        }

        SetRotateImmediate(r);
    }

    /// <summary>
    /// Maps an angle into the range -180 to 180 so that negative limits can be compared with
    /// eulerAngles, which Unity gives as 0 to 360. For example, 370 becomes 10 and -200 becomes
    /// 160.
    /// </summary>
    float Round360(float f)
    {
        float v = f;

        while (v > 180)
        {
            v -= 360;
        }
        while (v < -180)
        {
            v += 360;
        }

        return v;
    }
}

public class CameraConfigProcess : CameraProcessBase
{
    public CameraConfig config { get; private set; }

    public CameraConfigProcess(CameraConfig config)
    {
        this.config = config;
    }

    /// <summary>
    /// The config values are re-applied every frame, so rotation stays targeted even after
    /// CheckRotateEnd clears it, and any change to the config takes effect on the next Update.
    /// </summary>
    protected override void UpdateRotate(int count, float deltaTime)
    {
        SetRotate(config.rotation);

        base.UpdateRotate(count, deltaTime);
    }

    protected override void UpdateDistance(int count, float deltaTime)
    {
        SetDistance(config.distance);

        base.UpdateDistance(count, deltaTime);
    }

    protected override void UpdateFieldOfView(int count, float deltaTime)
    {
        SetFieldOfView(config.FOV);
        base.UpdateFieldOfView(count, deltaTime);
    }
}

public class CameraConfigPosProcess : CameraConfigProcess
{
    Vector3 target;

    public CameraConfigPosProcess(CameraConfig config, Vector3 target)
        : base(config)
    {
        this.target = target;
    }

    protected override void UpdateFocus(int count, float deltaTime)
    {
        SetTargetPosition(target);

        base.UpdateFocus(count, deltaTime);
    }
}

public class CameraConfigRoleProcess : CameraConfigProcess
{
    ISceneRole role;

    public CameraConfigRoleProcess(CameraConfig config, ISceneRole role)
        : base(config)
    {
        this.role = role;
    }

    protected override void UpdateFocus(int count, float deltaTime)
    {
        // Aims at half the role's physics height above its local position, and the target is
        // refreshed every frame so the camera keeps following the role as it moves.
        SetTargetPosition(role.localPosition + new Vector3(0, role.phyxUnit.height / 2, 0));
        
        base.UpdateFocus(count, deltaTime);
    }

    public void SetRole(ISceneRole role)
    {
        this.role = role;
    }
    public void SetRoleImmediate(ISceneRole role)
    {
        this.role = role;
        SetTargetPositionImmediate(role.localPosition + new Vector3(0, role.phyxUnit.height / 2, 0));
    }
}

public class CameraCustomProcess : CameraProcessBase
{

    #region override CameraProcessBase

    /// <summary>
    /// With Update empty, nothing eases; only the Immediate setters move the camera, and only after
    /// Setup.
    /// </summary>
    public override void Update(int count, float deltaTime)
    {
    }

    #endregion
}
