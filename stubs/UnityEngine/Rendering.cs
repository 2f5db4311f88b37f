// Part of the stand-in of the Unity 4 engine: Renderer, Material, Shader, Texture, Mesh, MeshFilter, Light, ParticleSystem, TextAsset (they hold values; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal bool enabledFlag = true;
        Material[] mats = new Material[0];
        bool[] owned = new bool[0];
        public bool castShadows = true;
        public bool receiveShadows = true;
        public int lightmapIndex = -1;
        public int sortingOrder;

        internal override void OnCloned()
        {
            mats = (Material[])mats.Clone();
            owned = new bool[mats.Length];
        }

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isVisible { get { return enabledFlag && gameObject.activeInHierarchy; } }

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
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++) if (!owned[i] || !Object.Alive(mats[i])) Own(i);
                return (Material[])mats.Clone();
            }
            set { sharedMaterials = value; for (int i = 0; i < owned.Length; i++) owned[i] = true; }
        }

        void Own(int i)
        {
            var src = mats[i];
            Material m = Object.Alive(src) ? new Material(src) : new Material(Shader.Find("Diffuse"));
            m.name = (Object.Alive(src) ? src.name : "Default-Diffuse") + " (Instance)";
            mats[i] = m;
            owned[i] = true;
        }

        public Bounds bounds
        {
            get
            {
                var mf = gameObject.GetComponent<MeshFilter>();
                if (mf != null && mf.sharedMesh != null)
                {
                    var b = mf.sharedMesh.bounds;
                    var box = Box.Around(transform, b.center, b.size);
                    return new Bounds((box.min + box.max) * 0.5f, box.max - box.min);
                }
                return new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public int maximumLOD = -1;
        Shader() { }
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!shaders.TryGetValue(name, out s) || !Object.Alive(s)) { s = new Shader(); s.name = name; shaders[name] = s; }
            return s;
        }
        public bool isSupported { get { return true; } }
        public int renderQueue { get { return 2000; } }
        public static int globalMaximumLOD = int.MaxValue;
        public static void SetGlobalColor(string propertyName, Color color) { }
        public static void SetGlobalFloat(string propertyName, float value) { }
        public static void SetGlobalTexture(string propertyName, Texture tex) { }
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
        public Material(string contents) { shader = Shader.Find("Diffuse"); }

        public void CopyPropertiesFromMaterial(Material m)
        {
            foreach (var kv in m.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in m.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in m.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in m.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in m.scales) scales[kv.Key] = kv.Value;
            renderQueue = m.renderQueue;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : new Color(1f, 1f, 1f, 1f); }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
        public void SetInt(string propertyName, int value) { floats[propertyName] = value; }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0, 0); }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1); }
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName) || floats.ContainsKey(propertyName);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        public int anisoLevel = 1;
        public float mipMapBias;
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public Texture2D(string name, int width, int height) : this(width, height) { this.name = name; }
        public Color GetPixel(int x, int y) { return new Color(1f, 1f, 1f, 1f); }
        public Color GetPixelBilinear(float u, float v) { return new Color(1f, 1f, 1f, 1f); }
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Resize(int width, int height) { this.width = width; this.height = height; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Vector2[] uvs2 = new Vector2[0];
        Color[] cols = new Color[0];
        int[] tris = new int[0];
        Bounds bnds;

        public Mesh() { name = ""; }

        internal override void OnCloned()
        {
            verts = (Vector3[])verts.Clone(); norms = (Vector3[])norms.Clone(); uvs = (Vector2[])uvs.Clone();
            uvs2 = (Vector2[])uvs2.Clone(); cols = (Color[])cols.Clone(); tris = (int[])tris.Clone();
        }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
        public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
        public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
        public Vector2[] uv1 { get { return Copy(uvs2); } set { uvs2 = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(uvs2); } set { uvs2 = Copy(value); } }
        public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
        public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); } }
        public int vertexCount { get { return verts.Length; } }
        public int subMeshCount { get { return 1; } set { } }
        public Bounds bounds { get { return bnds; } set { bnds = value; } }
        public int[] GetTriangles(int submesh) { return triangles; }
        public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; uvs2 = new Vector2[0];
            cols = new Color[0]; tris = new int[0]; bnds = new Bounds();
        }
        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bnds = new Bounds(); return; }
            Vector3 mn = verts[0], mx = verts[0];
            foreach (var v in verts) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
            bnds = new Bounds((mn + mx) * 0.5f, mx - mn);
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
                var f = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }
        public void MarkDynamic() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        Mesh meshRef;
        bool owned;
        internal override void OnCloned() { owned = false; }
        public Mesh sharedMesh { get { return meshRef; } set { meshRef = value; owned = false; } }
        // Unity 4: reading .mesh makes this filter its own copy of the shared mesh on first access.
        public Mesh mesh
        {
            get
            {
                if (!owned || !Object.Alive(meshRef))
                {
                    Mesh m;
                    if (Object.Alive(meshRef)) { m = (Mesh)meshRef.ShallowCopy(); m.OnCloned(); m.name = meshRef.name + " Instance"; }
                    else m = new Mesh();
                    meshRef = m; owned = true;
                }
                return meshRef;
            }
            set { meshRef = value; owned = true; }
        }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public LightShadows shadows;
        public float shadowStrength = 1f;
        public int cullingMask = -1;
    }

    public class ParticleSystem : Component
    {
        bool playing = true;
        bool paused;
        public float time;
        public float playbackSpeed = 1f;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float startRotation;
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public float gravityModifier;
        public float duration = 5f;
        public int maxParticles = 1000;
        public int particleCount { get { return 0; } }
        public bool isPlaying { get { return playing && !paused; } }
        public bool isStopped { get { return !playing; } }
        public bool isPaused { get { return paused; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; paused = false; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; paused = false; time = 0f; }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return playing; }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
            paused = true;
        }
    }

    public class TextAsset : Object
    {
        string content = "";
        public TextAsset() { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }
}
