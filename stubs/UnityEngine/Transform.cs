// Stand-in for Unity's UnityEngine.Transform (engine not rebuilt): local position/rotation/scale, parent and children;
// Find on a placeholder creates the missing path as placeholder objects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool was = gameObject.live;
            if (_parent != null) _parent.children.Remove(this); else EngineLoop.RemoveRoot(gameObject);
            if (p != null) Attach(p); else { _parent = null; EngineLoop.AddRoot(gameObject); }
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            EngineLoop.LiveChanged(gameObject, was);
        }
        internal void Attach(Transform p) { _parent = p; p.children.Add(this); }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Inverse(_parent.rotation) * value; }
        }
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 v = Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public void Translate(Vector3 v) { localPosition += localRotation * v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public Transform Find(string name)
        {
            Transform found = FindExisting(name);
            if (found != null || !gameObject.isPlaceholder) return found;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = t.FindExisting(part);
                if (next == null)
                {
                    GameObject go = new GameObject(part, false) { isPlaceholder = true };
                    go.transform.Attach(t);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        internal Transform FindExisting(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // The objects of this subtree, depth first (inactive branches skipped unless asked).
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return gameObject;
            foreach (Transform c in children.ToArray())
                foreach (GameObject go in c.Tree(includeInactive)) yield return go;
        }
    }
}
