// Stand-in for the Unity engine: touches and the on-screen keyboard, fed by the Player.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        /// <summary>Screen pixels, origin at the bottom left (as in Unity).</summary>
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        internal static List<Touch> s_touches = new List<Touch>();
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static bool multiTouchEnabled = false;

        public static Vector3 mousePosition { get { return s_touches.Count > 0 ? (Vector3)s_touches[0].position : Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_touches.Count > 0 && s_touches[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_touches.Count > 0 && s_touches[0].phase == TouchPhase.Ended; }
        public static bool GetMouseButton(int button) { return button == 0 && s_touches.Count > 0; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
    }

    /// <summary>The on-screen keyboard: the Player's `type TEXT` gives the open keyboard TEXT and closes it.</summary>
    public partial class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard s_open;
        public string text;
        public bool done { get; internal set; }
        public bool active { get; set; }
        public bool wasCanceled { get; internal set; }
        public static bool hideInput;
        public static bool visible { get { return s_open != null && s_open.active; } }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            s_open = new TouchScreenKeyboard { text = text ?? "", active = true };
            Debug.Log("[Keyboard] open");
            return s_open;
        }
    }
}
