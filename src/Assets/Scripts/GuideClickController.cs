/*
 * Completes the current guide when a press starts and ends on its target. LateUpdate stores the
 * hovered object while it is pressed, and once it is released GuideClickHandle matches its scene
 * path against panelName and targetName.
 */
using UnityEngine;
using System;

public class GuideClickController : MonoBehaviour {
	public string panelName = "";
	public string targetName = "";
	public GuideModel guideModel = null;
	public Action callBack;

    public GameObject current;

	/// <summary>
	/// Builds the path from the root down, e.g. Btn under Panel under UIRoot gives
	/// UIRoot/Panel/Btn.
	/// </summary>
	private string GetHierarchy(GameObject obj)
	{
		if (obj == null) return "";
		string path = obj.name;
		while (obj.transform.parent != null)
		{
			obj = obj.transform.parent.gameObject;
			path = obj.name + "/" + path;
		}
		return path;
	}

    public void GuideClickHandle(bool needPressed)
    {
        GameObject go = UICamera.hoveredObject;

        if (go != null && null != guideModel)
        {
            // Proceeds on release, or mid-press when needPressed is set; current is cleared
            // afterwards.
            if (!UICamera.IsPressed(go) || (UICamera.IsPressed(go) && needPressed))
            {
                if (current == go && current != null)
                {
                    string hierarchy = GetHierarchy(current);
                    // These are substring tests, so either name may match any part of the path.
                    if (hierarchy.Contains(panelName) && hierarchy.Contains(targetName) && guideModel.GuideVisible)
                    {
                        DebugUtil.Log("引导目前被点击: 引导完成");
                        guideModel.CurrentGuideComplete(false, false);
                    }
                }
                current = null;
            }
        }
    }

	void LateUpdate()
	{
        GameObject go = UICamera.hoveredObject;

        if (go != null && null != guideModel)
        {
            if (UICamera.IsPressed(go))
            {
                current = go;
            }
            else
            {
                GuideClickHandle(false);
            }
        }
        else
        {
            current = null;
        }
	}
}
