/*
 * Hosts the scene-loading panel and a small message panel. Each frame it shows the scene panel
 * while resources or the login loading are in progress (unless the battle loading view is showing)
 * and eases the displayed progress toward the real value. ShowLoadingView toggles the message
 * panel, with an optional auto-close timer.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;

public class LoadingView : PopContainer
{
	const float MICRO_DELTA = 0.005f;
	const float MIN_DELTA = 0.011f;
	const float NORMAL_DELTA = 0.022f;
	const float MIDDLE_DELTA = 0.044f;
	const float TOP_DELTA = 0.066f;
	const float MAX_DELTA = 0.088f;
	const float SUPER_DELTA = 0.111f;
	const float HYPER_DELTA = 0.133f;
	const float HUGE_DELTA = 0.2f;
	/// <summary>
	/// Assigned by SystemController.InjectManager; while it is null, Update keeps the scene panel
	/// hidden.
	/// </summary>
	public static Utils.ResourceManager resourceManager;
	public static LoadingView ins;
	public LoadingScenePanel loadScenePanel;
	private LoadingViewPanel loadViewPanel;
	
	int timerId;
	private bool hasInitialize = false;
	
	void Awake ()
	{
		loadScenePanel = this.FindChild<LoadingScenePanel> ("loadScenePanel");
		loadScenePanel.parent = GameUITools.message.gameObject;
		loadScenePanel.gameObject.SetActive (false);
		
		loadViewPanel = this.FindChild<LoadingViewPanel> ("loadViewPanel");
		loadViewPanel.parent = GameUITools.message.gameObject;
		loadViewPanel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Eased progress value; -1 means it has not been seeded yet, and it is reset to -1 whenever
	/// loading ends.
	/// </summary>
	private float distance = -1;
	void Update ()
	{
		bool isBattleLoading = BattleMultiLoadingView.instance != null && BattleMultiLoadingView.instance.isShowing;
		bool isShowLoginLoading = mLoginModel != null && mLoginModel.isShowLoginLoading;

		if (resourceManager != null && (resourceManager.isLoading || isShowLoginLoading) && !isBattleLoading) {
			loadScenePanel.Show (true);
			// The value shown is the eased distance from the previous frame, scaled by 1.2 and
			// capped at 0.995, so the bar reaches 100% only after loading ends.
			loadScenePanel.setLoadingProgress (Mathf.Min(0.995f, this.distance * 1.2f));
			// During login loading, half of the resource progress is subtracted and the result is
			// clamped at 0.
			float realDistance = isShowLoginLoading ? resourceManager.loadingProgress - 0.5f : resourceManager.loadingProgress;
			realDistance = Mathf.Max (0, realDistance);
			if (distance < 0)
				distance = realDistance;
			// The step size depends on how far distance is ahead of (positive) or behind
			// (negative) the real value, and distance still grows slightly even when it is far
			// ahead. For example, distance 0.3 with real 0.5 gives a delta of -0.2, so MAX_DELTA
			// is added, producing 0.388.
			float delta = distance - realDistance;
			if (delta >= 0.33) {
				distance += MICRO_DELTA;
			} else if (delta >= 0.22 && delta < 0.33) {
				distance += MIN_DELTA;
			} else if (delta >= 0.11 && delta < 0.22) {
				distance += NORMAL_DELTA;
			} else if (delta >= 0 && delta < 0.11) {
				distance += MIDDLE_DELTA;
			} else if (delta >= -0.1 && delta < 0) {
				distance += TOP_DELTA;
			} else if (delta >= -0.22 && delta < -0.1) {
				distance += MAX_DELTA;
			} else if (delta >= -0.55 && delta < -0.22) {
				distance += SUPER_DELTA;
			} else if (delta >= -0.77 && delta < -0.55) {
				distance += HYPER_DELTA;
			} else {
				distance += HUGE_DELTA;
			}
		} else {
			distance = -1;
			loadScenePanel.setLoadingProgress (1);

			if (!hasInitialize) {
				hasInitialize = true;
			}
			if (loadScenePanel.isShowing)
				loadScenePanel.Show (false);
		}
	}
	
	/// <summary>
	/// Shows the loading view.
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	/// <param name="text">Text shown on the panel.</param>
	/// <param name="autoCloseTime">Auto close time.</param>
	public static void ShowLoadingView (bool isShow, string text = "加载中", float autoCloseTime = 0)
	{
		// Any pending auto-close timer is cancelled first, so repeated calls do not close a newer
		// panel early; nothing happens until ins has been set.
		if (ins != null) {
			if (ins.timerId > 0) 
				TimerUtils.ins.DelTask (ins.timerId);
		
			ins.loadViewPanel.ShowPanel (isShow);
			if (isShow) {
				ins.loadViewPanel.lab.text = text;
				if (autoCloseTime > 0) {
					// One-shot task that hides the panel after autoCloseTime seconds.
					ins.timerId = TimerUtils.ins.AddTask (autoCloseTime, () => {
			
						if (ins != null)
							ins.loadViewPanel.ShowPanel (false);
					}, 1);
				}
			}
		}
	}

	public override int[] OtherModelId {
		get {
			return new int[]{5};
		}
	}
	
	private LoginModel mLoginModel;
	public override void InjectOtherModels (List<IModel> modelsI)
	{
		mLoginModel = modelsI [0] as LoginModel;
	}
}
