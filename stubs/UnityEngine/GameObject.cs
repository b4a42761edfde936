// Stand-in for Unity's UnityEngine.GameObject (engine not rebuilt): holds its components and a Transform, active state,
// tag and layer; a placeholder (isPlaceholder: an object of an unwritten scene or prefab) adds a component that is asked for and missing,
// unless the game destroyed one of that type on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool isAsset;      // a prefab asset from Resources: outside the scene, never woken
        internal bool keepOnLoad;   // DontDestroyOnLoad
        /// <summary>Stands in for an unwritten scene or prefab object: GetComponent adds what is missing, Find creates missing children.</summary>
        public bool isPlaceholder;
        internal readonly List<Type> lost = new List<Type>();  // components destroyed on a placeholder: they do not grow back
        /// <summary>
        /// Any string is accepted. Unity's tag setter throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.ResetEngineState(this);
            components.Add(transform);
            if (EngineLoop.building) isPlaceholder = true;
            if (inScene) EngineLoop.AddRoot(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => activeSelfRaw && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        // live: active and in the scene, so it gets messages and frames
        internal bool live => !destroyed && activeInHierarchy && !transform.root.gameObject.isAsset;

        public void SetActive(bool value)
        {
            if (value == activeSelfRaw) return;
            bool was = live;
            activeSelfRaw = value;
            EngineLoop.LiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.ResetEngineState(this);
            components.Add(c);
            EngineLoop.Added(c);
            return c;
        }

        // Unity 4's AddComponent by class name.
        public Component AddComponent(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in asm.GetTypes()) if (t.Name == className && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            // Unity's GetComponent returns null for a missing component and never adds one. Here,
            // a placeholder creates the missing component and returns it.
            if (Grows(type)) return AddComponent(type);
            return null;
        }
        internal bool Grows(Type type) => isPlaceholder && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !lost.Exists(type.IsAssignableFrom);
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public Component GetComponentInChildren(Type type)
        {
            foreach (GameObject go in transform.Tree(false))
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
            return isPlaceholder ? GetComponent(type) : null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (GameObject go in transform.Tree(includeInactive))
                foreach (Component c in go.components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineLoop.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (GameObject go in transform.Tree(false)) any |= EngineLoop.Message(go, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // "A/B/C": live active objects; under a placeholder root of the scene the missing rest of the path is created.
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            string rest = string.Join("/", path, 1, path.Length - 1);
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (go.name != path[0] || !go.activeInHierarchy) continue;
                if (path.Length == 1) return go;
                Transform t = go.transform.FindExisting(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (path.Length > 1 && !EngineLoop.Loading)
                foreach (GameObject root in EngineLoop.Roots())
                    if (root.name == path[0] && root.isPlaceholder && root.activeInHierarchy && root.transform.FindExisting(rest) == null) return root.transform.Find(rest).gameObject;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null here. Unity throws instead.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.AllObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
