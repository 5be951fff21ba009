/*
 * Runs a lazily created, scene-surviving pair of orthographic battle cameras and applies every
 * focus, zoom and move request to both of them. The main camera (depth 1, skybox clear, audio
 * listener, tagged MainCamera) gets a culling mask built through LayerConst from layers 31, 14 and
 * 8. The second camera has depth 2 and clears nothing, so it draws its layer-31 mask on top of the
 * main image. Every camera operation first calls engine.SetCurrentCamera(null, -1f) on a helper
 * and then issues its request. The stored cameraOrthographicSize is the shared zoom value that
 * later focus and move calls pass on.
 */
using UnityEngine;
using System;

public class BattleCamera : MonoBehaviour
{
	/// <summary>
	/// Zoom value shared by focus and move calls; it is written only by ShowBattleCamera and
	/// CameraZooming.
	/// </summary>
	public float cameraOrthographicSize;

	private static BattleCamera _inst;
	/// <summary>
	/// On first access this builds the host object and adds the component, and Unity runs Awake
	/// during AddComponent, so both cameras and helpers exist before the getter returns.
	/// </summary>
	public static BattleCamera inst{
		get{
			if (_inst == null) {
				GameObject go = new GameObject("Battle Camera");
				DontDestroyOnLoad(go);
				_inst = NGUITools.AddMissingComponent<BattleCamera>(go);
			}
			return _inst;
		}
	}


	private Camera mainCam;
	private CameraHelper mainCamHelper;
	private Camera dstbCam;
	private CameraHelper dstbCamHelper;

	void Awake()
	{
		InitMainCam();
		InitDstbCam();
	}

	void InitMainCam()
	{
		GameObject go = new GameObject("indestructible");
		go.tag = "MainCamera";
		go.transform.parent = transform;
		this.mainCam = NGUITools.AddMissingComponent<Camera>(go);
		NGUITools.AddMissingComponent<AudioListener>(go);
		this.mainCam.depth = 1;
		this.mainCam.clearFlags = CameraClearFlags.Skybox;
		this.mainCam.backgroundColor = Color.black;
		this.mainCam.orthographic = true;
		// The main camera's culling mask starts from L_Except(31); layer 14 is then removed from
		// it, and DelLayerMask removes layer 8.
		int mask = LayerConst.L_Except(31);
		this.mainCam.cullingMask = LayerConst.Del(mask, 14);
		LayerConst.DelLayerMask(mainCam, 8);

		this.mainCamHelper = NGUITools.AddMissingComponent<CameraHelper>(go);

	}

	void InitDstbCam()
	{
		GameObject go = new GameObject("destructible");
		go.transform.parent = transform;
		this.dstbCam = NGUITools.AddMissingComponent<Camera>(go);
		this.dstbCam.depth = 2;
		this.dstbCam.clearFlags = CameraClearFlags.Nothing;
		this.dstbCam.orthographic = true;
		this.dstbCam.cullingMask = LayerConst.L(31);
		this.dstbCamHelper = NGUITools.AddMissingComponent<CameraHelper>(go);
	}

	/// <summary>
	/// Shows or hides both battle cameras, toggles the shared CameraHelper.inst object to the
	/// opposite state, and re-aims at (0, 5, 0) with no rotation using the new size.
	/// </summary>
	public void ShowBattleCamera(bool isShow, float cameraSize = 5)
	{
		cameraOrthographicSize = cameraSize;
		mainCamHelper.gameObject.SetActive(isShow);
		dstbCamHelper.gameObject.SetActive(isShow);
		this.SetCameraFocus(new Vector3(0, 5, 0), Vector3.zero, this.cameraOrthographicSize);
		CameraHelper.inst.gameObject.SetActive(!isShow);
	}
	
	/// <summary>
	/// The same focus goes to both helpers so the overlay camera stays aligned with the main one; a
	/// missing helper is skipped.
	/// </summary>
	public void SetCameraFocus(Vector3 pos, Vector3 rot, float distance)
	{
		if (mainCamHelper != null)
		{
		    mainCamHelper.engine.SetCurrentCamera(null, -1f);
		    mainCamHelper.SetFocus(pos, rot, distance);
		}
		if (dstbCamHelper != null)
		{
		    dstbCamHelper.engine.SetCurrentCamera(null, -1f);
		    dstbCamHelper.SetFocus(pos, rot, distance);
		}
	}
	
	/// <summary>
	/// Reads the focus from the main helper only, and returns Vector3.zero if that helper is
	/// missing.
	/// </summary>
	public Vector3 GetLastFocus()
	{
		Vector3 v = Vector3.zero;
	    if (mainCamHelper != null)
	    {
	        v = mainCamHelper.focusCamera.Focus;
	    }
		return v;
	}
	
	public void ClearProcess()
	{
		if (mainCamHelper != null)
		{
			mainCamHelper.engine.SetCurrentCamera(null, -1f);
		}
		if (dstbCamHelper != null)
		{
			dstbCamHelper.engine.SetCurrentCamera(null, -1f);
		}
	}
	
	/// <summary>
	/// The new size is kept for later calls; for example, CameraZooming(7) followed by
	/// CameraMoving(p) ends up calling SetFocus(p, zero, 7) on each helper.
	/// </summary>
	public void CameraZooming(float axis)
	{
		this.cameraOrthographicSize = axis;
		if (mainCamHelper != null)
		{
		    mainCamHelper.engine.SetCurrentCamera(null, -1f);
		    mainCamHelper.SetZoom(this.cameraOrthographicSize);
		}
		if (dstbCamHelper != null)
		{
		    dstbCamHelper.engine.SetCurrentCamera(null, -1f);
		    dstbCamHelper.SetZoom(this.cameraOrthographicSize);
		}
	}
	
	public void CameraMoving(Vector3 dir)
	{
		this.SetCameraFocus(dir, Vector3.zero, this.cameraOrthographicSize);
	}

	/// <summary>
	/// Projects through the main camera only; mainCam is assigned in Awake.
	/// </summary>
	public Vector3 WorldToScreenPoint(Vector3 v3)
	{
		return this.mainCam.WorldToScreenPoint(v3);
	}
	
	/// <summary>
	/// Both helpers get the same target, speed, keepTime, current zoom and callbacks; the four null
	/// arguments are passed unchanged to DoMovePositionAction.
	/// </summary>
	public void DoMoveAction(Vector3 pos, Action updateCallBack = null, Func<Vector3?, Vector3> updateBeforeCallBack = null, float speed = 10f, float keepTime = 1f)
	{
		if (this.mainCamHelper != null)
		{
			this.mainCamHelper.engine.SetCurrentCamera(null, -1f);
			this.mainCamHelper.DoMovePositionAction(pos, speed, this.cameraOrthographicSize, keepTime, null, null, null, null, updateCallBack, updateBeforeCallBack);
		}
		if (this.dstbCamHelper != null)
		{
			this.dstbCamHelper.engine.SetCurrentCamera(null, -1f);
			this.dstbCamHelper.DoMovePositionAction(pos, speed, this.cameraOrthographicSize, keepTime, null, null, null, null, updateCallBack, updateBeforeCallBack);
		}
	}

	private GameObject focusTarget = null;
	private Action focusTargetUpdateCallBack;
}
