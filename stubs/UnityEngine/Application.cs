// Part of the stand-in of the Unity 4 engine: Application, AsyncOperation, Debug, Resources, QualitySettings, RenderSettings.
using System;

namespace UnityEngine
{
    public static class Application
    {
        internal static int loadedLevelValue = -1;
        internal static string loadedLevelNameValue = "";
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static SystemLanguage systemLanguage { get { return Host.Language; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform
        {
            get { return Host.Platform == RuntimePlatform.Android || Host.Platform == RuntimePlatform.IPhonePlayer; }
        }
        public static int loadedLevel { get { return loadedLevelValue; } }
        public static string loadedLevelName { get { return loadedLevelNameValue; } }

        /// <summary>
        /// Unlike Unity, progress is 0.9 from the start rather than growing as the level loads.
        /// Host swaps the level in at the end of a later frame, once activation is allowed.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation { level = index, progressValue = 0.9f };
            Host.pendingLoads.Add(op);
            return op;
        }

        public static void Quit() { Host.QuitRequested = true; }

        /// <summary>
        /// This only logs the file name, and superSize is ignored. Unity writes a PNG screenshot to
        /// that file.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("CaptureScreenshot: " + filename); }

        internal static void ResetState()
        {
            loadedLevelValue = -1; loadedLevelNameValue = ""; targetFrameRate = -1;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int level;
        internal float progressValue;
        internal bool done;
        internal int activationFrame = Time.frameCount;
        bool allow = true;
        // Activation happens at the end of the first frame that begins after it was allowed.
        public bool allowSceneActivation
        {
            get { return allow; }
            set { if (value && !allow) activationFrame = Time.frameCount; allow = value; }
        }
        public float progress { get { return progressValue; } }
        public bool isDone { get { return done; } }
    }

    public static class Debug
    {
        static void Put(string line) { Host.Logs.Add(line); Host.Print(line); }

        public static void Log(object message) { Put(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Put("warning: " + (message == null ? "Null" : message.ToString())); }
        public static void LogError(object message) { Put("error: " + (message == null ? "Null" : message.ToString())); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Resources
    {
        /// <summary>
        /// The operation comes back already done. Unity unloads the assets in the background and
        /// finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progressValue = 1f, done = true }; }
    }

    public static class QualitySettings
    {
        static readonly string[] qualityNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Math.Max(0, Math.Min(qualityNames.Length - 1, index));
        }
        internal static void ResetState() { level = 3; }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogStartDistance = 0f;
        public static float fogEndDistance = 300f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        internal static void ResetState()
        {
            fog = false; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); fogStartDistance = 0f; fogEndDistance = 300f; fogMode = FogMode.ExponentialSquared;
        }
    }
}
