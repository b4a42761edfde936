// Stand-in for Unity's asset classes (engine not rebuilt): Texture, Texture2D, Sprite, Material, Shader, Mesh, AudioClip, Font,
// TextAsset, AnimationClip, AnimationCurve, ScriptableObject, AssetBundle. Plain state, nothing is drawn.
using System;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear }
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5, RGBA4444 = 13 }
    public enum WrapMode { Default = 0, Loop = 2, PingPong = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        byte[] png;
        Color[] pixels;
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        /// <summary>
        /// Does nothing. EncodeToPNG returns the bytes last given to LoadImage, not the pixels set
        /// with SetPixel, whereas Unity encodes the texture's current pixels.
        /// </summary>
        public void Apply() { }
        // Keeps the image bytes; a PNG's size is read from its header.
        public bool LoadImage(byte[] data)
        {
            png = data;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
            // Returns true for any bytes, where Unity returns false for data it cannot load.
            return true;
        }
        public byte[] EncodeToPNG() => png ?? new byte[0];
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, while Unity's Shader.Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        internal Material() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void Optimize() { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Font : Object { }

    public class TextAsset : Object
    {
        public string text = "";
    }

    public class AnimationCurve
    {
        public readonly float timeStart, valueStart, timeEnd, valueEnd;
        public AnimationCurve(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            this.timeStart = timeStart; this.valueStart = valueStart; this.timeEnd = timeEnd; this.valueEnd = valueEnd;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd);
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
        public float length;
        /// <summary>
        /// Only stretches the clip's length to the curve's end; the curve is not applied to
        /// anything.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { length = Math.Max(length, curve.timeEnd); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }

    // A downloaded bundle: its assets are blank placeholders, as Resources gives.
    public class AssetBundle : Object
    {
        public Object mainAsset => Resources.Load(name);
        // The game names a bundle's assets by kind: "x.png" a Material, "x.atlas"/"x.json" a TextAsset, a bare name an AudioClip.
        public Object Load(string name) => Resources.Load(name, name.EndsWith(".png") ? typeof(Material) : name.Contains('.') ? typeof(TextAsset) : typeof(AudioClip));
        public Object Load(string name, Type type) => Resources.Load(name, type);
        public Object[] LoadAll() => new Object[0];
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
