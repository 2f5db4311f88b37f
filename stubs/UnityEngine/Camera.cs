// Part of the stand-in of the Unity 4 engine: Camera with real screen/viewport/world maths for orthographic and perspective cameras.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        float aspectValue = -1f;

        public float aspect
        {
            get { return aspectValue > 0f ? aspectValue : (float)Screen.width / Math.Max(1, Screen.height); }
            set { aspectValue = value; }
        }
        /// <summary>
        /// This is always the full screen width. The stub has no viewport rect, unlike Unity, where
        /// pixelWidth follows the camera's rect.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        internal static void ResetState() { }

        /// <summary>
        /// If no enabled camera is tagged MainCamera, this stub returns the first enabled camera it
        /// finds, whereas Unity returns null.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Host.ActiveComponents(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }

        // Camera-space point (x right, y up, z forward) for a viewport point (0..1) at depth z.
        Vector3 ViewportToLocal(float vx, float vy, float z)
        {
            float nx = vx * 2f - 1f, ny = vy * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
            float t = TanHalf;
            return new Vector3(nx * t * aspect * z, ny * t * z, z);
        }
        Vector3 LocalToViewport(Vector3 l)
        {
            float nx, ny;
            if (orthographic)
            {
                nx = l.x / (orthographicSize * aspect);
                ny = l.y / orthographicSize;
            }
            else
            {
                float t = TanHalf, z = Math.Abs(l.z) < 1e-12f ? 1e-12f : l.z;
                nx = l.x / (z * t * aspect);
                ny = l.y / (z * t);
            }
            return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, l.z);
        }

        Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }
        Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        public Ray ViewportPointToRay(Vector3 p)
        {
            if (orthographic)
            {
                var o = ToWorld(ViewportToLocal(p.x, p.y, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            var near = ToWorld(ViewportToLocal(p.x, p.y, nearClipPlane));
            var far = ToWorld(ViewportToLocal(p.x, p.y, 1f + nearClipPlane));
            var dir = ToWorld(ViewportToLocal(p.x, p.y, 1f)) - transform.position;
            return new Ray(near, dir);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

        public Vector3 ViewportToWorldPoint(Vector3 p) { return ToWorld(ViewportToLocal(p.x, p.y, p.z)); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 WorldToViewportPoint(Vector3 w) { return LocalToViewport(ToLocal(w)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
        /// <summary>
        /// Screen points map over the whole screen. Unity maps them over the camera's pixel rect,
        /// which matches only for a full-screen camera.
        /// </summary>
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
    }
}
