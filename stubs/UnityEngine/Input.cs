// Stand-in for the Unity engine: Input, keyboard and mouse state that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDownThisFrame = new HashSet<KeyCode>();
        private static readonly HashSet<int> heldButtons = new HashSet<int>();
        private static readonly HashSet<int> buttonsDownThisFrame = new HashSet<int>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Vector3? mouse;

        public static bool GetKey(KeyCode key)
        {
            return heldKeys.Contains(key);
        }

        /// <summary>True during the first frame after the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDownThisFrame.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return heldButtons.Contains(button);
        }

        /// <summary>True during the first frame after the button went down.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDownThisFrame.Contains(button);
        }

        /// <summary>The value the host last set for the axis (it stays until set again); 0 if never set.</summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>In pixels from the bottom left; the middle of the screen until the host moves it.</summary>
        public static Vector3 mousePosition
        {
            get { return mouse ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
        }

        // ---- host side ----

        public static void SetKey(KeyCode key, bool down)
        {
            Press(heldKeys, keysDownThisFrame, key, down);
        }

        public static void SetMouseButton(int button, bool down)
        {
            Press(heldButtons, buttonsDownThisFrame, button, down);
        }

        private static void Press<T>(HashSet<T> held, HashSet<T> downThisFrame, T which, bool down)
        {
            if (!down)
            {
                held.Remove(which);
            }
            else if (held.Add(which))
            {
                downThisFrame.Add(which);
            }
        }

        public static void SetMousePosition(Vector3 p)
        {
            mouse = p;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>Called by Engine.Step at the end of each frame: presses are "down" for one frame only.</summary>
        internal static void EndFrame()
        {
            keysDownThisFrame.Clear();
            buttonsDownThisFrame.Clear();
        }

        internal static void ResetState()
        {
            heldKeys.Clear();
            keysDownThisFrame.Clear();
            heldButtons.Clear();
            buttonsDownThisFrame.Clear();
            axes.Clear();
            mouse = null;
        }
    }
}
