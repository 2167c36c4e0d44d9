// Part of the engine stand-in: UnityEngine.Input. Key and mouse-button state is set by the start program or a test
// through the stand-in's own setter (SetKey); Down edges are per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Held state as set, the state seen by the current frame, and the presses the current frame reports.
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), frame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedSince = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) pressedSince.Add(key);
            if (!pressed) held.Remove(key);
        }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(pressedSince);
            pressedSince.Clear();
            frame.Clear(); frame.UnionWith(held);
        }
        internal static void Reset() { held.Clear(); frame.Clear(); pressedSince.Clear(); down.Clear(); }

        public static bool GetKey(KeyCode key) { return frame.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
    }
}
