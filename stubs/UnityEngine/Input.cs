// Stand-in for Unity's UnityEngine.Input and KeyCode, written for this project.
// The values are set by the start through Engine.PressKey / Engine.Scroll (stubs/Engine/EngineInput.cs) and hold for
// one frame: Engine.Frame() clears them at its end.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>Keys pressed down this frame.</summary>
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Scroll of this frame.</summary>
        public static Vector2 mouseScrollDelta { get; internal set; }

        internal static void ClearFrame()
        {
            keysDown.Clear();
            mouseScrollDelta = Vector2.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }
}
