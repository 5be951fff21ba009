/*
 * Places a Unity camera from a focus point, a rotation and a distance. CameraEngine changes these
 * fields and then calls UpdateCamera once per frame to apply them to the transform.
 */
using UnityEngine;

public class FocusCamera : MonoBehaviour
{
    public float FieldOfView
    {
        get
        {
            return camera.fieldOfView;
        }
        set
        {
            camera.fieldOfView = value;
            // A field of view of zero switches the camera to orthographic projection.
            camera.isOrthoGraphic = Mathf.Approximately(value, 0);
        }
    }

    public float distance;
    public Quaternion rotation;
    public Vector3 Focus;

    public bool updateOption = true;

    public Vector3 CameraPosition
    {
        get
        {
            // In orthographic mode the camera sits a fixed 30 units back, because distance is used
            // as orthographicSize instead.
            return Focus + rotation * new Vector3(0, 0, camera.orthographic ? -30 : -distance);
        }
    }

    public void UpdateCamera(int count, float deltaTime)
    {
        if (!updateOption) return;
        
        transform.rotation = rotation;
        transform.position = CameraPosition;

        if (camera.orthographic)
        {
            camera.orthographicSize = distance;
        }
    }
}
