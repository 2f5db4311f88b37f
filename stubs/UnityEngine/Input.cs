// Part of the stand-in of the Unity 4 engine: Input (read from the device state the Host sets) and Touch.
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
        public static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && Host.MouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && Host.mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && Host.mouseUp[button]; }
        public static Vector3 mousePosition { get { return Host.MousePosition; } }

        public static Touch[] touches { get { return Host.Touches.ToArray(); } }

        /// <summary>
        /// An axis name the Host has not set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis that is not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return Host.Axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static bool GetButton(string buttonName) { return Host.Buttons.Contains(buttonName); }

        public static Vector3 acceleration { get { return Host.Acceleration; } }
    }

    public static class Time
    {
        static float timeScaleValue = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value < 0f ? 0f : value; }
        }

        internal static void ResetClock()
        {
            timeScaleValue = 1f;
            deltaTime = Host.FrameTime; unscaledDeltaTime = Host.FrameTime;
            time = 0f; unscaledTime = 0f; realtimeSinceStartup = 0f; frameCount = 0;
        }

        internal static void Advance(float frameTime)
        {
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScaleValue;
            time += deltaTime;
            unscaledTime += frameTime;
            // Counts the simulated frame time, so it always equals unscaledTime in this stub; in
            // Unity it follows the real clock, not frame steps.
            realtimeSinceStartup += frameTime;
            frameCount++;
        }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait;
        public static bool autorotateToPortraitUpsideDown;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;

        internal static void ResetState()
        {
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = false; autorotateToPortraitUpsideDown = false;
            autorotateToLandscapeLeft = true; autorotateToLandscapeRight = true;
        }
    }
}
