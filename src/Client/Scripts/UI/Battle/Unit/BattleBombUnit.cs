/*
 * Manages the visual model of a bomb carried by a launcher object. It parses a model id and scale,
 * loads the model asynchronously and parents it to the launcher, and turns the launcher to face
 * the flight direction. On launch end it hands the model back to the resource manager.
 */
using System;
using UnityEngine;
using Utils;

public class BattleBombUnit : ILaunchCarrier
{
	private GameObject launcher;
	private GameObject bomb;
	private bool visible = true;
	private int modelId = 11001;
	private Vector3 scale = new Vector3(1, 1, 1);

	public bool IsVisible()
	{
		return visible;
	}

	public void UpdateVisibleState(bool flag)
	{
		visible = flag;
	}

	/**
	 * 解析参数，idStr可能是一个数字，或者是 ID 或 缩放比例
	 */
	public void SetupModel(string idStr)
	{
		// "11001_2_2_1" gives id 11001 and scale (2,2,1). "11001_2" gives only the id, because
		// scale needs all four parts. int.Parse throws on a non-numeric first part.
		var strs = idStr.Split('_');
		modelId = 0;
		scale = new Vector3(1, 1, 1);
		if (strs.Length > 0)
		{
			modelId = int.Parse(strs[0]);
		}
		if (strs.Length > 3)
		{
			scale = new Vector3(float.Parse(strs[1]), float.Parse(strs[2]), float.Parse(strs[3]));
		}
	}

	public GameObject GetCarrier()
	{
		return null;
	}

	/**
	 * 飞行状态变化时通知，x,y为飞行方向
	 */
	public void OnFlying(float x, float y)
	{
		if (bomb != null && launcher != null)
		{
			InitBombDir(x);
			// 57.295776 is 180/π, which converts radians to degrees. For x = -1, y = 0 the angle
			// is 180, and with rightDir = 1 r becomes 0.
			var r = 57.295776f * Mathf.Atan2(y, x); 
			r = r - 180 * rightDir;//炸弹朝左时矫正180度
			launcher.transform.localEulerAngles = new Vector3(0, 0, r);
		}
	}

	/**
	 * 开始发射伊始
	 */
	public void OnLaunch(GameObject l)
	{
		launcher = l;
		if (visible)
		{
			// The load may finish after OnLaunchEnd has cleared launcher; in that case the model
			// goes straight back to the resource manager.
			Manager.Instance.resourceManager.GetItem(modelId, go =>
			{
				if (launcher != null)
				{
					go.transform.parent = launcher.transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = scale;
					go.SetActive(true);
					bomb = go;
				}
				else
				{
					go.transform.localScale = new Vector3(1, 1, 1);
					Manager.Instance.resourceManager.ReturnItem(modelId, go);
				}
			});
		}
	}

	/**
	 * 发射结束，撞到东西了
	 */
	public void OnLaunchEnd()
	{
		// Cleared first so that a still-pending load callback returns its model instead of
		// attaching it.
		launcher = null;
		if (bomb != null)
		{
			bomb.transform.localScale = new Vector3(1, 1, 1);
			bomb.SetActive(false);
			Manager.Instance.resourceManager.ReturnItem(modelId, bomb);
		}
	}

	private bool isInited = false;
	private int rightDir = 0;
	public void InitBombDir(float x)
	{
		// Facing is decided on the first call only, and nothing in this class clears isInited, so
		// later direction changes do not re-flip the model.
		if (!isInited)
		{
			isInited = true;
			if (x < 0)
			{
				rightDir = 1;
				// A 180° turn about Y mirrors the model horizontally.
				bomb.transform.localEulerAngles = new Vector3(0, 180, 0);
			}
			else
			{
				rightDir = 0;
				bomb.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
		}
	}
}
