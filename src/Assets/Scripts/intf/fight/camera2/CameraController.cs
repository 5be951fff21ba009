/*
 * Eases a focus point toward a target point and places the camera from it. Set Target, then call
 * Update each frame to move the current point, then call CalcCameraPosition to put the camera
 * distance units behind that point.
 */
using UnityEngine;

public class CameraFocus
{
    public const float DEFAULT_SPEED = 6f;
	Vector3 targetPosition;
	Vector3 currentPosition;

    public float PosSpeed { get; set; }

    public Vector3 Target
    {
        get { return targetPosition; }
        set { targetPosition = value; }
    }
    public Vector3 CurrentPos
    {
        get { return currentPosition; }
    }

	public CameraFocus(Vector3 currentPosition)
	{
		this.currentPosition = currentPosition;
        PosSpeed =DEFAULT_SPEED;
	}

	public void Update (int count, float deltaTime)
	{
		// The Lerp factor is PosSpeed * deltaTime. For example, 6 * 0.016 ≈ 0.1 closes about a
		// tenth of the remaining gap per frame, and a factor of 1 or more lands on the target.
		currentPosition = Vector3.Lerp (currentPosition, targetPosition, PosSpeed * deltaTime);
	}

	public Vector3 CalcCameraPosition (float distance, Vector3 rotation)
	{
        return currentPosition + Quaternion.Euler(rotation) * new Vector3(0, 0, -distance);
	}
}
