/*
 * A launched carrier object with visibility, launch, in-flight position and launch-end callbacks.
 */
using UnityEngine;

public interface ILaunchCarrier
{
    bool IsVisible();
    GameObject GetCarrier();
    void OnFlying(float x, float y);
    void OnLaunch(GameObject launcher);
    void OnLaunchEnd();
}
