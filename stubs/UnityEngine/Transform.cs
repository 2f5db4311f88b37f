// Part of the stand-in of the Unity 4 engine: Transform with a real hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRef;
        internal List<Transform> children = new List<Transform>();
        Vector3 lPos = Vector3.zero;
        Quaternion lRot = Quaternion.identity;
        Vector3 lScale = Vector3.one;

        internal Transform() { }

        internal void CloneLocalFrom(Transform t) { lPos = t.lPos; lRot = t.lRot; lScale = t.lScale; }

        public Transform parent
        {
            get { return parentRef; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)parentRef) return;
            for (var a = p; a != null; a = a.parentRef) if ((object)a == this) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentRef != null) parentRef.children.Remove(this);
            parentRef = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    lScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
                else lScale = ws;
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive && !nowActive) Host.Deactivating(gameObject);
            else if (!wasActive && nowActive) Host.Activated(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform root
        {
            get { var t = this; while (t.parentRef != null) t = t.parentRef; return t; }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.parentRef) if ((object)t == (object)p) return true;
            return false;
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (var c in t.children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public Vector3 localPosition { get { return lPos; } set { lPos = value; } }
        public Quaternion localRotation { get { return lRot; } set { lRot = value; } }
        public Vector3 localScale { get { return lScale; } set { lScale = value; } }

        public Vector3 position
        {
            get { return parentRef == null ? lPos : parentRef.TransformPoint(lPos); }
            set { lPos = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentRef == null ? lRot : parentRef.rotation * lRot; }
            set { lRot = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Scales multiply axis by axis here and ignore the parents' rotations, unlike Unity, whose
        /// lossyScale comes from the full world matrix and so differs under a rotated parent with
        /// uneven scale.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (parentRef == null) return lScale;
                Vector3 p = parentRef.lossyScale;
                return new Vector3(p.x * lScale.x, p.y * lScale.y, p.z * lScale.z);
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lPos + lRot * new Vector3(p.x * lScale.x, p.y * lScale.y, p.z * lScale.z);
            return parentRef == null ? v : parentRef.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentRef == null ? p : parentRef.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(lRot) * (local - lPos);
            return new Vector3(Div(v.x, lScale.x), Div(v.y, lScale.y), Div(v.z, lScale.z));
        }
    }
}
