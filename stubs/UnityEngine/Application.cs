// Part of the stand-in of the Unity 4 engine: Application, AsyncOperation, Debug, Resources, QualitySettings, RenderSettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        internal static int loadedLevelValue = -1;
        internal static string loadedLevelNameValue = "";
        public static int targetFrameRate = -1;
        public static bool runInBackground;

        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static SystemLanguage systemLanguage { get { return Host.Language; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform
        {
            get { return Host.Platform == RuntimePlatform.Android || Host.Platform == RuntimePlatform.IPhonePlayer; }
        }
        public static int loadedLevel { get { return loadedLevelValue; } }
        public static string loadedLevelName { get { return loadedLevelNameValue; } }
        public static bool isLoadingLevel { get { return Host.pendingLoads.Count > 0; } }
        public static string persistentDataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }
        public static string dataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }
        public static string version { get { return "1.0"; } }

        public static void LoadLevel(int index)
        {
            var op = LoadLevelAsync(index);
            op.immediate = true;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation { level = index, progressValue = 0.9f };
            Host.pendingLoads.Add(op);
            return op;
        }

        public static void Quit() { Host.QuitRequested = true; }

        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 0); }
        public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("CaptureScreenshot: " + filename); }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        internal static void ResetState()
        {
            loadedLevelValue = -1; loadedLevelNameValue = ""; targetFrameRate = -1; runInBackground = false;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int level;
        internal float progressValue;
        internal bool done;
        internal int activationFrame = Time.frameCount;
        internal bool immediate;
        bool allow = true;
        // Activation happens at the end of the first frame that begins after it was allowed.
        public bool allowSceneActivation
        {
            get { return allow; }
            set { if (value && !allow) activationFrame = Time.frameCount; allow = value; }
        }
        public int priority;
        public float progress { get { return progressValue; } }
        public bool isDone { get { return done; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        static void Put(string line) { Host.Logs.Add(line); Host.Print(line); }

        public static void Log(object message) { Put(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Put("warning: " + (message == null ? "Null" : message.ToString())); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Put("error: " + (message == null ? "Null" : message.ToString())); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Host.Report(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progressValue = 1f, done = true }; }
        public static Object Load(string path) { return null; }
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object Load(string path, Type systemTypeInstance) { return null; }
    }

    public static class QualitySettings
    {
        static readonly string[] qualityNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 3;
        public static int antiAliasing;
        public static int vSyncCount = 1;
        public static int pixelLightCount = 1;
        public static float shadowDistance = 40f;
        public static int masterTextureLimit;
        public static float lodBias = 1f;
        public static string[] names { get { return (string[])qualityNames.Clone(); } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Math.Max(0, Math.Min(qualityNames.Length - 1, index));
        }
        public static void IncreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(level + 1); }
        public static void DecreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(level - 1); }
        internal static void ResetState() { level = 3; antiAliasing = 0; vSyncCount = 1; pixelLightCount = 1; shadowDistance = 40f; masterTextureLimit = 0; lodBias = 1f; }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static float fogStartDistance = 0f;
        public static float fogEndDistance = 300f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox;
        internal static void ResetState()
        {
            fog = false; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f; fogMode = FogMode.ExponentialSquared; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); skybox = null;
        }
    }
}
