// Stand-in for Unity's UnityEngine.Input, Touch, KeyCode and TouchScreenKeyboard (engine not rebuilt): no device; the Player
// taps through NGUI's camera, touches a screen point (mousePosition, the button down for one frame) and types into the keyboard
// last opened (TouchScreenKeyboard.lastOpened: set text, then done).
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began, Moved, Ended = 3 }
    public enum TouchScreenKeyboardType { Default = 0, NumberPad = 4 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static int touchCount => 0;
        /// <summary>
        /// Any index gives a default Touch here. Unity throws for an index outside touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => default;
        public static bool mouseDown; // the Player's touch: the button goes down for one frame
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static KeyCode? heldKey; // a key the Player holds down for one frame (the device's back key)
        public static bool GetKey(KeyCode key) => heldKey == key;
    }

    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard lastOpened;
        public string text;
        public bool done;
        public TouchScreenKeyboardType type;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default) =>
            lastOpened = new TouchScreenKeyboard { text = text, type = keyboardType };
    }
}
