/*
 * Drives a camera transform from a focus object. Update sets the rotation from Euler angles and
 * places the camera distance units back along the rotated -Z axis from the focus point.
 */
using UnityEngine;

public class CameraCtrlByFocus
{
    public Transform transform;
    public CameraFocusBase focus;
    public float distance;
    public Vector3 rotation;

    public CameraCtrlByFocus(Transform cameraTrans, ISceneRole role)
    {
        transform = cameraTrans;
        SetFocus(role);
    }
    public CameraCtrlByFocus(Transform cameraTrans, Vector3 position)
    {
        transform = cameraTrans;
        SetFocus(position);
    }

    /// <summary>
    /// Replaces the current focus; offset is added to the followed point.
    /// </summary>
    public void SetFocus(ISceneRole role, Vector3 offset = new Vector3())
    {
        focus = new CameraRoleFocus(role) { offset = offset };
    }
    public void SetFocus(Vector3 position, Vector3 offset = new Vector3())
    {
        focus = new CameraPosFocus(position) { offset = offset };
    }
    /// <summary>
    /// Freezes a role focus at the role's current point so later updates stop following the role. A
    /// position focus is returned as it is.
    /// </summary>
    public CameraPosFocus ConvertToPosFocus()
    {
        CameraPosFocus posFocus = focus.ConvertToPosFocus();
        focus = posFocus;
        return posFocus;
    }

    public void Update(int count, float delta)
    {
        transform.rotation = Quaternion.Euler(rotation);
        transform.position = focus.CalcCameraPosition(distance, rotation);
    }
}
