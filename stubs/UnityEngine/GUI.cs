// Stand-in for Unity's immediate-mode GUI (engine not rebuilt): GUI, GUISkin, GUIStyle, GUIUtility, RectOffset. Nothing is drawn:
// a button is never pressed and a text field returns its text unchanged.
namespace UnityEngine
{
    public class GUIStyle { public int fontSize; }
    public class GUISkin { public GUIStyle textField = new GUIStyle(); }

    public class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static bool Button(Rect position, string text) => false;
        public static string TextField(Rect position, string text, int maxLength) => text;
    }

    // systemCopyBuffer: the clipboard, internal as in Unity (UniClipboardHelper reads it by reflection)
    public class GUIUtility { internal static string systemCopyBuffer { get; set; } }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}
