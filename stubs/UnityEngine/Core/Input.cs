// Stand-in for UnityEngine.Input: key and mouse state that whoever plays the user sets (PressKey/SetMouse...); "down" states last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        /// Stand-in entry: the key goes down now (GetKeyDown is true until the end of the next frame) and, unless hold, comes up after it.
        public static void PressKey(KeyCode key, bool hold = false) { down.Add(key); held.Add(key); if (!hold) releaseAfterFrame.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// This is always 0 because the stub has no touch input, unlike Unity on a touch device.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; } = true;

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in releaseAfterFrame) if (held.Remove(k)) up.Add(k);
            releaseAfterFrame.Clear();
        }
        internal static void ResetState() { held.Clear(); down.Clear(); up.Clear(); releaseAfterFrame.Clear(); mousePosition = Vector3.zero; }
    }
}
