/*
 * Maps Unity's runtime platform to a small enum and forwards a few string calls to Java methods on
 * the current Android activity. Each Android call does nothing on other platforms.
 */
using UnityEngine;

public class AndroidHelper : Singleton<AndroidHelper> {
	/// <summary>
	/// Explicit values 1 to 4; any code that stores or compares the numbers depends on them staying
	/// fixed.
	/// </summary>
	public enum Platform{
		WINDOW = 0x00000001,
		ANDROID = 0x00000002,
		IPHONE = 0x00000003,
		MAC = 0x00000004,
	}

	/// <summary>
	/// Any platform that is not Windows, OSX or Android, such as Linux or WebGL, falls through to
	/// IPHONE.
	/// </summary>
	public Platform GetPlatform(){
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			return Platform.WINDOW;
		else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			return Platform.MAC;
		else if(Application.platform == RuntimePlatform.Android)
			return Platform.ANDROID;
		else
			return Platform.IPHONE;
	}


    /**
    * 是否是移动设备
    * */
    public bool IsInMobilePlatform()
    {
        // Only the Windows player and editor return false; every other platform, Mac included,
        // returns true.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            return false;
        return true;
    }

    public void CopyToClipoard(string text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Looks up the static currentActivity of Unity's player class on each call; the using
            // blocks release both Java references afterwards.
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("copyToClipboard", text);
            }
        }
    }

    public void SetBatteryCreated(string text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("SetBatteryCreated", text);
            }
        }
    }

    public void CheckWifiStrenghState(string text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java method called is named CheckWifiState, which differs from this C#
                // method's name.
                currentActivity.Call("CheckWifiState", text);
            }
        }
    }


}
