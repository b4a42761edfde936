// Stand-in for Unity's built-in components (engine not rebuilt): Camera, colliders, renderers, TextMesh, AudioSource,
// Animation, Animator, GUIText. Plain state; nothing is drawn or heard, clips "play" for their length in game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Worked out once from Screen when the camera is made, so later Screen changes do not
        /// reach it.
        /// </summary>
        public float aspect = (float)Screen.width / Screen.height;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        float unitsPerPixel => orthographicSize * 2f / Screen.height;
        /// <summary>
        /// Maps as a camera centred on its position with no rotation or viewport rect, and passes z
        /// through unchanged, whereas in Unity z is a distance from the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / unitsPerPixel + Screen.width / 2f, d.y / unitsPerPixel + Screen.height / 2f, d.z);
        }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material[] mats = { new Material() };
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return mats; } set { mats = value; } }
        /// <summary>
        /// A zero-size box at the object's position, not the bounds of the drawn geometry as in
        /// Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public new Bounds bounds => new Bounds(transform.position, sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale));
    }
    public class LineRenderer : Renderer
    {
        /// <summary>
        /// These three setters ignore their arguments and keep nothing, unlike Unity's
        /// LineRenderer.
        /// </summary>
        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { }
        public void SetPosition(int index, Vector3 position) { }
    }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, pitch = 1f, panLevel = 1f;
        float playedAt = float.NaN;
        public bool isPlaying => !float.IsNaN(playedAt) && clip != null && (loop || Time.time < playedAt + clip.length);
        public void Play() { playedAt = Time.time; }
        public void Stop() { playedAt = float.NaN; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        float playedAt;
        public AnimationClip clip;
        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; clip.name = newName; if (this.clip == null) this.clip = clip; }
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            if (!clips.ContainsKey(name)) return false;
            playing = name; playedAt = Time.time;
            return true;
        }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
        public bool IsPlaying(string name) => isPlaying && playing == name;
        public bool isPlaying => playing != null && (clips[playing].wrapMode == WrapMode.Loop || clips[playing].wrapMode == WrapMode.PingPong || Time.time < playedAt + clips[playing].length);
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }
    // No animation content is shipped: every state counts as played through.
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = 1f };
    }

    public class GUIElement : Behaviour { }
    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Vector2 pixelOffset;
    }
}
