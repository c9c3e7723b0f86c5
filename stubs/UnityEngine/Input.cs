// Stand-in for the Unity engine: touches and the on-screen keyboard, fed by the Player.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum TouchScreenKeyboardType { Default, EmailAddress }

    public struct Touch
    {
        /// <summary>Screen pixels, origin at the bottom left (as in Unity).</summary>
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static List<Touch> s_touches = new List<Touch>();
        public static Touch[] touches { get { return s_touches.ToArray(); } }
    }

    /// <summary>The on-screen keyboard: the Player's `type TEXT` gives the open keyboard TEXT and closes it.</summary>
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard s_open;
        public string text;
        public bool done { get; internal set; }
        public bool active { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            s_open = new TouchScreenKeyboard { text = text ?? "", active = true };
            Debug.Log("[Keyboard] open");
            return s_open;
        }
    }
}
