// Stands in for the Unity engine: Time (simulated), Application, Debug, Input (the stand-in input
// device: one line per frame, see EngineHost), Screen, SystemInfo, KeyCode.
using System;
using System.IO;

namespace UnityEngine
{
    // simulated time: each frame adds EngineHost.FrameTime, no real time passes
    public static class Time
    {
        internal static double s_time;
        static float s_deltaTime;
        internal static int s_frameCount;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_time; } }

        internal static void Advance(float frameTime)
        {
            s_frameCount++;
            s_deltaTime = frameTime;
            s_time += frameTime;
        }

        internal static void Reset()
        {
            s_time = 0;
            s_deltaTime = 0f;
            s_frameCount = 0;
        }
    }

    public static class Application
    {
        static bool s_quitting, s_cancelled;

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        // asks every behaviour's OnApplicationQuit; unless one calls CancelQuit the player stops
        // (EngineHost.QuitRequested)
        public static void Quit()
        {
            if (s_quitting) return;
            s_quitting = true;
            s_cancelled = false;
            try
            {
                foreach (GameObject go in EngineHost.AllGameObjects)
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Component c in go.m_components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b == null || b.m_destroyed) continue;
                        var m = Messages.FindMethod(b.GetType(), "OnApplicationQuit", 0);
                        if (m != null) Messages.Call(b, m, null);
                    }
                }
                if (!s_cancelled) EngineHost.QuitRequested = true;
            }
            finally
            {
                s_quitting = false;
            }
        }

        public static void CancelQuit() { s_cancelled = true; }
    }

    public static class Debug
    {
        // a development build when the setting UNITY_DEVELOPMENT_BUILD is 1 (off by default)
        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD") == "1"; } }

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    // the input device: during a frame, EngineHost.CurrentInput is the line typed for it
    public static class Input
    {
        static string Line { get { return EngineHost.CurrentInput; } }

        public static bool GetButtonDown(string buttonName) { return Line == buttonName; }
        public static bool GetButton(string buttonName) { return Line == buttonName; }

        // a key is pressed and let go within the frame of its line ("Space", "Return", ...)
        public static bool GetKeyUp(KeyCode key) { return Line == key.ToString(); }

        // "Horizontal" / "Vertical" follow the Left/Right/Up/Down lines; any axis reads the line
        // "<axis> <value>" (e.g. "Mouse ScrollWheel -1"), or 1 for the line "<axis>"
        public static float GetAxisRaw(string axisName)
        {
            string line = Line;
            if (line == null) return 0f;
            if (axisName == "Horizontal") { if (line == "Left") return -1f; if (line == "Right") return 1f; }
            if (axisName == "Vertical") { if (line == "Down") return -1f; if (line == "Up") return 1f; }
            if (line == axisName) return 1f;
            float v;
            if (line.StartsWith(axisName + " ") &&
                float.TryParse(line.Substring(axisName.Length + 1), System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out v))
                return v;
            return 0f;
        }

        // button 0 is "click" / "click NAME", 1 "rightclick", 2 "middleclick"
        public static bool GetMouseButtonDown(int button)
        {
            string line = Line;
            if (line == null) return false;
            switch (button)
            {
                case 0: return line == "click" || line.StartsWith("click ");
                case 1: return line == "rightclick";
                case 2: return line == "middleclick";
                default: return false;
            }
        }

        public static bool GetMouseButton(int button) { return GetMouseButtonDown(button); }

        public static bool anyKeyDown { get { return Line != null; } }

        // no touch screen, so no touch index is valid
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    public struct Touch
    {
        public TouchPhase phase { get; private set; }
    }

    public enum TouchPhase
    {
        Began
    }

    public enum KeyCode
    {
        Return = 13, Space = 32, KeypadEnter = 271,
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        static int s_width = 1280, s_height = 720;
        static bool s_fullScreen;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static bool fullScreen { get { return s_fullScreen; } set { s_fullScreen = value; } }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = s_width, height = s_height, refreshRate = 60 }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
            s_fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        // no graphics device: the stand-in player draws nothing
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null = 4 }
}

namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default = 0 }

    // the on-screen keyboard: the stand-in player has no touch screen, so an opened keyboard is never shown
    public sealed class TouchScreenKeyboard
    {
        TouchScreenKeyboard() { }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            return new TouchScreenKeyboard();
        }
    }
}
