// Stand-in for the Unity engine: the application, screen, time, log, IMGUI, movie player and the
// Android Java bridge (a plain stand-in: no Java runs here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer, Android }
    public enum ScreenOrientation { LandscapeLeft }
    public enum FullScreenMovieControlMode { CancelOnInput }
    public enum FullScreenMovieScalingMode { AspectFit }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        static string s_dataPath;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isWebPlayer { get { return false; } }
        public static int targetFrameRate = 30;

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

        /// <summary>The renderer's stand-in: writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Texture2D.BlankPng(Screen.width, Screen.height));
        }
    }

    public static class Screen
    {
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>Game time advances by a fixed 1/30 s a frame, so that runs repeat.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.WriteLog(message == null ? "Null" : message.ToString()); }
    }

    /// <summary>Immediate-mode GUI: a button is pressed when a tap begins inside it this frame.</summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            EngineHost.GuiControl("GUI.Button", position, text);
            return EngineHost.TapBeganIn(position);
        }
    }

    public static class Handheld
    {
        /// <summary>Logs the movie in place of playing it; the game goes on in the next frame.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("[Movie] " + path);
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS 4.4"; } }
    }

    /// <summary>Plain stand-in of the Android Java bridge: no Java runs here; calls answer the default.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_className;
        public AndroidJavaObject(string className, params object[] args) { m_className = className; }
        public T Call<T>(string methodName) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { Debug.Log("[AndroidJava] " + m_className + "." + methodName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
