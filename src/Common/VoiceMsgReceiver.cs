/*
 * Receives string messages named by its private methods and forwards each to its public delegate
 * when one is set. Recognized text is accumulated across OnVoiceText calls, reset by OnVoiceBegin
 * and delivered whole by OnVoiceEnd, which ignores its own argument.
 */
using UnityEngine;

public class VoiceMsgReceiver : MonoBehaviour
{
    public delegate void VoiceDelegate(string value);
	public VoiceDelegate onVoiceBegin;
    public VoiceDelegate onVoiceEnd;
    public VoiceDelegate onVolumeChanged;
    public VoiceDelegate onVoiceError;

    public VoiceDelegate onPlayAudioComplete;

	private string mVoiceText;

	void OnVoiceBegin(string arg)
	{
		mVoiceText = "";
		if(onVoiceBegin != null)
		{
			onVoiceBegin(arg);
		}	
	}

	void OnVoiceText(string text)
	{
		// If OnVoiceText arrives before any OnVoiceBegin, concatenating with null yields just the
		// text.
		mVoiceText = mVoiceText + text;
	}

    void OnVoiceEnd(string path)
    {
        if (onVoiceEnd != null)
            onVoiceEnd(mVoiceText);
    }

    void OnVolumeChanged(string value)
    {
        if (onVolumeChanged != null)
            onVolumeChanged(value);
    }
    void OnVoiceError(string errorCode)
    {
        if (onVoiceError != null)
            onVoiceError(errorCode);
    } 
    void OnPlayAudioComplete(string value)
    {
        if (onPlayAudioComplete != null)
            onPlayAudioComplete(value);
    }
}
