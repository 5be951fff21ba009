/*
 * The base for camera controllers. It holds the camera transform, its config, a CameraFocus, a
 * working distance and rotation, and the current CameraAction. The constructor places the focus in
 * front of the camera and then copies the config values into the working fields. Subclasses supply
 * Update, and UpdateByPoint and GetConfigPosition both turn a focus point into a camera position
 * by stepping back distance units along the camera's facing.
 */
using UnityEngine;

public abstract class CameraBaseController 
{
    public Transform transform;     // 摄像机transform
    protected CameraFocus focus;    // 摄像机聚焦点
    public float distance;          // 角色距离摄像机的距离
    public Vector3 rotation;        // 角色相对于镜头的重新
    private CameraConfig config;       // 摄像机配置
    public CameraAction cameraAction;

    protected CameraBaseController(Transform trans, CameraConfig config)
    {
        this.transform = trans;
        // With a null config the focus stays unset, so such controllers must not use focusVector
        // or UpdateByPoint, which read focus and config.
        if (config != null)
        {
            // Equals position + forward × distance. For example, a camera at the origin with
            // identity rotation and distance 16 focuses on (0, 0, 16).
            Vector3 oldPos = trans.position - trans.rotation * new Vector3(0, 0, -config.distance);
            this.focus = new CameraFocus(oldPos);
        }
        this.config = config;
        this.ResetConfig();
    }

    public abstract void Update(int count, float deltaTime);

    public CameraConfig Config
    {
        get { return config; }
    }

    public Vector3 focusVector
    {
        get { return focus.CurrentPos; }
    }

    public void ResetConfig()
    {
        if (config != null)
        {
            distance = config.distance;
            rotation = config.rotation;
            // Applies the FOV only when the transform carries a camera component.
            if (transform != null && transform.camera != null) {
                transform.camera.fieldOfView = config.FOV;
            }
        }
    }

    public void ResetDistance()
    {
        if (config != null)
        {
            distance = config.distance;
        }
    }
    public void ResetRotate()
    {
        if (config != null)
        {
            rotation = config.rotation;
        }
    }
    /// <summary>
    /// Unlike ResetRotate, this also turns the transform at once instead of only changing the
    /// stored rotation.
    /// </summary>
    public void ResetRotateImmediate()
    {
        if (config != null)
        {
            rotation = config.rotation;
            transform.rotation = Quaternion.Euler(config.rotation);
        }
    }
    /// <summary>
    /// Replaces any running action without calling its ActionEnd, so the replaced action's callback
    /// does not run.
    /// </summary>
    public virtual void PlayAction(CameraAction action)
    {
        cameraAction = action;
    }

    public virtual void StopAction()
    {
        cameraAction = null;
    }

    /// <summary>
    /// The config offset is turned by the stored rotation before it is added, and the focus then
    /// updates toward that target. The camera position uses the transform's actual angles, not the
    /// stored rotation.
    /// </summary>
    protected void UpdateByPoint(int count, float deltaTime, Vector3 point)
    {
        focus.Target = point + Quaternion.Euler(rotation) * config.offset;
        focus.Update(count, deltaTime);
        Vector3 targetPos = focus.CalcCameraPosition(distance, transform.rotation.eulerAngles);
        transform.position = targetPos;
    }

    /// <summary>
    /// Replaces the focus outright, so the camera jumps at once instead of easing.
    /// </summary>
    public void ForceFocus(Vector3 vector)
    {
        focus = new CameraFocus(vector);
        Vector3 targetPos = focus.CalcCameraPosition(distance, transform.rotation.eulerAngles);
        transform.position = targetPos;
    }

    /// <summary>
    /// The inverse of the constructor's step: a point distance units behind targetPos along the
    /// camera's facing.
    /// </summary>
    public Vector3 GetConfigPosition(Vector3 targetPos)
    {
        return targetPos + transform.rotation * new Vector3(0, 0, -distance);
    }

    /// <summary>
    /// Starts at CameraConfig.ROTATE_SPEED_ANGLE; CameraActionTarget overwrites it while it runs.
    /// </summary>
    public float rotateSpeedAngle = CameraConfig.ROTATE_SPEED_ANGLE;
}
