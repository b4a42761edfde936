// Stand-in for Unity's player loop (engine not rebuilt). The driver that the Player and the tests use:
//   EngineLoop.RegisterScene(name, build)  - a scene: `build` makes its root objects and components (they are placeholders);
//   Application.persistentDataPath = dir   - the data folder (PlayerPrefs file lives there);
//   EngineLoop.LoadScene(name)             - loads a scene now (Application.LoadLevel loads at the end of the frame);
//   EngineLoop.Frame()                     - one frame of FrameTime game seconds;
//   EngineLoop.IsWaiting                   - a Start, an Invoke, a Destroy, a load or WWW is pending, or a coroutine waits on time/WWW/AsyncOperation;
//   EngineLoop.Roots()                     - the root objects of the scene, for `show`.
// A frame: Start (first time), Update, due Invokes, coroutines, LateUpdate, WaitForEndOfFrame coroutines, due Destroys, a level load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameTime = 1f / 30f;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float time, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static (string name, AsyncOperation op)? pendingLoad;
        internal static bool building;
        static List<Component> built;
        internal static int frame;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        // A new start in the same process (the tests): every object goes, kept ones too, and nothing stays pending.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingLoad = null;
            Time.timeScale = 1f;
        }
        public static IReadOnlyList<GameObject> Roots() => roots.ToArray();
        // a level load is asked for: the scene's objects are on their way out
        internal static bool Loading => pendingLoad != null;

        /// <summary>
        /// Only one-shot Invokes count (rate below zero), so a repeating one does not keep this
        /// true. Coroutines waiting on null, on the end of the frame or on another coroutine do not
        /// count either.
        /// </summary>
        public static bool IsWaiting =>
            pendingLoad != null || Behaviours().Any(mb => !mb.started && mb.enabled) || destroys.Count > 0 || invokes.Any(i => i.rate < 0) || WWW.InFlight > 0 ||
            coroutines.Any(c => !c.done && (c.wait is WaitForSeconds || c.wait is CustomYieldInstruction || c.wait is AsyncOperation));

        public static void Frame()
        {
            frame++;
            Time.Advance(FrameTime);
            WWW.FinishAll();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) Start(mb, e);
                }
            foreach (MonoBehaviour mb in behaviours) if (mb.started && Runs(mb)) Call(mb, "Update");
            foreach (var inv in invokes.ToArray())
            {
                // Skips entries not yet due and entries taken out of the list while this loop
                // runs.
                if (Time.time < inv.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (!inv.mb) continue;
                // A repeating Invoke is put back at least one FrameTime after its last due time,
                // so a rate of 0 fires once a frame.
                if (inv.rate >= 0) invokes.Add((inv.mb, inv.name, inv.time + Math.Max(inv.rate, FrameTime), inv.rate));
                Call(inv.mb, inv.name);
            }
            Resume(false);
            foreach (MonoBehaviour mb in behaviours) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
            Resume(true);
            Input.heldKey = null;
            Input.mouseDown = false;
            foreach (var d in destroys.ToArray())
                if (Time.time >= d.time) { destroys.Remove(d); if (d.obj) DestroyNow(d.obj); }
            if (pendingLoad != null)
            {
                var (name, op) = pendingLoad.Value;
                if (op != null && !op.allowSceneActivation) op.progress = 0.9f;
                else { pendingLoad = null; LoadScene(name); if (op != null) { op.progress = 1f; op.isDone = true; } }
            }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.live;
        static List<MonoBehaviour> Behaviours() =>
            AllObjects().Where(go => go.live).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        internal static IEnumerable<GameObject> AllObjects() => roots.ToArray().SelectMany(r => r.transform.Tree(true));
        internal static void AddRoot(GameObject go) { roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        // Scenes
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
            foreach (GameObject go in roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            building = true;
            built = new List<Component>();
            try
            {
                build();
                // References are filled before any Awake, so Awake already sees the placeholder
                // children.
                foreach (Component c in built.ToArray()) FillReferences(c);
            }
            finally { building = false; }
            foreach (Component c in built) if (c.gameObject.live) Wake(c);
            built = null;
        }
        internal static AsyncOperation QueueLoad(string name, bool async)
        {
            AsyncOperation op = async ? new AsyncOperation() : null;
            pendingLoad = (name, op);
            return op;
        }

        // null serialized GameObject/Component fields of a scene component get a placeholder child named after the field
        // (a component on a written object, not a placeholder, keeps them null)
        static void FillReferences(Component c)
        {
            if (!c.gameObject.isPlaceholder) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) || f.GetValue(c) as Object) continue;
                    Transform child = c.transform.Find(f.Name);
                    f.SetValue(c, ft == typeof(GameObject) ? (object)child.gameObject : child.GetComponent(ft));
                }
        }

        // Lifecycle
        internal static void Added(Component c)
        {
            if (building) built.Add(c);
            else if (c.gameObject.live) Wake(c);
        }
        internal static void Woken(GameObject go)
        {
            foreach (GameObject g in go.transform.Tree(false))
                foreach (Component c in g.components.ToArray()) Added(c);
        }
        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }
        internal static void LiveChanged(GameObject go, bool was)
        {
            bool now = go.live;
            // Nothing is woken here while a scene is being built; LoadScene wakes the built
            // components afterwards.
            if (was == now || building) return;
            foreach (GameObject g in Lit(go).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) Wake(mb);
                    else
                    {
                        coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    }
                }
        }
        // go and the objects below it that are active themselves
        static IEnumerable<GameObject> Lit(GameObject go) =>
            new[] { go }.Concat(go.transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => Lit(c.gameObject)));

        internal static void QueueDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                // Deactivating first makes OnDisable run before OnDestroy.
                if (go.live) { go.activeSelfRaw = false; LiveChanged(go, true); }
                foreach (GameObject g in go.transform.Tree(true).ToList())
                    foreach (Component c in g.components.ToList()) { if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; }
                foreach (GameObject g in go.transform.Tree(true).ToList()) g.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.gameObject.live && c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.gameObject.lost.Add(c.GetType());
                c.destroyed = true;
                coroutines.ForEach(co => { if (co.owner == c) co.done = true; });
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        // Messages: found by name (public or not, also in base classes), cached per type.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }
        internal static object Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        internal static bool Message(GameObject go, string name, object arg)
        {
            bool any = false;
            if (!go.live) return false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (Find(mb.GetType(), name) != null) { any = true; Call(mb, name, arg); }
            return any;
        }

        // Invoke
        internal static void Invoke(MonoBehaviour mb, string name, float time, float rate) { invokes.Add((mb, name, Time.time + time, rate)); }

        // Coroutines: the first step runs at once; then each waits on what it yielded.
        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = mb, routine = routine };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void Stop(MonoBehaviour mb, object what)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == mb && (what == null || what == co || what == co.routine || what is string s && co.routine.GetType().Name.Contains("<" + s + ">")))
                    co.done = true;
        }
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
                if (!more) { co.stack.Pop(); co.done = co.stack.Count == 0; continue; }
                if (e.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = e.Current; co.frame = frame;
                if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
            coroutines.Remove(co);
            // A coroutine that yielded this one resumes in the same call, not a frame later.
            foreach (Coroutine parent in coroutines.ToArray()) if (parent.wait == co && !parent.done) Step(parent);
        }
        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                // A coroutine that is done, has no owner left or whose owner's object is inactive
                // is removed for good.
                if (co.done || !co.owner || !co.owner.gameObject.live) { co.done = true; coroutines.Remove(co); continue; }
                bool ready = co.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && co.frame < frame && Time.time >= co.until,
                    Coroutine c => !endOfFrame && c.done,
                    CustomYieldInstruction y => !y.keepWaiting,
                    AsyncOperation op => op.isDone,
                    _ => !endOfFrame && co.frame < frame,
                };
                if (ready) Step(co);
            }
        }
    }
}
