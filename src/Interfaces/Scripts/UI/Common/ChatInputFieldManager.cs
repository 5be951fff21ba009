/*
 * Lazily created singleton, kept across scene loads, that remembers which ChatInputField opened
 * the Android input method. It routes the native callbacks OnSubmit, OnSend and OnHideText back to
 * that field. OpenInputMethod must run first, since every callback does nothing while no field is
 * stored.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using pb;

public class ChatInputFieldManager : MonoBehaviour 
{
	private ChatInputField mCurInputField;

	private static ChatInputFieldManager mInstance;
	
	private ChatInputFieldManager() { 
	
	}
	
	public static ChatInputFieldManager inst { 
		get {
			// First access creates a GameObject that survives scene loads and adds the single
			// instance to it.
			if (mInstance == null) {
				GameObject go = new GameObject("ChatInputFieldManager");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<ChatInputFieldManager>();
			}
			return mInstance;  
		}
	}

    /// <summary>
    /// Calls the named method with the given arguments on the current Unity Android activity; the
    /// using blocks dispose both Java handles.
    /// </summary>
    public void CallAndroid(string funcName, params System.Object[] args)
    {    
		using (AndroidJavaClass AndroidJavaClassInstance = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{       
			using (AndroidJavaObject AndroidJavaObjectInstance = AndroidJavaClassInstance.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				AndroidJavaObjectInstance.Call(funcName, args);  
            }
		}
	}

    public void OpenInputMethod(ChatInputField inputField, params System.Object[] args)
    {
        if (null != inputField)
        {
            mCurInputField = inputField;

            CallAndroid("ShowInputMethod", args);
        }
    }

    public void OnSubmit(string text)
    {
        if (mCurInputField)
        {
            // Strips every ordinary space (0x20) from the text, then shows the field again before
            // passing the text on.
            string pattern = "[\x20]"; 
            text = Regex.Replace(text, pattern, string.Empty);

            mCurInputField.gameObject.SetActive(true);

            DebugUtil.Log("ChatInputFieldManager OnSubmit: " + text);

            mCurInputField.OnSubmit(text);
        }
    }
    
    public void OnSend(string text)
    {
        if (mCurInputField)
        {
            string pattern = "[\x20]"; 
            text = Regex.Replace(text, pattern, string.Empty);

            mCurInputField.gameObject.SetActive(true);

            DebugUtil.Log("ChatInputFieldManager OnSend: " + text);

            mCurInputField.OnSend(text);
        }
    }
    
    public void OnHideText(string text)
    {
        if (mCurInputField)
        {
            // Hides the field while the native input is showing the text; OnSubmit or OnSend makes
            // it visible again.
            mCurInputField.gameObject.SetActive(false);
        }
    }
}
