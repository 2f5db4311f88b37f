// Part of the stand-in of the Unity 4 engine: Renderer, Material, Shader, Texture, Mesh, MeshFilter, Light, ParticleSystem (they hold values; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Play starts nothing in this stub, unlike Unity, which begins emitting particles; only time
    /// changes here, through Stop and Simulate.
    /// </summary>
    public class Renderer : Component
    {
        internal bool enabledFlag = true;
        Material[] mats = new Material[0];
        bool[] owned = new bool[0];

        internal override void OnCloned()
        {
            mats = (Material[])mats.Clone();
            owned = new bool[mats.Length];
        }

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) { mats = new Material[1]; owned = new bool[1]; } mats[0] = value; owned[0] = false; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); owned = new bool[mats.Length]; }
        }

        // Unity 4: the first read makes this renderer its own copy; later reads return that copy.
        public Material material
        {
            get
            {
                if (mats.Length == 0) { mats = new Material[1]; owned = new bool[1]; }
                if (!owned[0] || !Object.Alive(mats[0])) Own(0);
                return mats[0];
            }
            set
            {
                if (mats.Length == 0) { mats = new Material[1]; owned = new bool[1]; }
                mats[0] = value; owned[0] = true;
            }
        }

        void Own(int i)
        {
            var src = mats[i];
            Material m = Object.Alive(src) ? new Material(src) : new Material(Shader.Find("Diffuse"));
            m.name = (Object.Alive(src) ? src.name : "Default-Diffuse") + " (Instance)";
            mats[i] = m;
            owned[i] = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        Shader() { }
        /// <summary>
        /// Any non-null name yields a shader in this stub, created and cached on first request,
        /// unlike Unity, which returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!shaders.TryGetValue(name, out s) || !Object.Alive(s)) { s = new Shader(); s.name = name; shaders[name] = s; }
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public int renderQueue = -1;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public void CopyPropertiesFromMaterial(Material m)
        {
            foreach (var kv in m.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in m.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in m.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in m.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in m.scales) scales[kv.Key] = kv.Value;
            renderQueue = m.renderQueue;
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : new Color(1f, 1f, 1f, 1f); }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];

        public Mesh() { name = ""; }

        internal override void OnCloned()
        {
            verts = (Vector3[])verts.Clone(); uvs = (Vector2[])uvs.Clone(); tris = (int[])tris.Clone();
        }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
        public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
        public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); } }

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            verts = new Vector3[0]; uvs = new Vector2[0]; tris = new int[0];
        }
        /// <summary>
        /// Bounds and normals are never computed in this stub, unlike Unity, which recalculates
        /// them from the vertices and triangles.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
    }

    public class MeshFilter : Component
    {
        Mesh meshRef;
        public Mesh sharedMesh { get { return meshRef; } set { meshRef = value; } }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public float time;

        public void Play() { Play(true); }
        public void Play(bool withChildren) { }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { time = 0f; }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }
    }
}
