// Stand-in for Unity's Input and KeyCode: the host queues key presses (Simulation.QueueKey) and sets
// the mouse position; a queued key is down during exactly one frame, the next one that runs.
// Host-facing: Hold(key, held) keeps a key held from the next frame on (down on its first frame)
// until it is let go; QueueWheel(delta) turns the wheel during the next frame. The axes are
// Unity's defaults: "Horizontal" (arrows, A/D), "Vertical" (arrows, W/S), "Mouse ScrollWheel".
// Mouse buttons are KeyCode.Mouse0 and Mouse1, queued or held as keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324
    }

    public static class Input
    {
        private static readonly List<KeyCode> _queued = new List<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static Vector3 _mousePosition = Vector3.zero;
        private static float _queuedWheel;
        private static float _wheel;

        public static bool anyKeyDown
        {
            get
            {
                return _down.Count > 0;
            }
        }

        public static Vector3 mousePosition
        {
            get
            {
                return _mousePosition;
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return _down.Contains(key) || _held.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return _down.Contains(KeyCode.Mouse0 + button);
        }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel":
                    return _wheel;
                default:
                    throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        /// <summary>Host-facing: holds a key from the next frame on, or lets it go.</summary>
        public static void Hold(KeyCode key, bool held)
        {
            if (held && _held.Add(key))
            {
                _queued.Add(key);
            }
            else if (!held)
            {
                _held.Remove(key);
            }
        }

        /// <summary>Host-facing: turns the mouse wheel by delta during the next frame.</summary>
        public static void QueueWheel(float delta)
        {
            _queuedWheel += delta;
        }

        private static float Pair(KeyCode a, KeyCode b)
        {
            return GetKey(a) || GetKey(b) ? 1f : 0f;
        }

        internal static void Queue(KeyCode key)
        {
            _queued.Add(key);
        }

        internal static void SetMousePosition(Vector3 position)
        {
            _mousePosition = position;
        }

        /// <summary>At the start of a frame: the queued keys go down, each key once a frame (a repeat waits for the next).</summary>
        internal static void BeginFrame()
        {
            _down.Clear();
            List<KeyCode> later = new List<KeyCode>();
            foreach (KeyCode key in _queued)
            {
                if (!_down.Add(key))
                {
                    later.Add(key);
                }
            }
            _queued.Clear();
            _queued.AddRange(later);
            _wheel = _queuedWheel;
            _queuedWheel = 0f;
        }

        internal static void Clear()
        {
            _queued.Clear();
            _down.Clear();
            _held.Clear();
            _wheel = 0f;
            _queuedWheel = 0f;
            _mousePosition = Vector3.zero;
        }
    }
}
