// The engine's loop, headless: the host's handle on the stand-in. It runs frames on a fixed 1/30 s step, calls the
// MonoBehaviour messages by reflection in Unity's order, resumes coroutines and Invokes, destroys at the end of the frame,
// builds scenes and prefabs through the host's builders and fills the serialized fields that a builder left empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
        internal static readonly List<string> BuildScenes = new List<string>();
        internal static readonly List<SceneData> LoadedScenes = new List<SceneData>();
        internal static SceneData ActiveScene;
        static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static readonly List<KeyValuePair<SceneData, AsyncOperation>> pendingUnloads = new List<KeyValuePair<SceneData, AsyncOperation>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static SceneData creationScene;
        static int suspend, buildingPrefab;
        static float fixedAccumulator;
        internal static readonly Assembly EngineAssembly = typeof(Engine).Assembly;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }
        class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }
        enum Phase { Normal, Fixed, End }

        internal static bool Suspended { get { return suspend > 0; } }

        // ---- the host's side ----
        public static void RegisterScene(string name, Action build) { if (!sceneBuilders.ContainsKey(name)) BuildScenes.Add(name); sceneBuilders[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabCache.Remove(path); }
        public static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }

        /// Loads a scene at once (the first scene of a run), outside a frame.
        public static void LoadFirstScene(string name) { if (RequestLoad(name, LoadSceneMode.Single, null)) ProcessSceneOps(); }

        public static void Run(float seconds) { int frames = Mathf.CeilToInt(seconds / Time.FrameStep - 1e-4f); for (int i = 0; i < frames && !Application.quitRequested; i++) Step(); }

        public static void Step()
        {
            Time.Advance();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    CallAll("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    ResumeCoroutines(Phase.Fixed);
                }
                finally { Time.inFixedStep = false; }
            }
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(Phase.Normal);
            CallAll("LateUpdate");
            ResumeCoroutines(Phase.End);
            ProcessDestroys();
            ProcessSceneOps();
            Input.EndFrame();
        }

        /// Sends a message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit…) to every active MonoBehaviour.
        public static void Broadcast(string message, object arg)
        {
            foreach (var g in ActiveObjects().ToList()) SendMessage(g, message, arg);
        }

        /// Drops every object, scene, coroutine, timer and loaded asset bundle, and resets time and input (for tests); the builders stay.
        public static void Reset()
        {
            foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear(); LoadedScenes.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); pendingLoads.Clear(); pendingUnloads.Clear();
            prefabCache.Clear();
            ActiveScene = null; creationScene = null; suspend = 0; buildingPrefab = 0; fixedAccumulator = 0;
            Application.quitRequested = false;
            Time.timeScale = 1; Time.time = 0; Time.unscaledTime = 0; Time.frameCount = 0; Time.timeSinceLevelLoad = 0; Time.fixedTime = 0;
            Input.Reset();
            AssetBundle.Reset();
        }

        public static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(r => Subtree(r)); }

        // ---- objects ----
        internal static void Register(GameObject go)
        {
            if (buildingPrefab > 0) { go.isPrefab = true; return; }
            go.sceneData = creationScene ?? ActiveScene ?? (ActiveScene = CreateScene("Untitled"));
            roots.Add(go);
        }
        internal static void Unroot(GameObject go) { roots.Remove(go); }
        internal static void Reroot(GameObject go) { if (!go.isPrefab && !go.destroyed && !roots.Contains(go)) roots.Add(go); }
        internal static int RootIndex(GameObject go) { var d = go.sceneData; return roots.Where(r => r.sceneData == d).ToList().IndexOf(go); }
        internal static IEnumerable<GameObject> Roots() { return roots; }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Subtree(c.gameObject)) yield return d;
        }
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) CollectActive(r, list);
            return list;
        }
        static void CollectActive(GameObject g, List<GameObject> list)
        {
            if (g.destroyed || !g.activeSelf) return;
            list.Add(g);
            foreach (var c in g.transform.children.ToArray()) CollectActive(c.gameObject, list);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            var objects = includeInactive ? AllObjects() : ActiveObjects();
            if (type == typeof(GameObject)) return objects.Cast<Object>();
            return objects.SelectMany(g => g.Live).Where(c => type.IsInstanceOfType(c)).Cast<Object>();
        }

        internal static GameObject Find(string name)
        {
            if (name == null) return null;
            if (!name.Contains("/")) return ActiveObjects().FirstOrDefault(g => g.name == name);
            bool fromRoot = name.StartsWith("/");
            var parts = name.Trim('/').Split(new[] { '/' }, 2);
            var starts = fromRoot ? roots.Where(r => r.activeSelf && !r.destroyed) : ActiveObjects();
            foreach (var s in starts.Where(g => g.name == parts[0]).ToList())
            {
                var t = parts.Length > 1 ? s.transform.Find(parts[1]) : s.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneData = dontDestroyScene;
        }

        // ---- life cycle ----
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (Suspended) return;
            if (active) Activate(go); else Deactivate(go);
        }
        internal static void Activate(GameObject go)
        {
            foreach (var g in Subtree(go).ToList())
            {
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is Behaviour b) || b.destroyed || !g.activeInHierarchy) continue;
                    EnableBehaviour(b);
                }
            }
        }
        static void Deactivate(GameObject go)
        {
            foreach (var g in Subtree(go).ToList())
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b && b.enableCalled) { DisableBehaviour(b); StopCoroutines(b as MonoBehaviour, x => true); }
        }
        internal static void EnableBehaviour(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableCalled = true; Call(b, "OnEnable"); }
        }
        internal static void DisableBehaviour(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        static void RunStarts()
        {
            foreach (var g in ActiveObjects())
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b && !b.started && b.awoken && b.enabled && !b.destroyed && g.activeInHierarchy)
                    {
                        b.started = true;
                        var r = Call(b, "Start");
                        if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
                    }
        }
        static void CallAll(string message)
        {
            foreach (var g in ActiveObjects())
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed || !g.activeInHierarchy) continue;
                    if (c is Behaviour b && !(b.enabled && b.started)) continue;
                    Call(c, message);
                }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }
        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            catch (ArgumentException e) { Debug.LogException(e); return null; }
        }
        internal static object Call(Component c, string message)
        {
            var m = FindMethod(c.GetType(), message, 0);
            return m == null ? null : Invoke(m, c, null);
        }
        internal static bool SendMessage(GameObject go, string message, object value)
        {
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = value != null ? FindMethod(c.GetType(), message, 1) : null;
                if (m == null) m = FindMethod(c.GetType(), message, 0);
                if (m == null && value == null) m = FindMethod(c.GetType(), message, 1);
                if (m == null) continue;
                any = true;
                var r = Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
                if (r is IEnumerator e && go.activeInHierarchy) StartCoroutine((MonoBehaviour)c, e);
            }
            return any;
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        static void ProcessDestroys()
        {
            var due = pendingDestroys.Where(p => p.Value <= Time.time + 1e-5f).ToList();
            pendingDestroys.RemoveAll(p => p.Value <= Time.time + 1e-5f);
            foreach (var p in due) if (!Object.IsNull(p.Key)) DestroyNow(p.Key);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is Behaviour b) DisableBehaviour(b);
                foreach (var g in all) foreach (var c in g.components.ToArray()) DestroyComponent(c, false);
                foreach (var g in all) g.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Transform t) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + t.name + "' instead.");
            else if (obj is Component c) { DestroyComponent(c, true); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool disable)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (disable) DisableBehaviour(b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => i.owner == mb); }
            c.destroyed = true;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine continue failure"); return null; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c, Phase.Normal);
            return c;
        }
        static void Advance(Coroutine c, Phase phase)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator e2 && !(cur is CustomYieldInstruction)) { c.stack.Push(e2); continue; }
                c.waiting = cur;
                c.yieldedFrame = Time.frameCount;
                c.yieldedPhase = (int)phase;
                if (cur is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }
        static bool Ready(Coroutine c, Phase phase)
        {
            bool later = c.yieldedFrame < Time.frameCount || c.yieldedPhase != (int)phase;
            switch (c.waiting)
            {
                case WaitForEndOfFrame _: return phase == Phase.End && later;
                case WaitForFixedUpdate _: return phase == Phase.Fixed && later;
            }
            if (phase != Phase.Normal) return false;
            switch (c.waiting)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f && later;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return c.yieldedFrame < Time.frameCount;
            }
        }
        static void ResumeCoroutines(Phase phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
                if (Ready(c, phase)) Advance(c, phase);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null && ReferenceEquals(owner, null)) return;
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method)); }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due - 1e-5f) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                var m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Invoke(m, i.owner, null);
            }
        }

        // ---- scenes ----
        internal static string SceneNameAt(int index) { return index >= 0 && index < BuildScenes.Count ? BuildScenes[index] : "#" + index; }
        internal static SceneData CreateScene(string name)
        {
            var d = new SceneData { name = name, isLoaded = true };
            LoadedScenes.Add(d);
            return d;
        }
        internal static bool SetActiveScene(SceneData d)
        {
            if (d == null || !d.isLoaded) return false;
            var old = ActiveScene;
            ActiveScene = d;
            if (old != d) SceneManager.RaiseActiveChanged(new Scene(old), new Scene(d));
            return true;
        }
        internal static void MoveToScene(GameObject go, SceneData d) { if (go.transform.parent == null && d != null) go.sceneData = d; }

        internal static bool RequestLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (name == null || !sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            pendingLoads.Add(new PendingLoad { name = name, mode = mode, op = op });
            return true;
        }
        internal static void RequestUnload(SceneData d, AsyncOperation op) { pendingUnloads.Add(new KeyValuePair<SceneData, AsyncOperation>(d, op)); }

        static void ProcessSceneOps()
        {
            foreach (var u in pendingUnloads.ToList())
            {
                pendingUnloads.Remove(u);
                if (u.Key.isLoaded) UnloadNow(u.Key);
                u.Value.Finish();
            }
            foreach (var p in pendingLoads.ToList())
            {
                if (p.op != null && p.op.holdActivation) continue;
                pendingLoads.Remove(p);
                LoadNow(p.name, p.mode);
                p.op?.Finish();
            }
        }
        internal static void UnloadNow(SceneData d)
        {
            foreach (var r in roots.Where(r => r.sceneData == d).ToList()) DestroyNow(r);
            d.isLoaded = false;
            LoadedScenes.Remove(d);
            if (ActiveScene == d) ActiveScene = LoadedScenes.FirstOrDefault();
            SceneManager.RaiseUnloaded(new Scene(d));
        }
        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var d in LoadedScenes.ToList()) UnloadNow(d);
                pendingDestroys.RemoveAll(p => Object.IsNull(p.Key));
            }
            var data = CreateScene(name);
            data.buildIndex = BuildScenes.IndexOf(name);
            if (mode == LoadSceneMode.Single || ActiveScene == null) SetActiveScene(data);
            var before = creationScene;
            creationScene = data;
            suspend++;
            try { sceneBuilders[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { suspend--; creationScene = before; }
            var sceneRoots = roots.Where(r => r.sceneData == data).ToList();
            FillPlaceholders(sceneRoots);
            if (mode == LoadSceneMode.Single) Time.timeSinceLevelLoad = 0;
            foreach (var r in sceneRoots) if (r.activeInHierarchy) Activate(r);
            SceneManager.RaiseLoaded(new Scene(data), mode);
            if (mode == LoadSceneMode.Single)
                foreach (var g in ActiveObjects())
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && FindMethod(mb.GetType(), "OnLevelWasLoaded", 1) is MethodInfo m) Invoke(m, mb, new object[] { data.buildIndex });
        }

        // ---- prefabs ----
        /// The prefab that the host's builder makes for this path (built once, kept as an inactive template), or null.
        public static GameObject LoadPrefab(string path)
        {
            if (prefabCache.TryGetValue(path, out var p) && p) return p;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            buildingPrefab++; suspend++;
            try { p = build(); }
            finally { buildingPrefab--; suspend--; }
            if (p == null) return null;
            FillPlaceholders(new[] { p });
            prefabCache[path] = p;
            return p;
        }
        internal static void BeginClone() { suspend++; }
        internal static void EndClone() { suspend--; }

        // ---- the scene file's part: blank objects for serialized fields left empty ----
        static void FillPlaceholders(IEnumerable<GameObject> rootObjects)
        {
            foreach (var r in rootObjects.ToList())
                foreach (var g in Subtree(r).ToList())
                    foreach (var c in g.components.ToArray())
                        if (c.GetType().Assembly != EngineAssembly) FillFields(c, g, 0);
        }
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");
        }
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f)) yield return f;
        }
        // References that a scene leaves empty on purpose (the code then finds the object itself): given no blank.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>> leftEmpty = new System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>>();
        public static void LeaveEmpty(Object component, string field) { leftEmpty.GetOrCreateValue(component).Add(field); }
        static void FillFields(object target, GameObject owner, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                // Fields marked HideInInspector are skipped here and keep whatever value they had.
                // Unity still serializes them, because that attribute only hides a field in the
                // Inspector.
                if (f.GetCustomAttributes(true).Any(a => a.GetType().Name == "HideInInspector")) continue;
                if (leftEmpty.TryGetValue(target, out var empty) && empty.Contains(f.Name)) continue;
                var v = f.GetValue(target);
                if (v is Object o ? !Object.IsNull(o) : v != null)
                {
                    // Nesting stops at depth 6 here, so plain classes nested deeper are not
                    // filled. Unity's own limit for serialized nesting is 10 levels.
                    if (depth < 6 && IsPlainSerializable(f.FieldType)) FillFields(v, owner, depth + 1);
                    continue;
                }
                var blank = MakeBlank(f.FieldType, f.Name, owner, depth);
                if (blank != null) f.SetValue(target, blank);
            }
        }
        internal static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray
                && !t.IsAbstract && t.Assembly != typeof(object).Assembly && (t.IsSerializable || t.Assembly == EngineAssembly);
        }
        static Type Concrete(Type t)
        {
            if (!t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) return t;
            return EngineAssembly.GetTypes().Where(x => t.IsAssignableFrom(x) && !x.IsAbstract && x.GetConstructor(Type.EmptyTypes) != null).OrderBy(x => x.Name).FirstOrDefault();
        }
        /// <summary>
        /// Unity leaves an unassigned object reference null. This stub gives GameObject fields a
        /// new child GameObject named after the field. Engine Component fields get such a child
        /// with the component added, and other engine Object fields get a new asset named after the
        /// field. Component and asset fields only get one when a concrete engine class with a
        /// public parameterless constructor exists. Strings, arrays and lists get the empty values
        /// that Unity also gives.
        /// </summary>
        static object MakeBlank(Type ft, string name, GameObject owner, int depth)
        {
            if (ft == typeof(GameObject)) return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft.Assembly != EngineAssembly) return null;
                var ct = Concrete(ft);
                if (ct == null) return null;
                var g = Child(owner, name);
                return g.AddComponent(ct);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.Assembly != EngineAssembly) return null;
                var at = Concrete(ft);
                if (at == null || at == typeof(GameObject)) return null;
                var a = (Object)Activator.CreateInstance(at);
                a.name = name;
                return a;
            }
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (depth < 6 && IsPlainSerializable(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var inst = Activator.CreateInstance(ft, true);
                FillFields(inst, owner, depth + 1);
                return inst;
            }
            return null;
        }
        static GameObject Child(GameObject owner, string name)
        {
            var g = new GameObject(name);
            g.transform.SetParent(owner.transform, false);
            return g;
        }
    }
}
