/*
 * Supplies the point a camera looks at. A subclass gives a base point, offset is added to it, and
 * CalcCameraPosition steps distance units back along the rotated -Z axis. A fixed-position focus
 * and a role-following focus are given here, and converting either one yields a fixed focus.
 */
using UnityEngine;

public abstract class CameraFocusBase
{
    public Vector3 offset { get; set; }

    public Vector3 focusPos
    {
        get
        {
            return position + offset;
        }
    }

    public abstract Vector3 position { get; }

    public Vector3 CalcCameraPosition(float distance, Vector3 rotation)
    {
        // For example, focusPos (1,2,3), rotation zero and distance 10 give the camera position
        // (1,2,-7).
        return focusPos + Quaternion.Euler(rotation) * new Vector3(0, 0, -distance);
    }

    public abstract CameraPosFocus ConvertToPosFocus();
}

public class CameraPosFocus : CameraFocusBase
{
    public Vector3 Position;

    public CameraPosFocus(Vector3 position)
    {
        this.Position = position;
    }

    #region override CameraFocusBase

    public override Vector3 position
    {
        get { return Position; }
    }

    public override CameraPosFocus ConvertToPosFocus()
    {
        return this;
    }

    #endregion
}

public class CameraRoleFocus : CameraFocusBase
{
    public ISceneRole Role { get; private set; }


    public CameraRoleFocus(ISceneRole role)
    {
        this.Role = role;
    }

    #region override CameraFocusBase

    public override Vector3 position
    {
        get
        {
            // Aims at half the role's physical height above its position, read fresh on every
            // access.
            return Role.position + new Vector3(0, Role.phyxUnit.height / 2, 0);
        }
    }

    public override CameraPosFocus ConvertToPosFocus()
    {
        // The new focus keeps only the base point and starts with a zero offset.
        return new CameraPosFocus(position);
    }

    #endregion
}
