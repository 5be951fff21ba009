// Unity engine stand-in: Time, Debug, Application, Screen, SystemInfo, QualitySettings, StackTraceUtility, AsyncOperation.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static bool inFixedStep;
        internal static float timeSinceLevelLoadStart;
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
        public static float smoothDeltaTime { get { return scaledDelta; } }
        public static float time { get { return scaledTime; } }
        public static float unscaledTime { get { return unscaledClock; } }
        public static float fixedTime { get { return scaledTime; } }
        public static float timeSinceLevelLoad { get { return scaledTime - timeSinceLevelLoadStart; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        // Real time since start, but never behind the frames the host has run (a host may run frames faster than real time).
        public static float realtimeSinceStartup { get { return Math.Max((float)clock.Elapsed.TotalSeconds, unscaledClock); } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }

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
        public static string ExtractStringFromException(object exception) { return exception?.ToString() ?? ""; }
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
        public static void RegisterLogCallbackThreaded(LogCallback handler) { logCallback = handler; }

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

        public static string dataPath { get { return dataRoot; } }
        public static string streamingAssetsPath { get { return dataRoot; } }
        public static string persistentDataPath { get { return persistentRoot; } }
        public static string temporaryCachePath { get { return Path.Combine(persistentRoot, "cache"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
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
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "4.7.2f1"; } }
        public static string productName { get; set; } = "Game";
        public static string identifier { get; set; } = "";
        public static string bundleIdentifier { get { return identifier; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }

        public static bool isLoadingLevel { get; internal set; }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        // The level's objects are replaced at the end of the frame (objects kept by DontDestroyOnLoad stay).
        public static void LoadLevel(string name) { EngineLoop.LoadLevel(name, loadedLevel + 1); }
        public static void LoadLevel(int index) { EngineLoop.LoadLevel(index.ToString(), index); }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }

        public static void Quit() { EngineLoop.Quit(); }
        // No browser here: the URL is logged.
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static float dpi { get { return 96f; } }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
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
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        static int level;
    }
}
