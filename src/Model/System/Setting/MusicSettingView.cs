/*
 * Binds the volume sliders and mute toggles of the music settings panel to SoundModel and
 * ChatModel. Awake finds the five widgets by name and adds a SynSliderValueWithCurser to each
 * slider. InjectOtherModels then stores the models and runs init, which copies the current values
 * into the widgets and registers change handlers. Moving a slider writes the volume to its model
 * at once, and ending a drag also passes the value to ChatModel.SetVolumeSetState. Each toggle
 * writes its mute flag and saves its state through SystemSettingModel.SetSystemSetState.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicSettingView : MonoBehaviour
{
    private UISlider mMusicSlider;
    private UISlider mSoundEffectSlider;
    private UISlider mVoiceMessageSlider;

    private UIToggle mMusicToggle;
    private UIToggle mSoundEffectToggle;

    private SoundModel mSoundModel;
    private ChatModel mChatModel;

    /// <summary>
    /// Values 0, 1 and 2 identify the slider in ChatModel.SetVolumeSetState calls.
    /// </summary>
    public enum sliderConst
    {
        MUSIC,
        SOUND_EFFECT,
        VOICE_MESSAGE
    }

    public void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        // Index 0 of the list is not read. The sound model must be at index 1 and the chat model
        // at index 2.
        mSoundModel = modelsI[1] as SoundModel;
        mChatModel = modelsI[2] as ChatModel;

        // init uses the widgets found in Awake, so Awake has to have run first. Each call to
        // InjectOtherModels adds another set of change handlers.
        init();
    }

    void Awake()
    {
        mMusicToggle = GameUITools.FindByName(gameObject, "", "musicCheckBox")
                                  .AddMissingComponent<UIToggle>();

        mSoundEffectToggle = GameUITools.FindByName(gameObject, "", "soundEffectCheckBox")
                                        .AddMissingComponent<UIToggle>();

        mMusicSlider = GameUITools.FindByName(gameObject, "", "musicSlider")
                                  .AddMissingComponent<UISlider>();

        mSoundEffectSlider = GameUITools.FindByName(gameObject, "", "soundEffectSlider")
                                        .AddMissingComponent<UISlider>();

        mVoiceMessageSlider = GameUITools.FindByName(gameObject, "", "voiceMessageSlider")
                                         .AddMissingComponent<UISlider>();

        mMusicSlider.gameObject.AddMissingComponent<SynSliderValueWithCurser>();

        mSoundEffectSlider.gameObject.AddMissingComponent<SynSliderValueWithCurser>();

        mVoiceMessageSlider.gameObject.AddMissingComponent<SynSliderValueWithCurser>();

    }

    private void init() 
    {
        initSliders();
        initToggles();
    }

    private void initSliders() 
    {

        mMusicSlider.value = mSoundModel.bgVolumn;
        mSoundEffectSlider.value = mSoundModel.exVolumn;
        mVoiceMessageSlider.value = mChatModel.VoiceVolume;

        // onChange writes the volume on every change of value, while the onDragFinished handlers
        // below pass the value on only once a drag ends.
        mMusicSlider.onChange.Add(new EventDelegate(delegate() 
        {
            mSoundModel.bgVolumn = mMusicSlider.value;
        }));

        mSoundEffectSlider.onChange.Add(new EventDelegate(delegate() 
        {
            mSoundModel.exVolumn = mSoundEffectSlider.value;
        }));

        mVoiceMessageSlider.onChange.Add(new EventDelegate(delegate()
        {
            mChatModel.VoiceVolume = mVoiceMessageSlider.value;
        }));

        mMusicSlider.onDragFinished = delegate() 
        {
            ChatModel.SetVolumeSetState((int)MusicSettingView.sliderConst.MUSIC, mMusicSlider.value);
        };

        mSoundEffectSlider.onDragFinished = delegate() 
        {
            ChatModel.SetVolumeSetState((int)MusicSettingView.sliderConst.SOUND_EFFECT, mSoundEffectSlider.value);
        };

        mVoiceMessageSlider.onDragFinished = delegate() 
        {
            ChatModel.SetVolumeSetState((int)MusicSettingView.sliderConst.VOICE_MESSAGE, mVoiceMessageSlider.value);
        };

    }

    private void initToggles() 
    {
        // A toggle that is on means the sound plays, so each toggle holds the inverse of the
        // model's mute flag. The state saved is the toggle value, not the mute flag.
        mMusicToggle.value = !mSoundModel.bgMute;
        mSoundEffectToggle.value = !mSoundModel.exMute;

        mMusicToggle.onChange.Add(new EventDelegate(delegate() 
        {
            mSoundModel.bgMute = !mMusicToggle.value;
            SystemSettingModel.SetSystemSetState("SystemVoiceSet_BG", mMusicToggle.value);
        }));

        mSoundEffectToggle.onChange.Add(new EventDelegate(delegate() 
        {
            mSoundModel.exMute = !mSoundEffectToggle.value;
            SystemSettingModel.SetSystemSetState("SystemVoiceSet_EFFECT", mSoundEffectToggle.value);
        }));
    }
}
