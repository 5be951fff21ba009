/*
 * Animates the three "Face" children of a voice message icon while that message's voice is
 * playing. Every 0.3 seconds it shows one, then two, then three, then wraps around. Each frame it
 * compares its voice id with ChatController.playingVoiceID; whenever they differ, all three are
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;

class VoiceDynamicComp : MonoBehaviour
{

	private const float ChangeInterval = 0.3f;
	
	private float passedTime = 0;

	/// <summary>
	/// Starts at 3 so the first tick wraps to 1.
	/// </summary>
	private int mShowSpNum = 3;

	private List<GameObject> mVoiceSPs = new List<GameObject>();

	private int mVoiceID = -1;



	void Awake()
	{

		mVoiceSPs.Clear();
		for (int i = 1; i <= 3; i++)
		{
			GameObject go = GameUITools.FindChild(gameObject, "Face" + i);
			mVoiceSPs.Add(go);
		}

		Reset();
	}

	public void SetVoiceID(int id)
	{
		mVoiceID = id;
	}

	void OnStart()
	{
		Reset();
	}

	void Update()
	{
		if (mVoiceID != -1 && mVoiceID == ChatController.playingVoiceID)
		{

			passedTime += Time.deltaTime;
			if (passedTime >= ChangeInterval)
			{ //改变图标周期
				// Subtracting the interval keeps the leftover time, so uneven frame lengths do not
				// drift the cycle.
				passedTime -= ChangeInterval;

				mShowSpNum++;
				if (mShowSpNum > 3)
					mShowSpNum = 1;

				for (int i = 0; i < mVoiceSPs.Count; i++)
					if (mVoiceSPs[i] != null)
						mVoiceSPs[i].SetActive(i < mShowSpNum);
			}
		}
		else
		{
			// When not playing or when no id is set, all faces are shown again every frame.
			Reset();
		}
	}


	void OnEnable()
	{
		Reset();
	}

	void OnDisable()
	{
		Reset();
	}

	void OnDestroy()
	{
		// Only destruction clears the id back to -1.
		Reset(true);
	}

	public void Reset(bool isResetID = false)
	{
		for (int i = 0; i < mVoiceSPs.Count; i++)
			if (mVoiceSPs[i] != null)
				mVoiceSPs[i].SetActive(true);

		if (isResetID)
			mVoiceID = -1;
	}
}
