// Stand-in for the Unity player's core: the object registry, the player loop (Awake, OnEnable,
// Start, FixedUpdate, physics, Update, Invoke, coroutines, LateUpdate, destroys), scene loading
// and Instantiate. The host (example/) drives it. Own code, written from what src calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Behaviour> s_pendingAwake = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_building;
        static string s_pendingScene;
        internal static AsyncOperation s_pendingAsync;
        public static bool quitRequested;

        class InvokeCall { public MonoBehaviour target; public string method; public float due, rate; }

        /// <summary>Clears everything: a new run of the player.</summary>
        public static void Reset()
        {
            s_objects.Clear(); Physics.s_components.Clear(); s_pendingAwake.Clear(); s_destroys.Clear(); s_invokes.Clear(); s_coroutines.Clear();
            s_pendingScene = null; s_pendingAsync = null; s_building = 0; quitRequested = false;
            Time.Reset(); Input.Reset(); Random.Reset(); Application.loadedLevelName = ""; PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action builder) { s_scenes[name] = builder; }

        internal static void RequestScene(string name)
        {
            // An unknown scene name throws here, whereas Unity logs an error and loads nothing.
            if (!s_scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: no scene of that name is registered");
            s_pendingScene = name;
        }

        /// <summary>Host: called with the scene's name just before it is left.</summary>
        public static Action<string> SceneLeaving;

        internal static void CancelSceneRequest() { s_pendingScene = null; }

        /// <summary>Loads a scene at once, as the player loads the first scene.</summary>
        public static void LoadScene(string name)
        {
            RequestScene(name);
            DoSceneLoad();
        }

        static void DoSceneLoad()
        {
            string name = s_pendingScene;
            s_pendingScene = null;
            if (SceneLeaving != null && Application.loadedLevelName != "") SceneLeaving(Application.loadedLevelName);
            foreach (GameObject go in s_objects.Where(g => g.transform.parent == null && !g.m_keep).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            Console.WriteLine("[scene] " + name);
            Build(s_scenes[name]);
            if (s_pendingAsync != null) { s_pendingAsync.isDone = true; s_pendingAsync.progress = 1; s_pendingAsync = null; }
        }

        /// <summary>Runs a builder with Awake held back until it ends, as a scene's objects are
        /// deserialized before any of them wakes.</summary>
        public static T Build<T>(Func<T> builder)
        {
            s_building++;
            T result;
            try { result = builder(); }
            finally { s_building--; }
            if (s_building == 0) FlushAwake();
            return result;
        }
        public static void Build(Action builder) { Build<object>(() => { builder(); return null; }); }

        /// <summary>Takes a built object out of the scene: it becomes an asset, a prefab.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.Walk(true).ToList())
            {
                s_objects.Remove(t.gameObject);
                t.gameObject.m_asset = true;
                Physics.s_components.RemoveAll(c => c.gameObject == t.gameObject);
                foreach (Component c in t.gameObject.m_components) s_pendingAwake.Remove(c as Behaviour);
            }
            return go;
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }
        /// <summary>The live objects; callers only read, so no copy is made.</summary>
        internal static IEnumerable<GameObject> Objects() { return s_objects.Where(g => !g.m_destroyed); }
        internal static IEnumerable<Component> AllComponents()
        {
            return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.Where(c => !c.m_destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))).ToList();
        }

        internal static void ComponentAdded(Component c)
        {
            Transform.s_structure++;
            if ((c is Collider || c is Rigidbody) && !c.gameObject.m_asset) Physics.s_components.Add(c);
            Behaviour b = c as Behaviour;
            if (b == null || c.gameObject.m_asset) return;
            if (s_building > 0) { s_pendingAwake.Add(b); return; }
            if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static void FlushAwake()
        {
            List<Behaviour> list = s_pendingAwake.ToList();
            s_pendingAwake.Clear();
            foreach (Behaviour b in list)
                if (!b.m_awoken && !b.m_destroyed && b.gameObject.activeInHierarchy && !b.gameObject.m_asset) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            b.m_awoken = true;
            Call(b, "Awake", null);
            if (b.IsLive) Call(b, "OnEnable", null);
        }

        internal static List<Behaviour> LiveBehaviours(GameObject go)
        {
            return go.transform.Walk(true).SelectMany(t => t.gameObject.m_components).OfType<Behaviour>().Where(b => b.IsLive).ToList();
        }

        internal static void ActivationChanged(GameObject go, List<Behaviour> before)
        {
            if (go.m_asset) return;
            List<Behaviour> after = LiveBehaviours(go);
            foreach (Behaviour b in before.Where(b => !after.Contains(b)))
            {
                if (b.m_awoken) Call(b, "OnDisable", null);
                StopCoroutines(b as MonoBehaviour, c => true);
            }
            if (s_building > 0) { s_pendingAwake.AddRange(after.Where(b => !before.Contains(b) && !b.m_awoken)); return; }
            foreach (Behaviour b in after.Where(b => !before.Contains(b)))
            {
                if (!b.m_awoken) Wake(b);
                else if (b.IsLive) Call(b, "OnEnable", null);
            }
        }

        internal static MethodInfo Find(Type type, string method)
        {
            var key = (type, method);
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == method && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_methods[key] = m;
        }

        /// <summary>Calls a message method by name, as Unity does; an IEnumerator result starts a coroutine.</summary>
        internal static bool Call(Component c, string method, object arg)
        {
            if (!(c is MonoBehaviour)) return false;
            MethodInfo m = Find(c.GetType(), method);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            object r;
            try { r = m.Invoke(c, args); }
            catch (TargetInvocationException e) { ReportException(e.InnerException); return true; }
            if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
            return true;
        }

        public static Action<Exception> OnException = e => Console.WriteLine("[exception] " + e);
        internal static void ReportException(Exception e) { OnException(e); }

        // ---------------- destroy ----------------
        internal static void Destroy(Object o, float delay)
        {
            if (Object.IsNull(o)) return;
            s_destroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
        }

        public static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToList()) DestroyComponent(c);
                go.m_destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                s_objects.Remove(go);
            }
            else if (o is Component)
            {
                // Destroying a Transform returns silently here, whereas Unity refuses it with a
                // logged error.
                if (o is Transform) return;
                DestroyComponent((Component)o);
                ((Component)o).gameObject.m_components.Remove((Component)o);
            }
            else o.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_awoken)
            {
                if (b.IsLive) Call(b, "OnDisable", null);
                Call(b, "OnDestroy", null);
            }
            c.m_destroyed = true;
            Transform.s_structure++;
            if (c is Collider || c is Rigidbody) Physics.s_components.Remove(c);
            StopCoroutines(c as MonoBehaviour, x => true);
            s_invokes.RemoveAll(i => i.target == c);
        }

        // ---------------- Instantiate ----------------
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null) return original.CloneRaw();
            var map = new Dictionary<Object, Object>();
            GameObject copy = Build(() =>
            {
                GameObject c = Copy(source, null, map);
                c.name = source.name + "(Clone)";
                if (position.HasValue) c.transform.position = position.Value;
                if (rotation.HasValue) c.transform.rotation = rotation.Value;
                foreach (Component comp in map.Values.OfType<Component>()) Remap(comp, map);
                return c;
            });
            return map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.m_active = src.m_active;
            Transform t = go.transform;
            map[src.transform] = t;
            t.m_parent = parent;
            if (parent != null) parent.m_children.Add(t);
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            foreach (Component c in src.m_components.Where(c => !(c is Transform) && !c.m_destroyed))
            {
                Component copy = (Component)c.CloneRaw();
                copy.m_go = go;
                Behaviour b = copy as Behaviour;
                if (b != null) { b.m_awoken = false; b.m_started = false; }
                CloneOwnedState(copy);
                map[c] = copy;
                go.m_components.Add(copy);
                ComponentAdded(copy);
            }
            foreach (Transform child in src.transform.m_children) Copy(child.gameObject, t, map);
            return go;
        }

        static void CloneOwnedState(Component c)
        {
            var owned = c as ICopyOwned;
            if (owned != null) owned.CopyOwned();
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Points the copy's references into the copied hierarchy, and copies its arrays,
        /// lists and serializable nested objects, as Unity's serialization does.</summary>
        static void Remap(object target, Dictionary<Object, Object> map, int depth = 0)
        {
            IEnumerable<FieldInfo> fields = target is Component ? Fields(target.GetType()) : target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo f in fields)
                f.SetValue(target, Copied(f.GetValue(target), map, depth));
        }

        static object Copied(object v, Dictionary<Object, Object> map, int depth)
        {
            Object mapped;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) return map.TryGetValue((Object)v, out mapped) ? mapped : v;
            // Nested serializable data more than about five levels down is shared with the
            // original here, not copied; Unity's serialization goes down to ten levels.
            if (depth > 4) return v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Copied(a.GetValue(i), map, depth + 1), i);
                return a;
            }
            Type t = v.GetType();
            if (v is IList && t.IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(Copied(e, map, depth + 1));
                return l;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && (t.IsClass || !t.Namespace.StartsWith("UnityEngine")))
            {
                object copy = t.IsClass ? s_memberwiseClone.Invoke(v, null) : v;
                Remap(copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        // ---------------- Invoke and coroutines ----------------
        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            s_invokes.Add(new InvokeCall { target = b, method = method, due = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour b, string method) { s_invokes.RemoveAll(i => i.target == b && (method == null || i.method == method)); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_owner = owner, m_root = routine };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (Coroutine c in s_coroutines.Where(c => c.m_owner == owner && which(c)).ToList()) { c.m_done = true; s_coroutines.Remove(c); }
        }

        static bool Ready(Coroutine c)
        {
            if (Time.time < c.m_resumeAt) return false;
            Coroutine other = c.m_waitFor as Coroutine;
            if (other != null) return other.m_done;
            AsyncOperation op = c.m_waitFor as AsyncOperation;
            return op == null || op.isDone;
        }

        static void Advance(Coroutine c)
        {
            c.m_waitFor = null;
            while (c.m_stack.Count > 0 && !c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { ReportException(e); more = false; c.m_stack.Clear(); break; }
                if (!more) { c.m_stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) c.m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds;
                else c.m_waitFor = y;
                return;
            }
            c.m_done = true;
            s_coroutines.Remove(c);
        }

        // ---------------- the frame ----------------
        /// <summary>Runs one frame of the player loop at the fixed step.</summary>
        public static void Frame()
        {
            // Each frame advances time by the fixed 0.02 and runs FixedUpdate and one physics step
            // exactly once. In Unity, frame time varies, and FixedUpdate may run zero or several
            // times in a frame.
            Time.BeginFrame(Step);
            EventSystems.PointerEvents.Dispatch();
            RunStarts();
            foreach (Behaviour b in LiveMonoBehaviours()) if (b.IsLive && b.m_started) Call(b, "FixedUpdate", null);
            Physics.Step(Time.deltaTime);
            foreach (Behaviour b in LiveMonoBehaviours()) if (b.IsLive && b.m_started) Call(b, "Update", null);
            foreach (InvokeCall i in s_invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!s_invokes.Contains(i)) continue;
                if (i.rate < 0) s_invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
                if (!i.target.m_destroyed) Call(i.target, i.method, null);
            }
            foreach (Coroutine c in s_coroutines.ToList())
                if (!c.m_done && !c.m_owner.m_destroyed && Ready(c)) Advance(c);
            // Objects made during this frame start before its LateUpdate and its destroys.
            RunStarts();
            foreach (Behaviour b in LiveMonoBehaviours()) if (b.IsLive && b.m_started) Call(b, "LateUpdate", null);
            foreach (var d in s_destroys.Where(d => d.Value <= Time.time).ToList()) { s_destroys.Remove(d); DestroyNow(d.Key); }
            if (s_pendingAsync != null)
            {
                // Progress climbs by a fixed 0.3 per frame, so it holds at 0.9 from the third
                // frame on; in Unity it follows the real loading work.
                s_pendingAsync.progress = Math.Min(0.9f, s_pendingAsync.progress + 0.3f);
                if (s_pendingAsync.progress >= 0.9f && s_pendingAsync.allowSceneActivation) s_pendingScene = s_pendingAsync.m_scene;
            }
            if (s_pendingScene != null) DoSceneLoad();
            // Quitting destroys every object, as the player does on its way out.
            if (quitRequested) foreach (GameObject go in s_objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
        }

        /// <summary>Start for every live behaviour that has not had it; objects made during a Start get theirs too.</summary>
        static void RunStarts()
        {
            for (int round = 0; round < 10; round++)
            {
                List<Behaviour> due = LiveMonoBehaviours().Where(b => !b.m_started).ToList();
                if (due.Count == 0) break;
                foreach (Behaviour b in due)
                {
                    if (!b.IsLive || b.m_started) continue;
                    b.m_started = true;
                    Call(b, "Start", null);
                }
            }
        }

        static List<Behaviour> LiveMonoBehaviours()
        {
            var live = new List<Behaviour>();
            foreach (GameObject g in s_objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.enabled && !b.m_destroyed && b.m_awoken) live.Add(b);
                }
            }
            return live;
        }
    }

    /// <summary>A component whose own reference-type state (a material, a list) Instantiate must
    /// copy rather than share.</summary>
    internal interface ICopyOwned { void CopyOwned(); }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}
