/*
 * Shows a full-screen scene-loading panel with a progress bar, a percentage label and a fox sprite
 * that both animates and slides with progress; LoadingView shows it and feeds it the eased
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
using Utils;

public class LoadingScenePanel:PopContainer {
	private LoginModel mLoginModel;
	public static bool showLoginPanel = true;
	const float FOX_START_X = -436;
	const float FOX_END_X = 460;
	UISprite mFox;
	UISprite mProgress;
	UIEffectDisplay mLoadingEffect;
	UITexture mEffectTexture;
	UILabel mProgressText;
	GameObject mBg;
	int _frameCount = 0;
	static ResourceManager _resourceManager;
	public static ResourceManager resourceManager{
		set{
			_resourceManager = value;
		}
	}
	public override void InjectOtherModels (List<IModel> modelsI)
	{
		mLoginModel = modelsI[0] as LoginModel;
	}
	public override int[] OtherModelId {
		get {
			return new int[]{5};
		}
	}
	/// <summary>
	/// Sets a fully opaque cover before base.ToShow; when hiding, it also hides the top widgets and
	/// the title view.
	/// </summary>
	protected override void ToShow ()
	{
		this.coverPanel.alpha = 1;
		isShowCoverPanel = true;
		base.ToShow ();
		if(isShowing)
		{
			// The loading effect plays only for an account login.
			if(mLoadingEffect!=null && mLoginModel!=null && mLoginModel.isAccountsLogin)
				mLoadingEffect.PlayEffect(11075,new Vector3(0,-0.01f,4.36f));
		}
		else
		{
			SetTopVisible(false);
			TitleView.SetVisible(false);
		}
	}

	protected override bool fullScreen {
		get {
			return true;
		}
	}

	public override void Dispose ()
	{
		base.Dispose ();
	}

	GameObject mTopRight;
	GameObject versionLable;
	private void SetTopVisible(bool isVisible)
	{
		if(versionLable!=null)	versionLable.SetActive(isVisible);
		if(mTopRight!=null)	mTopRight.SetActive(isVisible);
	}

	// Use this for initialization
	void Awake()
	{
		versionLable = Find("topLeft/version");
		mTopRight = Find("topRight");
		mBg = Find("bg");
		mProgressText = this.Find<UILabel>("fox/tipBg/proText");
		mFox = this.Find<UISprite>("fox");
		mProgress = this.Find<UISprite> ("progressBar/bar");
		mLoadingEffect = this.Find<UIEffectDisplay> ("effect");
		mLoadingEffect.gameObject.transform.localScale = new Vector3(1f,0.96f,1f);
		mEffectTexture = this.Find<UITexture> ("effect");
		Find<UILabel>("version").text = "版本号：" + Driver.VersionShow;
	}
	
	// Update is called once per frame
	void Update () {
		KeepFoxRunning ();
	}

	/// <summary>
	/// Advances the fox through the numbered sprites 1–8 once per frame, wrapping from 8 back to 1;
	/// a sprite name that is not a number leaves the sprite unchanged.
	/// </summary>
	void KeepFoxRunning()
	{
		if(mFox != null)
		{
				int frame = 0;
				if(int.TryParse(mFox.spriteName.Substring(0),out frame))
				{
					frame ++;
					if(frame > 8)
						frame = 1;
					mFox.spriteName = frame.ToString();
					mFox.MakePixelPerfect();
				}
		}
	}

	public void setLoadingProgress(float pro)
	{
		// Negative input is raised to 0. The label shows the floored percentage, for example 0.456
		// gives "45%", and anything above 0.999 shows "100%".
		if(pro<0) pro = 0;
		if(mProgress!=null) mProgress.fillAmount = pro;
		if(mEffectTexture!=null) mEffectTexture.fillAmount = pro;
		if(mProgressText!=null) mProgressText.text = Mathf.Floor(pro*100)+"%";
		if(pro>0.999) mProgressText.text = "100%";
		if(mFox!=null)
		{
			// The fox moves linearly between the two x constants; at pro 0.5 it sits at -436 + 896
			// × 0.5 = 12.
			mFox.transform.localPosition = new Vector3(FOX_START_X+(FOX_END_X-FOX_START_X)*pro,
				                                           mFox.transform.localPosition.y,
				                                           mFox.transform.localPosition.z);
		}
	}
}
