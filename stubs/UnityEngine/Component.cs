// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (engine not rebuilt): the frame loop (EngineLoop)
// calls their message methods by name; coroutines and Invoke are kept by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject go;
        internal bool awoken, started, enabledRaw = true;

        // A fresh or copied component belongs to `owner` and has not been woken yet.
        internal void ResetEngineState(GameObject owner) { go = owner; awoken = started = false; }

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Renderer renderer => go.renderer;
        public Camera camera => go.camera;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(System.Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        public bool enabled
        {
            get { return enabledRaw; }
            set
            {
                if (value == enabledRaw) return;
                enabledRaw = value;
                if (gameObject.live && awoken) EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Start(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) => EngineLoop.Start(this, (IEnumerator)EngineLoop.Call(this, methodName, value));
        public void StopCoroutine(IEnumerator routine) { EngineLoop.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.Stop(this, routine); }
        public void StopCoroutine(string methodName) { EngineLoop.Stop(this, methodName); }

        public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.Invoke(this, methodName, time, repeatRate); }
    }
}
