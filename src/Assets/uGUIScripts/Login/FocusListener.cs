/*
 * Keeps static state that other code reads: whether the app has lost focus, and when input was
 * last seen. Spawn makes one persistent GameObject holding this component, so its callbacks keep
 * running across scene loads.
 */
using UnityEngine;

public class FocusListener : MonoBehaviour
{
    public static bool IsPause = false;
    private static float lastOpTime = Time.time;

    public static float LastOpTimeDelta {
        get { return Time.time - lastOpTime; }
    }

    public static void Spawn(){
        GameObject go = new GameObject("_FocusListener");
        DontDestroyOnLoad(go);
        FocusListener g = go.AddComponent<FocusListener>();

    }

    void OnApplicationFocus(bool focusStatus) {
        IsPause = !focusStatus;
        if(UpdateConfig.IsInternalVersion) {
            DebugUtil.Log("OnApplicationFocus:" + focusStatus); 
        } 
        if(LoginModel.Inst != null) {
            LoginModel.Inst.IsFocus = focusStatus;
        } 
    }

    void LateUpdate(){
        // Input.anyKey is also true while a mouse button is held, so LastOpTimeDelta gives the
        // seconds since the last frame that had any key or button down.
        if(Input.anyKey) {
            lastOpTime = Time.time;
        }
    }

    void Log() {
        if(SDK_SPACE.GeneralSDK.Sdk != null) SDK_SPACE.GeneralSDK.LogOnline(IsPause? "2":"1");
    }
}
