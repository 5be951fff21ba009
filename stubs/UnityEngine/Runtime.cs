// Unity engine stand-in: Time, Debug, Application, Screen, SystemInfo, QualitySettings, StackTraceUtility, AsyncOperation.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Warning = 2, Log, Exception }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, Android = 11
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static bool inFixedStep;
        static float scaledDelta, unscaledDelta, scaledTime, unscaledClock;

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDelta = dt;
            scaledDelta = dt * timeScale;
            unscaledClock += dt;
            scaledTime += scaledDelta;
        }

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float time { get { return scaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        // Real time since start, but never behind the frames the host has run (a host may run frames faster than real time).
        public static float realtimeSinceStartup { get { return Math.Max((float)clock.Elapsed.TotalSeconds, unscaledClock); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context argument is ignored in this stub, as in the warning and error overloads
        /// below, whereas Unity uses it to link the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }

        static void Write(LogType type, object message)
        {
            string stack = type == LogType.Log ? "" : new StackTrace(2, true).ToString();
            Emit(type, message == null ? "Null" : message.ToString(), stack);
        }

        static void Emit(LogType type, string text, string stack)
        {
            TextWriter w = EngineLoop.LogOutput;
            if (w != null)
            {
                string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
                w.WriteLine(prefix + text);
                if (type == LogType.Exception && stack.Length > 0) w.WriteLine(stack);
            }
            Application.Notify(text, stack, type);
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() { return new StackTrace(1, true).ToString(); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string dataRoot = Path.GetFullPath(".");
        internal static string persistentRoot = Path.Combine(Path.GetTempPath(), "unity-persistent");
        static LogCallback logCallback;
        [ThreadStatic] static bool notifying;

        public static event LogCallback logMessageReceived;

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        internal static void Notify(string text, string stack, LogType type)
        {
            if (notifying) return;
            notifying = true;
            try
            {
                logCallback?.Invoke(text, stack, type);
                logMessageReceived?.Invoke(text, stack, type);
            }
            catch (Exception e) { EngineLoop.LogOutput?.WriteLine("Exception in log callback: " + e); }
            finally { notifying = false; }
        }

        public static string streamingAssetsPath { get { return dataRoot; } }
        public static string persistentDataPath { get { return persistentRoot; } }
        public static bool isPlaying { get { return true; } }
        // A desktop player: the game knows Windows, OSX and mobile builds; on Linux it runs as its Windows build.
        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.WindowsPlayer; }
        }
        public static NetworkReachability internetReachability
        {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
        public static int targetFrameRate { get; set; } = -1;

        public static bool isLoadingLevel { get; internal set; }
        public static int loadedLevel { get; internal set; }
        // The level's objects are replaced at the end of the frame (objects kept by DontDestroyOnLoad stay).
        public static void LoadLevel(string name) { EngineLoop.LoadLevel(name, loadedLevel + 1); }

        public static void Quit() { EngineLoop.Quit(); }
        // No browser here: the URL is logged.
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1280 by 720 in this stub, whereas Unity reports the
        /// current size of the game window or screen.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        // Stable per machine and user, as Unity's is per device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var sha = System.Security.Cryptography.SHA1.Create())
                {
                    byte[] h = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    return Convert.ToHexString(h).ToLowerInvariant();
                }
            }
        }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
