/*
 * Drives audio playback from the sound model on every tick. The first time a SoundInfo in the
 * model's list plays, its sound is loaded through the resource manager and the resulting
 * AudioSource is kept in a map. Later changes to the info's state, mute or volume reach that
 * source through event handlers. Stopped sounds leave the list, get their original volume back and
 * are handed back to the resource manager, which destroys them when they are flagged to kill. Each
 * tick also eases the model's background volume toward the lowest ducking level asked for by any
 * playing sound, and map or battle events switch the background music to the current map's track.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class SoundController : IController, IModelInjection ,IDisposable, IManagerInjection, ITick
{
	/// <summary>
	/// Default multiplier on the speed at which the background volume is restored; Update puts the
	/// field back to this value once the volume is back at full.
	/// </summary>
	private const float DefautAdjustBgEaseIn = 1f;
	
	private Manager manager;
	private UISoundListener listener;
	/// <summary>
	/// Live AudioSource for each SoundInfo whose load has finished; a sound that is in the model's
	/// list but not here is either still loading or not yet requested.
	/// </summary>
	private Dictionary<SoundInfo, AudioSource> audios;
	/// <summary>
	/// Original volume for each sound id, taken from the first source loaded for it; per-sound
	/// volume is applied as a factor on it, and it is written back before a source is returned.
	/// </summary>
	private Dictionary<int, float> volumns;
	private SoundModel mSoundModel;
	private SceneModel mSceneModel;
	private BattleModel mBattleModel;
	/// <summary>
	/// Restore-speed factor taken from the latest ducking sound seen in Update; it is used only
	/// while the background volume climbs back to 1.
	/// </summary>
	private float adjustBgEaseIn = DefautAdjustBgEaseIn;
	
	public SoundController()
	{
		audios = new Dictionary<SoundInfo, AudioSource>();
		volumns = new Dictionary<int, float>();
	}

	#region for IModelInjection

	public void InjectModel(IModel modelI)
	{
		mSoundModel = modelI as SoundModel;
	}

	public int ModelId
	{
		get { return (int)ModelType.SoundModel; }
	}

	public int[] OtherModelId
	{
		get { return new []{ (int)ModelType.SceneModel, (int)ModelType.BattleModel }; }
	}

	public void InjectOtherModels(List<IModel> modelsI)
	{
		if (modelsI != null)
		{
			// Indexes follow the order in OtherModelId: 0 is the scene model and 1 is the battle
			// model.
			mSceneModel = modelsI[0] as SceneModel;
			mBattleModel = modelsI[1] as BattleModel;
		}
	}
	
	public void Dispose()
	{
		// Undoes the two background-music subscriptions made in InjectManager.
		if (mSceneModel != null)
		{
			mSceneModel.RemoveEventListener("MapChange", UpdateSceneBG);
		}
		if (mBattleModel != null)
		{
			mBattleModel.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_IS_IN_BATTLE, UpdateSceneBG);
		}
	}
	
	#endregion

	#region InjectManager implementation

	public void InjectManager(IManager managerI)
	{
		manager = managerI as Manager;
		// Registers this controller for per-frame Update calls. The map and battle listeners below
		// are added only if InjectOtherModels has already set those models.
		manager.tickManager.AddTick(this);
		
		if (mSceneModel != null)
		{
			mSceneModel.AddEventListener("MapChange", UpdateSceneBG);
		}
		if (mBattleModel != null)
		{
			mBattleModel.AddEventListener(BattleModelEvent.EVENT_BATTLE_IS_IN_BATTLE, UpdateSceneBG);
		}
		
		TryListenUISound();
	}
	
	/// <summary>
	/// UpdateSceneBG
	/// </summary>
	/// <param name="e"></param>
	private void UpdateSceneBG(IEvent e)
	{
		if(mSceneModel != null)
		{
			// Looks up the template for the scene model's current map and asks the sound model to
			// play that map's track as a looping sound; the sound model's PlayBgmIfDifferent
			// receives the request.
			MapTemplate mapTemplate = TemplateManager.inst.GetTemplate<MapTemplate>(mSceneModel.mapId);
			if(mapTemplate != null)
			{
				int bgSoundId = mapTemplate.bgm;
				mSoundModel.PlayBgmIfDifferent(new SoundInfo(bgSoundId, true, SoundState.Play));
			}
		}
	}
	
	/// <summary>
	/// TryListenUISound
	/// </summary>
	private void TryListenUISound()
	{
		// Reuses a GameObject with this name if one already exists and adds the listener component
		// only if it is missing. The object is kept across scene loads, and the null check means
		// this runs once per controller.
		if (this.listener == null)
		{
			string go_name = "SoundModel_SoundListener";
			GameObject go = GameObject.Find(go_name);
			if (go == null)
			{
				go = new GameObject(go_name);
			}
			listener = NGUITools.AddMissingComponent<UISoundListener>(go);
			UnityEngine.Object.DontDestroyOnLoad(listener.gameObject);
		}
	} 

	#endregion

	#region private functions

	private void LoadSound(SoundInfo info)
	{
		// Marks the info as loading so that Update does not request it again on later frames while
		// the resource manager's callback is pending.
		info.loading = true;
		manager.resourceManager.GetSound(info.id, (GameObject go) =>
           {
             info.loading = false;
             go.SetActive(true);
             AudioSource audio = go.GetComponent<AudioSource>();
             // Records the source's own volume as the base only on the first load of an id; later
             // loads of the same id reuse that stored value.
             if (!volumns.ContainsKey(info.id))
             {
                 volumns[info.id] = audio.volume;
             }
             audio.loop = info.loop;
             audios[info] = audio;
             // Timing restarts when the audio arrives, so Update's duration check counts playing
             // time from here rather than from the request.
             info.time = 0f;
             info.duration = audio.clip.length;
             info.Audio = audio;

             // Subscribes to the info's change events, then applies its current state, mute and
             // volume once, so that changes made while the sound was loading still take effect.
             info.AddEventListener("sound_state_change", SoundStateChangeHandler);
             info.AddEventListener("sound_mute_change", SoundMuteChangeHandler);
             info.AddEventListener("sound_volumn_change", SoundVolumnChangeHandler);
             ChangeSoundState(info);
             ChangeSoundMute(info);
             ChangeSoundVolumn(info);
           });

	}

	private void RemoveSound(SoundInfo info)
	{
		AudioSource audio = audios[info];
		// Stops the source and writes back the base volume before handing the GameObject back to
		// the resource manager; when kill is set, that id's resource is destroyed as well.
		audio.Stop();
		audio.volume = volumns[info.id];

		audios.Remove(info);
        
		manager.resourceManager.ReturnSound(info.id, audio.gameObject);
		if (info.kill)
		{
			manager.resourceManager.DestroySound(info.id);
		}

		info.RemoveEventListener("sound_state_change", SoundStateChangeHandler);
		info.RemoveEventListener("sound_mute_change", SoundMuteChangeHandler);
		info.RemoveEventListener("sound_volumn_change", SoundVolumnChangeHandler);
	}

	private void SoundVolumnChangeHandler(IEvent e)
	{
		SoundInfo info = e.target as SoundInfo;
		ChangeSoundVolumn(info);
	}

	private void ChangeSoundVolumn(SoundInfo info)
	{
		if (audios.ContainsKey(info))
		{
			AudioSource audio = audios[info];
			// Example: a base volume of 0.8 with info.volumn 0.5 gives 0.4.
			audio.volume = volumns[info.id] * info.volumn;
		}
	}

	private void SoundStateChangeHandler(IEvent e)
	{
		SoundInfo info = e.target as SoundInfo;
		ChangeSoundState(info);
	}

	private void ChangeSoundState(SoundInfo info)
	{
		// Play and Pause act only when the source isn't already in that state, so Update can call
		// this every frame without restarting playback; Stop is applied every time.
		var audio = audios.ContainsKey(info) ? audios[info] : null;

		if (audio != null)
		{
			switch (info.state)
			{
				case SoundState.Play:
					if (!audio.isPlaying)
					{
						audio.Play();
					}
					break;
				case SoundState.Pause:
					if (audio.isPlaying)
					{
						audio.Pause();
					}
					break;
				case SoundState.Stop:
					audio.Stop();
					break;
			}
		}
	}

	private void SoundMuteChangeHandler(IEvent e)
	{
		SoundInfo info = e.target as SoundInfo;
		ChangeSoundMute(info);
	}

	private void ChangeSoundMute(SoundInfo info)
	{
		AudioSource audio = audios[info];
		if (audio != null)
		{
			audio.mute = info.mute;
		}
	}

	public void Update(int count, float deltaTime)
	{
		List<SoundInfo> entitys = mSoundModel.soundList;
		float adjustBgVolumn = 1f;

		// Walks the list backwards because stopped entries are removed by index during the loop.
		for (int i = entitys.Count - 1; i >= 0; i--)
		{
			SoundInfo info = entitys[i];
            info.time += deltaTime;
			switch (info.state)
			{
				case SoundState.Play:
                    // Tracks the lowest ducking level among playing sounds. Because it starts at
                    // 1, values above 1 never raise the background. The ease-in of that sound is
                    // kept in the field for the restore phase.
                    if (adjustBgVolumn > info.adjustBgVolumn)
                    {
                        adjustBgVolumn = info.adjustBgVolumn;
                        adjustBgEaseIn = info.adjustBgEaseIn;
                    }
                    
                    // A non-looping sound whose elapsed time has reached its clip length is marked
                    // stopped here; it is removed on a later tick through the Stop branch.
                    if (!info.loop && info.duration > 0 && info.time >= info.duration)
                    {
                        info.state = SoundState.Stop;
                    }
                    else
                    {
                        if (!audios.ContainsKey(info))
                        {
                            if (!info.loading)
                            {
                                LoadSound(info);
                            }
                        }
                        else
                        {
                            ChangeSoundState(info);
                        }
                    }

					if (info.easing)
					{
						info.EaseTick(deltaTime);
					}
					break;
				case SoundState.Pause:
					ChangeSoundState(info);
					break;
				case SoundState.Stop:
					// Only sounds with a registered source are removed. A stopped sound that is
					// still loading stays in the list until its load callback registers the
					// source.
					if (audios.ContainsKey(info))
					{
						entitys.RemoveAt(i);
						// If the removed sound was the current background, the model's background
						// is cleared.
						if (mSoundModel.bg != null && mSoundModel.bg.Equals(info))
						{
							mSoundModel.PlayBg(null);
						}
						RemoveSound(info);
					}
					break;
			}
		}

        adjustBgVolumn = Mathf.Max(adjustBgVolumn, 0);
        // Gaps smaller than 0.01 are ignored. Lerp covers deltaTime*3 of the remaining gap: at
        // deltaTime 0.02, going from 1 toward 0.5 gives t 0.06 and a new value of 0.97. Only a
        // return to 1 also multiplies t by the stored ease-in factor.
        if (Mathf.Abs(adjustBgVolumn - mSoundModel.bgAdjustVolumn) > 0.01f)
        { 
            if (Mathf.Approximately(adjustBgVolumn, 1f))
                mSoundModel.bgAdjustVolumn = Mathf.Lerp(mSoundModel.bgAdjustVolumn, adjustBgVolumn, deltaTime * 3 * adjustBgEaseIn);
            else
                mSoundModel.bgAdjustVolumn = Mathf.Lerp(mSoundModel.bgAdjustVolumn, adjustBgVolumn, deltaTime * 3);
        }
        else
        {
            // Once the background is back at full, the restore factor returns to its default.
            if (Mathf.Approximately(adjustBgVolumn, 1f)) adjustBgEaseIn = 1f;
        }
	}

	#endregion
}
