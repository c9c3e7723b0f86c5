// Stand-in for the Unity engine: the application, screen, time, log, IMGUI, movie player and the
// Android Java bridge (a plain stand-in: no Java runs here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class Application
    {
        static string s_dataPath;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate = 30;
        public static string version { get { return "1.0.0"; } }
        public static string bundleIdentifier { get { return "jp.example.milalia"; } }
        public static string identifier { get { return bundleIdentifier; } }

        /// <summary>
        /// Save data and downloads: the folder that MILALIA_DATA_PATH names, by default save/ under
        /// the working folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    string p = Environment.GetEnvironmentVariable("MILALIA_DATA_PATH");
                    if (string.IsNullOrEmpty(p)) p = "save";
                    s_dataPath = Path.GetFullPath(p).TrimEnd('/');
                    Directory.CreateDirectory(s_dataPath);
                }
                return s_dataPath;
            }
            set { s_dataPath = value; }
        }
        public static string temporaryCachePath { get { return persistentDataPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
        public static void Quit() { Debug.Log("[Quit]"); EngineHost.QuitRequested = true; }

        /// <summary>The renderer's stand-in: writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Texture2D.BlankPng(Screen.width, Screen.height));
        }
    }

    public static partial class Screen
    {
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
        public static float dpi { get { return 326; } }
    }

    /// <summary>Game time advances by a fixed 1/30 s a frame, so that runs repeat.</summary>
    public static partial class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
        public static float unscaledDeltaTime { get { return deltaTime; } }
    }

    public static partial class Debug
    {
        public static void Log(object message) { EngineHost.WriteLog(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Log("[warning] " + message); }
        public static void LogError(object message) { Log("[error] " + message); }
        public static void LogException(Exception e) { Log("[exception] " + e); }
        public static bool isDebugBuild { get { return true; } }
    }

    /// <summary>Immediate-mode GUI: a button is pressed when a tap begins inside it this frame.</summary>
    public static partial class GUI
    {
        public static bool Button(Rect position, string text)
        {
            EngineHost.GuiControl("GUI.Button", position, text);
            return EngineHost.TapBeganIn(position);
        }
        public static void Label(Rect position, string text) { EngineHost.GuiControl("GUI.Label", position, text); }
        public static void Box(Rect position, string text) { EngineHost.GuiControl("GUI.Box", position, text); }
    }

    public static partial class Handheld
    {
        /// <summary>Logs the movie in place of playing it; the game goes on in the next frame.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("[Movie] " + path);
            return true;
        }
        public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static void Vibrate() { }
    }

    public static partial class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-device"; } }
        public static string deviceModel { get { return "StandIn"; } }
        public static string operatingSystem { get { return "Android OS 4.4"; } }
        public static int systemMemorySize { get { return 2048; } }
    }

    /// <summary>Plain stand-in of the Android Java bridge: no Java runs here; calls answer the default.</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        protected readonly string m_className;
        public AndroidJavaObject(string className, params object[] args) { m_className = className; }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void Call(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { Debug.Log("[AndroidJava] " + m_className + "." + methodName); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
