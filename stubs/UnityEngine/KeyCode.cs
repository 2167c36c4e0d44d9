// Part of the engine stand-in: UnityEngine.KeyCode, the keyboard and mouse button codes.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Alpha1 = 49, Alpha2 = 50, C = 99, I = 105, P = 112, R = 114,
        U = 117, V = 118, W = 119, X = 120, Z = 122, Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274,
        RightArrow = 275, LeftArrow = 276, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, Mouse0 = 323
    }
}
