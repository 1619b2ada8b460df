// Stand-in for Unity's UnityEngine.Time, Application, Screen, Debug, Cursor and CursorLockMode,
// written for this project. Engine (UnityEngine.StandIn) advances Time; Application.Quit only raises Engine.QuitRequested.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;

        public static float deltaTime { get; internal set; }
        public static float time => (float)s_Time;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            s_Time = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.PersistentDataPath;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");

        /// <summary>Prints [quit] and tells the start to stop (Engine.QuitRequested).</summary>
        public static void Quit()
        {
            Console.Out.WriteLine("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen argument is ignored, and width and height change at once. Unity applies a
        /// resolution change only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>Writes to standard error only (standard output belongs to the start).</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        static void Write(string prefix, object message) { Console.Error.WriteLine(prefix + (message ?? "Null")); }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
