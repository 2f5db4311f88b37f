// Part of the stand-in of the Unity 4 engine: the host API (what Unity's player does) and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 1f / 30f;
        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Sounds = new List<string>();
        public static readonly List<string> GuiLabels = new List<string>();
        public static event Action<string> Output;
        public static bool QuitRequested;
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static SystemLanguage Language = SystemLanguage.English;
        public static string PlayerPrefsFile;

        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly bool[] MouseButtons = new bool[3];
        public static Vector3 MousePosition;
        public static readonly List<Touch> Touches = new List<Touch>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<string> Buttons = new HashSet<string>();
        public static Vector3 Acceleration;

        // ---- bookkeeping ----
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        struct PendingDestroy { public Object obj; public float at; }
        static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        static bool quitMessagesSent;

        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
        internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly bool[] prevMouse = new bool[3];

        internal static void Print(string line)
        {
            var o = Output;
            if (o != null) o(line);
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Print("exception: " + e);
        }

        // ---- host calls ----
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            Exceptions.Clear(); Logs.Clear(); Sounds.Clear(); GuiLabels.Clear();
            QuitRequested = false; quitMessagesSent = false;
            Keys.Clear(); keysDown.Clear(); prevKeys.Clear();
            for (int i = 0; i < 3; i++) { MouseButtons[i] = false; mouseDown[i] = false; mouseUp[i] = false; prevMouse[i] = false; }
            MousePosition = Vector3.zero;
            Touches.Clear(); Axes.Clear();
            Buttons.Clear();
            Acceleration = new Vector3(-1f, 0f, 0f);   // the device at rest, upright in landscape left
            FrameTime = 1f / 30f;
            ScreenWidth = 1280; ScreenHeight = 720;
            Platform = RuntimePlatform.Android;
            Language = SystemLanguage.English;
            Time.ResetClock();
            Application.ResetState();
            Screen.ResetState();
            QualitySettings.ResetState();
            RenderSettings.ResetState();
            Physics.ResetState();
            Camera.ResetState();
        }

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        public static void LoadLevel(int index)
        {
            var roots = new List<GameObject>();
            foreach (var go in objects)
                if (!go.destroyed && go.transformRef.parentRef == null && !go.dontDestroyOnLoad) roots.Add(go);
            foreach (var go in roots) DestroyTree(go, go.activeSelfFlag, true);
            objects.RemoveAll(o => o.destroyed);
            pendingDestroys.RemoveAll(p => !Object.Alive(p.obj));
            Physics.ResetState();
            KeyValuePair<string, Action> scene;
            bool known = scenes.TryGetValue(index, out scene);
            Application.loadedLevelValue = index;
            Application.loadedLevelNameValue = known ? scene.Key : "";
            // When the index is unknown, the old scene is already destroyed and loadedLevel
            // already changed by this point. Unity logs this error and keeps the current scene.
            if (!known) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
            try { scene.Value(); }
            catch (Exception e) { Report(e); }
            foreach (var b in Behaviours())
                if (b.go.activeInHierarchy) Call(b, "OnLevelWasLoaded", index);
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);

            keysDown.Clear();
            foreach (var k in Keys) if (!prevKeys.Contains(k)) keysDown.Add(k);
            prevKeys.Clear(); prevKeys.UnionWith(Keys);
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = MouseButtons[i] && !prevMouse[i];
                mouseUp[i] = !MouseButtons[i] && prevMouse[i];
                prevMouse[i] = MouseButtons[i];
            }

            var list = Behaviours();
            foreach (var b in list)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in list)
                if (b.started && Runs(b)) Call(b, "Update");
            // Coroutines of a disabled behaviour still advance, as in Unity. While the object is
            // inactive in the hierarchy, this loop skips them, whereas Unity stops an object's
            // coroutines when it is deactivated.
            foreach (var b in list)
                if (Object.Alive(b) && b.go.activeInHierarchy) RunCoroutines(b);
            foreach (var b in list)
                if (b.started && Runs(b)) Call(b, "LateUpdate");
            // FixedUpdate runs exactly once per frame, after LateUpdate, and Physics.Step follows
            // it. Unity runs FixedUpdate and the physics step on a fixed timestep before Update,
            // zero or more times per frame.
            foreach (var b in list)
                if (b.started && Runs(b)) Call(b, "FixedUpdate");
            Physics.Step();
            GuiLabels.Clear();
            // OnGUI is called once per frame with no GUI events. Unity calls it for each GUI
            // event, usually several times a frame.
            foreach (var b in list)
                if (b.started && Runs(b)) Call(b, "OnGUI");
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            float t = 0f;
            while (t < seconds - 1e-5f) { Frame(); t += FrameTime; }
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabledFlag && b.go != null && b.go.activeInHierarchy; }

        static void EndOfFrame()
        {
            if (pendingDestroys.Count > 0)
            {
                var due = new List<Object>();
                for (int i = 0; i < pendingDestroys.Count; i++)
                    if (pendingDestroys[i].at <= Time.time) { due.Add(pendingDestroys[i].obj); pendingDestroys.RemoveAt(i); i--; }
                foreach (var o in due) if (Object.Alive(o)) DestroyNow(o);
            }
            // The quit request only sends OnApplicationQuit once, at the end of this frame. Frame
            // and Run keep going afterwards, while Unity shuts the player down.
            if (QuitRequested && !quitMessagesSent)
            {
                quitMessagesSent = true;
                foreach (var b in Behaviours()) if (b.go.activeInHierarchy) Call(b, "OnApplicationQuit");
            }
            foreach (var op in pendingLoads.ToArray())
            {
                if (op.allowSceneActivation && Time.frameCount > op.activationFrame)
                {
                    pendingLoads.Remove(op);
                    LoadLevel(op.level);
                    op.progressValue = 1f;
                    op.done = true;
                    break;
                }
            }
        }

        // ---- registry ----
        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var go in objects)
            {
                if (go.destroyed) continue;
                foreach (var c in go.components)
                {
                    var b = c as MonoBehaviour;
                    if (b != null && !b.destroyed) l.Add(b);
                }
            }
            return l;
        }

        internal static IEnumerable<Component> ActiveComponents(Type type)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                if (go.destroyed || !go.activeInHierarchy) continue;
                var cs = go.components;
                for (int j = 0; j < cs.Count; j++)
                    if (!cs[j].destroyed && type.IsInstanceOfType(cs[j])) yield return cs[j];
            }
        }

        // ---- activation ----
        internal static void AwakeAndEnable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            var b = c as Behaviour;
            if (b != null && b.enabledFlag && !b.destroyed) Call(b, "OnEnable");
        }

        // go has just become active in the hierarchy
        internal static void Activated(GameObject go)
        {
            if (go.destroyed || !go.activeSelfFlag) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) AwakeAndEnable(c);
            foreach (var ch in go.transformRef.children.ToArray()) Activated(ch.gameObject);
        }

        // go (active in hierarchy until now) is about to be inactive
        internal static void Deactivating(GameObject go)
        {
            if (go.destroyed || !go.activeSelfFlag) return;
            foreach (var c in go.components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && !b.destroyed && b.awoken && b.enabledFlag) Call(b, "OnDisable");
            }
            foreach (var ch in go.transformRef.children.ToArray()) Deactivating(ch.gameObject);
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroys.Add(new PendingDestroy { obj = obj, at = Time.time + Math.Max(0f, t) });
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            var go = obj as GameObject;
            if (go != null)
            {
                bool active = go.activeInHierarchy;
                DestroyTree(go, active, true);
                var p = go.transformRef.parentRef;
                if (p != null) p.children.Remove(go.transformRef);
                objects.RemoveAll(o => o.destroyed);
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (c.go != null && !c.go.destroyed)
                {
                    var b = c as Behaviour;
                    if (b != null && b.awoken && b.enabledFlag && c.go.activeInHierarchy) Call(b, "OnDisable");
                    if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                    c.go.components.Remove(c);
                }
                c.destroyed = true;
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool active, bool callbacks)
        {
            if (go.destroyed) return;
            bool act = active && go.activeSelfFlag;
            if (callbacks)
            {
                foreach (var c in go.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b != null && act && b.awoken && b.enabledFlag && !b.destroyed) Call(b, "OnDisable");
                }
                foreach (var c in go.components.ToArray())
                    if (c.awoken && c is MonoBehaviour && !c.destroyed) Call(c, "OnDestroy");
            }
            foreach (var ch in go.transformRef.children.ToArray()) DestroyTree(ch.gameObject, act, callbacks);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if (srcGo == null)
            {
                var mat = original as Material;
                if (mat != null) { var m = new Material(mat); m.name = mat.name + "(Clone)"; return m; }
                var copy = original.ShallowCopy();
                copy.OnCloned();
                copy.name = original.name + "(Clone)";
                RemapFields(copy, new Dictionary<Object, Object>());
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            var root = CloneTree(srcGo, null, map, created);
            root.name = srcGo.name + "(Clone)";
            if (position.HasValue)
            {
                root.transformRef.position = position.Value;
                root.transformRef.rotation = rotation.Value;
            }
            else
            {
                root.transformRef.position = srcGo.transformRef.position;
                root.transformRef.rotation = srcGo.transformRef.rotation;
            }
            foreach (var go in created)
                foreach (var c in go.components) RemapFields(c, map);
            if (root.activeInHierarchy) Activated(root);
            if (original is GameObject) return root;
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(true);
            go.name = src.name;
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            created.Add(go);
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component nc;
                if (c is Transform)
                {
                    var t = new Transform();
                    t.CloneLocalFrom((Transform)c);
                    go.transformRef = t;
                    nc = t;
                }
                else
                {
                    nc = (Component)c.ShallowCopy();
                    nc.awoken = false;
                    nc.OnCloned();
                }
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            if (parent != null) { go.transformRef.parentRef = parent; parent.children.Add(go.transformRef); }
            objects.Add(go);
            foreach (var ch in src.transformRef.children)
                if (!ch.gameObject.destroyed) CloneTree(ch.gameObject, go.transformRef, map, created);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static List<FieldInfo> CloneFields(Type t)
        {
            List<FieldInfo> l;
            if (fieldCache.TryGetValue(t, out l)) return l;
            l = new List<FieldInfo>();
            for (var x = t; x != null && x != typeof(object); x = x.BaseType)
            {
                if (x == typeof(Object) || x == typeof(Component) || x == typeof(Behaviour) || x == typeof(MonoBehaviour) || x == typeof(Transform) || x == typeof(GameObject)) continue;
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    var ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft)) continue;
                    if (ft.IsValueType && !ft.IsDefined(typeof(SerializableAttribute), false)) continue;
                    l.Add(f);
                }
            }
            fieldCache[t] = l;
            return l;
        }

        static void RemapFields(object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in CloneFields(target.GetType()))
            {
                var v = f.GetValue(target);
                if (v == null) continue;
                var nv = RemapValue(v, map, depth);
                if (!ReferenceEquals(nv, v) || f.FieldType.IsValueType) f.SetValue(target, nv);
            }
        }

        static object RemapValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (depth > 6) return v;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            var arr = v as Array;
            if (arr != null)
            {
                if (arr.Rank != 1) return v;
                var na = (Array)arr.Clone();
                var et = t.GetElementType();
                if (!(et.IsPrimitive || et.IsEnum || et == typeof(string)))
                    for (int i = 0; i < na.Length; i++) na.SetValue(RemapValue(na.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in src) nl.Add(RemapValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IDictionary) && !(v is IEnumerable && !t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("System")))
            {
                var copy = memberwiseClone.Invoke(v, null);
                RemapFields(copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        // ---- callbacks by reflection ----
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!methodCache.TryGetValue(type, out d)) { d = new Dictionary<string, MethodInfo>(); methodCache[type] = d; }
            MethodInfo m;
            if (d.TryGetValue(name, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
            }
            d[name] = m;
            return m;
        }

        // Calls a message method if the object has one; returns whether it had one. Exceptions are recorded.
        internal static bool Call(object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(target, ps.Length == 1 ? new[] { arg } : null);
                var e = result as IEnumerator;
                var mb = target as MonoBehaviour;
                // Any message method that returns an IEnumerator is run as a coroutine here, Awake
                // and Update included. Unity allows this only for some messages, such as Start,
                // and rejects it for Awake and Update.
                if (e != null && mb != null) StartCoroutine(mb, e, name);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        // ---- coroutines and Invoke ----
        internal sealed class CoroutineState
        {
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public bool done;
            public object waitFor;
            public int lastFrame = -1;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var s = new CoroutineState();
            var handle = new Coroutine { state = s };
            if (routine == null) { s.done = true; return handle; }
            s.stack.Push(routine);
            Step(s);
            if (!s.done) owner.coroutines.Add(s);
            return handle;
        }

        static void Step(CoroutineState s)
        {
            s.lastFrame = Time.frameCount;
            if (s.waitFor != null)
            {
                var c = s.waitFor as Coroutine;
                if (c != null && c.state != null && !c.state.done) return;
                var op = s.waitFor as AsyncOperation;
                if (op != null && !op.isDone) return;
                s.waitFor = null;
            }
            while (!s.done)
            {
                if (s.stack.Count == 0) { s.done = true; return; }
                var top = s.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); s.done = true; return; }
                if (!more) { s.stack.Pop(); continue; }
                var cur = top.Current;
                if (cur == null) return;
                if (cur is Coroutine || cur is AsyncOperation) { s.waitFor = cur; return; }
                var ie = cur as IEnumerator;
                if (ie != null) { s.stack.Push(ie); continue; }
                // Any other non-null yielded object, one that is not a Coroutine, AsyncOperation
                // or IEnumerator, just resumes on the next frame. In Unity, a yield instruction
                // such as WaitForSeconds sets its own wait.
                return;
            }
        }

        static void RunCoroutines(MonoBehaviour b)
        {
            if (b.coroutines.Count > 0)
            {
                foreach (var s in b.coroutines.ToArray())
                    if (!s.done && s.lastFrame != Time.frameCount && Object.Alive(b)) Step(s);
                b.coroutines.RemoveAll(s => s.done);
            }
        }
    }
}
