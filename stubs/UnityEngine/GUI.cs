// Part of the stand-in of the Unity 4 engine: GUI (labels are recorded), GUIStyle, GUISkin, RectOffset.
using System;

namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin skinValue;
        public static GUISkin skin
        {
            get { if (skinValue == null) skinValue = new GUISkin(); return skinValue; }
            set { skinValue = value; }
        }

        /// <summary>
        /// The text is recorded in Host.GuiLabels and position and style are ignored. Nothing is
        /// drawn, unlike Unity, which renders the label.
        /// </summary>
        public static void Label(Rect position, string text) { Host.GuiLabels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Host.GuiLabels.Add(text); }
    }

    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f, 1f);
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label = new GUIStyle();
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}
