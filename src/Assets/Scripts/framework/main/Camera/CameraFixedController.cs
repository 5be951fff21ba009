/*
 * A controller with no config and an empty Update, so it never moves the camera.
 */
using UnityEngine;

public class CameraFixedController : CameraBaseController
{
	public CameraFixedController(Transform trans):base(trans, null)
	{
		
	}

    public override void Update(int count, float deltaTime)
    {
        
    }
}
