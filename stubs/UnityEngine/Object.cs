// Stand-in for Unity's UnityEngine.Object (engine not rebuilt): a destroyed object compares equal to null and converts to false;
// Destroy takes effect at the end of the frame; Instantiate copies a GameObject hierarchy with its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        // Unity's runtime knows Shift_JIS, which the game reads files with: registered before any engine object exists.
        static Object() { System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); }

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object obj ? this == obj : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineLoop.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) EngineLoop.DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored, so an asset is destroyed either way. Unity refuses to destroy an
        /// asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// Only components are searched, so asking for GameObject gives null here. Unity returns an
        /// active GameObject for that request.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static Object Instantiate(Object original) => Clone(original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Clone(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        // Copies the hierarchy, re-points references inside it to the copies, then wakes the copy as Unity does.
        static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An object outside any GameObject is copied field by field. Arrays, lists and
                // private fields' values are shared with the original. Unity's Instantiate copies
                // only serialized data.
                Object o = (Object)original.MemberwiseClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            EngineLoop.Woken(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag; go.layer = src.layer; go.isPlaceholder = src.isPlaceholder;
            go.activeSelfRaw = src.activeSelf;
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent != null) t.Attach(parent); else EngineLoop.AddRoot(go);
            map[src] = go; map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)c.MemberwiseClone();
                cc.ResetEngineState(go);
                Unserialized(cc);
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, t, map);
            return go;
        }

        // As Unity copies only serialized fields (public or [SerializeField]), the other fields of the game's own classes start as in a new instance.
        static void Unserialized(Component copy)
        {
            object fresh = null;
            // Some fields keep the original's value here: a public readonly field, or a public
            // field of a type Unity does not serialize, such as a Dictionary. Unity leaves such
            // fields as in a new instance.
            for (Type t = copy.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(copy, f.GetValue(fresh ??= Activator.CreateInstance(copy.GetType(), true)));
        }

        // As Unity's serializer: references into the copied hierarchy are re-pointed, also in arrays and lists, and the game's or
        // NGUI's [Serializable] classes (such as a button's EventDelegates) are copied by value.
        static void Remap(object c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Copied(f.FieldType) || f.FieldType.IsArray || f.FieldType.IsGenericType) f.SetValue(c, Copy(f.GetValue(c), map));
        }

        static bool Copied(Type t) => typeof(Object).IsAssignableFrom(t) || Plain(t);
        static bool Plain(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a && Copied(a.GetType().GetElementType()))
            {
                a = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList l && v.GetType().IsGenericType && Copied(v.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) copy.Add(Copy(x, map));
                return copy;
            }
            if (v == null || !Plain(v.GetType())) return v;
            object plain = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            Remap(plain, map);
            return plain;
        }
    }
}
