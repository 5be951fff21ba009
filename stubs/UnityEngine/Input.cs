// Unity engine stand-in: UnityEngine.Input, Touch, TouchPhase, KeyCode. No device here: a host sets the fingers and keys
// (SetTouches, SetKey) before a frame, and the game reads them during it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static Touch[] hostTouches = new Touch[0], frameTouches = new Touch[0];
        static readonly Dictionary<string, float> hostAxes = new Dictionary<string, float>();

        internal static void BeginFrame()
        {
            var t = lastKeys; lastKeys = keys; keys = t;
            keys.Clear();
            keys.UnionWith(hostKeys);
            frameTouches = hostTouches;
            // Unity simulates the mouse from the first finger: its position, and the left button held until the finger lifts.
            if (frameTouches.Length > 0)
            {
                mousePosition = frameTouches[0].position;
                if (frameTouches[0].phase != TouchPhase.Ended && frameTouches[0].phase != TouchPhase.Canceled) keys.Add(KeyCode.Mouse0);
            }
        }

        // ---- what a host sets, as a device would, for the next frames ----
        public static void SetTouches(params Touch[] touches) { hostTouches = touches; }
        public static void SetKey(KeyCode key, bool down) { if (down) hostKeys.Add(key); else hostKeys.Remove(key); }

        // ---- what the game reads ----
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return frameTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }

        public static bool anyKey { get { return keys.Count > 0; } }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return hostAxes.TryGetValue(axisName, out float v) ? v : 0f; }
    }
}
