/*
 * Once per render tick, ray-casts the mouse position at the UI and caches the result for IsHitUI.
 * UICamera.lastHit is saved and restored, so this probe leaves it unchanged.
 */
using Interface.Base;
using UnityEngine;

/// <summary>
/// 输入检测，每帧记录触点是否落在UI上
/// </summary>
public class InputUtil : Singleton<InputUtil>, IRenderTick
{
    private bool mHitUI;

    public void Update(int count, float deltaTime)
    {
        RaycastHit lastHit = UICamera.lastHit;
        mHitUI = UICamera.Raycast(Input.mousePosition);
        UICamera.lastHit = lastHit;
    }

    public bool IsHitUI()
    {
        return mHitUI;
    }

    public float GetMouseScrollWheelAxis()
    {
        return Input.GetAxis("Mouse ScrollWheel");
    }
}
