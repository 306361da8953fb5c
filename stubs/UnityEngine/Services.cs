// Stand-ins for Unity's Time, Screen, Application, Debug and PlayerPrefs (the engine is not available
// here): time advances with StandIn.Engine's frames, Application records OpenURL and Quit, Debug records.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        /// <summary>
        /// Advances by each frame's step from Advance, like the other clocks, not by wall-clock
        /// time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class Screen
    {
        internal static int w = 1024, h = 768;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static float dpi { get; set; } = 96f;
        internal static ScreenOrientation requested = ScreenOrientation.LandscapeLeft, device = ScreenOrientation.LandscapeLeft;

        /// <summary>The orientation asked for; with AutoRotation it reads as the device's (StandIn.Engine.DeviceOrientation).</summary>
        public static ScreenOrientation orientation
        {
            get { return requested == ScreenOrientation.AutoRotation ? device : requested; }
            set { requested = value; }
        }
        public static bool fullScreen { get; set; }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// refreshRate is fixed at 60 and the size is the one last set here, not the display's as
        /// in Unity.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = w, height = h, refreshRate = 60 }; } }

        /// <summary>
        /// Takes effect at once; Unity applies a new resolution when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            w = width;
            h = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            w = 1024; h = 768; dpi = 96f; fullScreen = false; sleepTimeout = 0;
            requested = device = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }

    public static class Application
    {
        public static bool isPlaying { get { return !Engine.EditMode; } }
        public static RuntimePlatform platform { get { return Engine.Platform; } }
        /// <summary>
        /// Settable here, unlike Unity's read-only property.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
        public static string dataPath { get { return Folder("Data"); } }
        public static string persistentDataPath { get { return Folder("Persistent"); } }
        public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
        public static string temporaryCachePath { get { return Folder("Cache"); } }

        static string Folder(string name)
        {
            var path = Path.Combine(Engine.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Recorded in StandIn.Engine.OpenedUrls, not opened.</summary>
        public static void OpenURL(string url) { Engine.openedUrls.Add(url); }

        /// <summary>A call into the page that embeds the player: recorded in StandIn.Engine.ExternalCalls.</summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Engine.externalCalls.Add(functionName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>Recorded in StandIn.Engine.QuitRequested; the program goes on.</summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Engine.AddLog(LogType.Log, Convert.ToString(message)); }
        /// <summary>
        /// The context object is ignored; Unity uses it to point at that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.AddLog(LogType.Warning, Convert.ToString(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.AddLog(LogType.Error, Convert.ToString(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Engine.AddLog(LogType.Exception, exception.ToString()); }
        /// <summary>
        /// The draw calls do nothing; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary, so Save writes nothing and they are gone when the
        /// program ends; Unity keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }
}
