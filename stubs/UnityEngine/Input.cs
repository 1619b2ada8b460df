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
        Escape = 27,
    }
}
