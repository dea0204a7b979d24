// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: the host sets keys, mouse, touches, tilt and axes between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysToRelease = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static int nextFingerId;

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; } = new Vector3(0f, 0f, -1f);
        public static int touchCount { get { return touchList.Count; } }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }
        public static Touch GetTouch(int index) { return touchList[index]; }

        // "Horizontal"/"Vertical" come from the arrow keys and WASD unless the host set them.
        public static float GetAxis(string axisName)
        {
            float v;
            // An axis the host never set, other than Horizontal or Vertical, gives 0 here. Unity
            // throws an ArgumentException for an axis that is missing from its input settings.
            if (axes.TryGetValue(axisName, out v)) return v;
            // Keys give -1, 0 or 1 at once here. Unity's GetAxis smooths keyboard axes with
            // sensitivity and gravity.
            if (axisName == "Horizontal") return Dir(KeyCode.RightArrow, KeyCode.D) - Dir(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Dir(KeyCode.UpArrow, KeyCode.W) - Dir(KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }
        /// <summary>
        /// In this stub GetAxisRaw is the same as GetAxis. In Unity only GetAxisRaw skips the
        /// smoothing.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        static float Dir(KeyCode a, KeyCode b) { return keys.Contains(a) || keys.Contains(b) ? 1f : 0f; }

        public static void HostKeyDown(KeyCode k) { if (keys.Add(k)) keysDown.Add(k); keysToRelease.Remove(k); }
        public static void HostKeyUp(KeyCode k) { if (keys.Remove(k)) keysUp.Add(k); keysToRelease.Remove(k); }
        public static void HostTap(KeyCode k) { HostKeyDown(k); keysToRelease.Add(k); }
        public static void HostSetAcceleration(Vector3 a) { acceleration = a; }
        public static void HostSetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void HostMouse(int button, bool down, Vector2 pos)
        {
            mousePosition = pos;
            if (button < 0 || button >= 3 || mouse[button] == down) return;
            mouse[button] = down;
            if (down) mouseDown[button] = true; else mouseUp[button] = true;
        }

        // Began adds a finger; other phases apply to the latest finger. Touches also drive mouse button 0, as on a phone.
        public static void HostTouch(Vector2 pos, TouchPhase phase)
        {
            if (phase == TouchPhase.Began || touchList.Count == 0)
            {
                touchList.Add(new Touch { fingerId = nextFingerId++, position = pos, phase = TouchPhase.Began });
                HostMouse(0, true, pos);
                if (phase == TouchPhase.Began) return;
            }
            int i = touchList.Count - 1;
            var t = touchList[i];
            t.deltaPosition = pos - t.position;
            t.position = pos;
            t.phase = phase;
            touchList[i] = t;
            HostMouse(0, phase != TouchPhase.Ended && phase != TouchPhase.Canceled, pos);
        }

        internal static void Reset()
        {
            keys.Clear(); keysDown.Clear(); keysUp.Clear(); keysToRelease.Clear(); touchList.Clear(); axes.Clear();
            for (int b = 0; b < 3; b++) mouse[b] = mouseDown[b] = mouseUp[b] = false;
            acceleration = new Vector3(0f, 0f, -1f);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            foreach (var k in keysToRelease) if (keys.Remove(k)) keysUp.Add(k);
            keysToRelease.Clear();
            for (int b = 0; b < 3; b++) mouseDown[b] = mouseUp[b] = false;
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                var t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
