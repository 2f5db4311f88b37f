// Part of the stand-in of the Unity 4 engine: Input (read from the device state the Host sets) and Touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;

        public static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Host.keysUp.Contains(key); }
        public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }

        static bool TryKey(string name, out KeyCode k)
        {
            k = KeyCode.None;
            if (string.IsNullOrEmpty(name)) return false;
            string n = name.Replace(" ", "");
            switch (name)
            {
                case "up": n = "UpArrow"; break;
                case "down": n = "DownArrow"; break;
                case "left": n = "LeftArrow"; break;
                case "right": n = "RightArrow"; break;
                case "enter": n = "KeypadEnter"; break;
            }
            if (n.Length == 1 && char.IsDigit(n[0])) n = "Alpha" + n;
            return System.Enum.TryParse(n, true, out k);
        }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && Host.MouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && Host.mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && Host.mouseUp[button]; }
        public static Vector3 mousePosition { get { return Host.MousePosition; } }

        public static Touch[] touches { get { return Host.Touches.ToArray(); } }
        public static int touchCount { get { return Host.Touches.Count; } }
        public static Touch GetTouch(int index) { return Host.Touches[index]; }

        public static float GetAxis(string axisName)
        {
            float v;
            return Host.Axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return Host.Buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Host.buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return Host.buttonsUp.Contains(buttonName); }

        public static Vector3 acceleration { get { return Host.Acceleration; } }
        public static bool anyKey { get { return Host.Keys.Count > 0 || Host.MouseButtons[0] || Host.MouseButtons[1] || Host.MouseButtons[2]; } }
        public static bool anyKeyDown { get { return Host.keysDown.Count > 0 || Host.mouseDown[0] || Host.mouseDown[1] || Host.mouseDown[2]; } }
    }

    public static class Time
    {
        static float timeScaleValue = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        internal static float levelLoadTime;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedTime { get { return time; } }
        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value < 0f ? 0f : value; }
        }

        internal static void ResetClock()
        {
            timeScaleValue = 1f;
            deltaTime = Host.FrameTime; unscaledDeltaTime = Host.FrameTime;
            time = 0f; unscaledTime = 0f; realtimeSinceStartup = 0f; frameCount = 0; levelLoadTime = 0f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance(float frameTime)
        {
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScaleValue;
            time += deltaTime;
            unscaledTime += frameTime;
            realtimeSinceStartup += frameTime;
            frameCount++;
        }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        public static float dpi { get { return 160f; } }
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait;
        public static bool autorotateToPortraitUpsideDown;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;
        public static int sleepTimeout = -2;
        public static bool fullScreen = true;
        public static bool showCursor = true;
        public static void SetResolution(int width, int height, bool fullscreen) { Host.ScreenWidth = width; Host.ScreenHeight = height; }

        internal static void ResetState()
        {
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = false; autorotateToPortraitUpsideDown = false;
            autorotateToLandscapeLeft = true; autorotateToLandscapeRight = true;
            sleepTimeout = -2; fullScreen = true; showCursor = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
