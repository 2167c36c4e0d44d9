// Part of the engine stand-in: UnityEngine.Input. Key, button, axis and mouse state is set by the start program or a
// test through the stand-in's own setters (SetKey, SetButton, SetAxis, SetMousePosition); Down/Up edges are per frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        // Held state as set, the state seen by the current frame, and the edges the current frame reports.
        sealed class Edges<T>
        {
            readonly HashSet<T> held = new HashSet<T>(), frame = new HashSet<T>();
            readonly HashSet<T> pressedSince = new HashSet<T>(), releasedSince = new HashSet<T>();
            readonly HashSet<T> down = new HashSet<T>(), up = new HashSet<T>();

            public void Set(T key, bool pressed)
            {
                if (pressed && held.Add(key)) pressedSince.Add(key);
                if (!pressed && held.Remove(key)) releasedSince.Add(key);
            }
            public void BeginFrame()
            {
                down.Clear(); down.UnionWith(pressedSince);
                up.Clear(); up.UnionWith(releasedSince);
                pressedSince.Clear(); releasedSince.Clear();
                frame.Clear(); frame.UnionWith(held);
            }
            public bool Held(T key) { return frame.Contains(key) || down.Contains(key); }
            public bool Down(T key) { return down.Contains(key); }
            public bool Up(T key) { return up.Contains(key); }
            public bool AnyHeld { get { return frame.Count > 0 || down.Count > 0; } }
            public bool AnyDown { get { return down.Count > 0; } }
            public void Clear() { held.Clear(); frame.Clear(); pressedSince.Clear(); releasedSince.Clear(); down.Clear(); up.Clear(); }
        }

        static readonly Edges<KeyCode> keys = new Edges<KeyCode>();
        static readonly Edges<string> buttons = new Edges<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool pressed) { keys.Set(key, pressed); }
        public static void SetButton(string buttonName, bool pressed) { buttons.Set(buttonName, pressed); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        internal static void BeginFrame() { keys.BeginFrame(); buttons.BeginFrame(); }
        internal static void Reset()
        {
            keys.Clear(); buttons.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return keys.Held(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Down(key); }
        public static bool GetKeyUp(KeyCode key) { return keys.Up(key); }
        public static bool GetKey(string name) { return keys.Held(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return keys.Down(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return keys.Up(KeyFromName(name)); }

        public static bool GetButton(string buttonName) { return buttons.Held(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttons.Down(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttons.Up(buttonName); }

        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static bool GetMouseButton(int button) { return keys.Held(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return keys.Down(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return keys.Up(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool mousePresent { get { return true; } }

        public static bool anyKey { get { return keys.AnyHeld || buttons.AnyHeld; } }
        public static bool anyKeyDown { get { return keys.AnyDown || buttons.AnyDown; } }
        public static string[] GetJoystickNames() { return new string[0]; }

        // The engine's key names: "a", "1", "space", "left shift", "up", "[1]" (keypad), "f1", "mouse 0"...
        static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
        {
            { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
            { "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "left ctrl", KeyCode.LeftControl },
            { "right ctrl", KeyCode.RightControl }, { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
            { "left cmd", KeyCode.LeftCommand }, { "right cmd", KeyCode.RightCommand }, { "page up", KeyCode.PageUp },
            { "page down", KeyCode.PageDown }, { "enter", KeyCode.KeypadEnter }, { "caps lock", KeyCode.CapsLock },
            { "[+]", KeyCode.KeypadPlus }, { "[-]", KeyCode.KeypadMinus }, { "[*]", KeyCode.KeypadMultiply },
            { "[/]", KeyCode.KeypadDivide }, { "[.]", KeyCode.KeypadPeriod }, { "equals", KeyCode.Equals },
        };
        static KeyCode KeyFromName(string name)
        {
            var n = (name ?? "").Trim().ToLowerInvariant();
            KeyCode k;
            if (names.TryGetValue(n, out k)) return k;
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
            if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
