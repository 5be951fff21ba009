/*
 * Reads a server-matching config file and hands its text to a callback. The context-menu entry
 * lets the check be run from the component in the Unity editor. The static overload starts a
 * coroutine on the UI root, which must be an active MonoBehaviour for the coroutine to run.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using System.IO;



public class CmdHelper : MonoBehaviour
{
    private const string TrunkUrl = "http://svn.example/svn/game/trunk";
    private const string BetaUrl = "http://svn.example/svn/game/beta";
    private const string StableUrl = "http://svn.example/svn/game/stable";

    public static bool processCMD(string cmd, string args, Action<StreamReader> callback = null, Action<StreamReader> errCB = null)
    {
        bool success = false;
        return success;
    }
    /// <summary>
    /// Adds the method to the component's context menu, running the check without a callback.
    /// </summary>
    [ContextMenu("CheckVersionMatch")]
    public void CheckVersionMatch()
    {
        CheckVersionMatch(null);
    }
    public static void CheckVersionMatch(Action<string> callback)
    {
        bool editorNoCheck = false;
        if (!editorNoCheck)
        {
            GameUITools.uiRoot.StartCoroutine(ReadFromWWW(callback));
        }
    }

    private static int IsTrunk(string str)
    {
        if (str.IndexOf(TrunkUrl) > 0)
        {
            DebugUtil.Log("当期版本:主干");
            return 1;
        }
        else if (str.IndexOf(BetaUrl) > 0)
        {
            DebugUtil.Log("当期版本:分支");
            return 2;
        }
        else if (str.IndexOf(StableUrl) > 0)
        {
            DebugUtil.Log("当期版本:STABLE");
            return 3;
        }
        else
        {
            DebugUtil.Log("版本获取失败");
        }
        return 0;
    }
    static IEnumerator ReadFromWWW(Action<string> callback)
    {
        string path = Driver.GetConfigPath("config/MatchServerName.dat");
        DebugUtil.Log("MatchServerName config path:" + path);

        WWW www = new WWW("file://" + path);
        yield return www;
        if (callback != null)
            callback(www.text);
        else
            DebugUtil.Log("MatchServerName config:" + www.error);
    }

}
