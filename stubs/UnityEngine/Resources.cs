// Stand-in for Unity's UnityEngine.Resources (engine not rebuilt): art and prefabs are not shipped, so Load gives a blank placeholder
// of the asked type, named after the path's last part (a placeholder prefab GameObject for GameObject or a component type), one per path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, false) { isAsset = true, isPlaceholder = true };
                o = type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            else o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return loaded[(path, type)] = o;
        }
        // The sprites a sheet is sliced into (art not shipped): named as the game looks them up; other paths hold nothing.
        static readonly Dictionary<string, string[]> sheets = new Dictionary<string, string[]> {
            ["Common/pagelink_obj"] = new[] { "pagelink_1", "pagelink_2" },
            ["Battle/Images/main/link_no"] = new[] { "link_no_1", "link_no_2", "link_no_3", "link_no_4", "link_no_5" },
        };
        public static T[] LoadAll<T>(string path) where T : Object =>
            sheets.TryGetValue(path, out string[] names) ? Array.ConvertAll(names, n => Load<T>(path + "/" + n)) : new T[0];
        public static Object GetBuiltinResource(Type type, string path) => Load(path, type);
    }
}
