using System;
using LogHandlerModule;

/// <summary>
/// 调试用，所有的log建议从这输出
/// </summary>
public class DebugUtil
{
    /// <summary>
    /// Debug Actived;
    /// </summary>
    public static bool Active = false;

    /// <summary>
    /// Log a message to the Unity Console.
    /// </summary>
    public static void Log(object message)
    {
        if (Active)
            UnityEngine.Debug.Log(message);
    }

    /// <summary>
    /// Log a message to the Unity Console. The GameObject is highlighted when the
    /// message is selected.
    /// </summary>
    public static void Log(object message, UnityEngine.Object context)
    {
        if (Active)
            UnityEngine.Debug.Log(message, context);
    }


    /// <summary>
    /// A variant of Debug.Log that logs an error message to the console.
    /// </summary>
    public static void LogError(object message)
    {
        if (Active)
            UnityEngine.Debug.LogError(message);
        else
        {
            UnityEngine.Debug.Log("[Error]" + message);
            string stackTrace =UnityEngine.StackTraceUtility.ExtractStackTrace();
            LogHandler.Log(message.ToString(), stackTrace, UnityEngine.LogType.Error);
        }
    }

    /// <summary>
    /// A variant of Debug.Log that logs an error message to the console.
    /// </summary>
    public static void LogError(object message, UnityEngine.Object context)
    {
        if (Active)
            UnityEngine.Debug.LogError(message, context);
        else
        {
            UnityEngine.Debug.Log("[Error]" + message, context);
            string stackTrace = UnityEngine.StackTraceUtility.ExtractStackTrace();
            LogHandler.Log(message.ToString(), stackTrace, UnityEngine.LogType.Error);
        }
    }

    /// <summary>
    /// A variant of Debug.Log that logs a warning message to the console.
    /// </summary>
    public static void LogWarning(object message)
    {
        if (Active)
            UnityEngine.Debug.LogWarning(message);
    }

    /// <summary>
    /// Logs a warning message to the Unity console.
    /// </summary>
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (Active)
            UnityEngine.Debug.LogWarning(message, context);
    }

    /// <summary>
    /// A variant of Debug.Log that logs an error message to the console.
    /// </summary>
    public static void LogException(Exception exception, UnityEngine.Object context)
    {
        if (Active)
            UnityEngine.Debug.LogException(exception, context);
        else
        {
            UnityEngine.Debug.Log("[Exception]" + exception, context);
            string stackTrace = UnityEngine.StackTraceUtility.ExtractStackTrace();
            LogHandler.Log(exception.ToString(), stackTrace, UnityEngine.LogType.Exception);
        }
    }

    /// <summary>
    /// A variant of Debug.Log that logs an error message to the console.
    /// </summary>
    public static void LogException(Exception exception)
    {
        if (Active)
            UnityEngine.Debug.LogException(exception);
        else
        {
            UnityEngine.Debug.Log("[Exception]"+exception);
            string stackTrace = UnityEngine.StackTraceUtility.ExtractStackTrace();
            LogHandler.Log(exception.ToString(), stackTrace, UnityEngine.LogType.Exception);
        }
    }
}
