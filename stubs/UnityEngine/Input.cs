// Stand-in for the game engine's Input and KeyCode (UnityEngine): key presses, held keys and mouse releases fed for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Escape is defined here, whereas Unity's KeyCode names every key and mouse button.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseUps = new HashSet<int>();

        public static void FeedKeyDown(KeyCode key) { keys.Add(key); }
        public static void FeedKeyHeld(KeyCode key) { held.Add(key); }
        public static void FeedMouseUp(int button) { mouseUps.Add(button); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key) || held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return mouseUps.Contains(button); }

        internal static void Clear()
        {
            keys.Clear();
            held.Clear();
            mouseUps.Clear();
        }
    }
}
