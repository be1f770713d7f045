// Headless stand-in for the Unity engine: Input. There is no device here: keys, buttons and the
// mouse position are a state that the host or a test sets for the next frame; nothing is pressed otherwise.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Space = 32, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly bool[] buttonHeld = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
        static readonly HashSet<KeyCode> heldUntilReleased = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        /// <summary>Presses a key for the next frame: GetKeyDown and GetKey answer true during it.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); held.Add(key); }
        /// <summary>Holds a key down (GetKey) until ReleaseKey.</summary>
        public static void HoldKey(KeyCode key) { heldUntilReleased.Add(key); }
        public static void ReleaseKey(KeyCode key) { heldUntilReleased.Remove(key); }
        /// <summary>Clicks a mouse button during the next frame (down, held and up).</summary>
        public static void ClickMouse(int button) { buttonDown[button] = buttonHeld[button] = buttonUp[button] = true; }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || heldUntilReleased.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetMouseButton(int button) { return buttonHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonUp[button]; }

        internal static void EndFrame()
        {
            pressed.Clear(); held.Clear();
            for (int i = 0; i < 3; i++) buttonDown[i] = buttonHeld[i] = buttonUp[i] = false;
        }
    }
}
