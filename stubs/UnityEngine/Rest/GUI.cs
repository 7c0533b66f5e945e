// Stand-in for Unity's immediate-mode GUI (GUI and GUI.WindowFunction), which only the debug
// load window draws. Nothing is drawn. The engine sends OnGUI once a frame (Simulation.Frame);
// rectangles are in GUI space (origin top left, y down), a window's controls relative to the window.
// Host-facing: QueueClick(screen position, origin bottom left as Input's) clicks during the next
// OnGUI pass: a Button whose rectangle holds the point returns true, a Toggle there flips.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static readonly List<Vector2> _clicks = new List<Vector2>();
        private static readonly List<Vector2> _pending = new List<Vector2>();
        private static Vector2 _offset;

        /// <summary>Host-facing: a click at this screen point (bottom-left origin) in the next OnGUI pass.</summary>
        public static void QueueClick(Vector2 screenPosition)
        {
            _pending.Add(new Vector2(screenPosition.x, Screen.height - screenPosition.y));
        }

        public static void Box(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return Clicked(position);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static void Label(Rect position, string text)
        {
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return Clicked(position) ? !value : value;
        }

        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
        {
            return value;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Vector2 outer = _offset;
            _offset = new Vector2(outer.x + clientRect.x, outer.y + clientRect.y);
            try
            {
                func(id);
            }
            finally
            {
                _offset = outer;
            }
            return clientRect;
        }

        /// <summary>Called by the frame loop before its OnGUI pass.</summary>
        internal static void BeginPass()
        {
            _clicks.Clear();
            _clicks.AddRange(_pending);
            _pending.Clear();
            _offset = Vector2.zero;
        }

        private static bool Clicked(Rect position)
        {
            foreach (Vector2 click in _clicks)
            {
                float x = click.x - _offset.x;
                float y = click.y - _offset.y;
                if (x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height)
                {
                    _clicks.Remove(click);
                    return true;
                }
            }
            return false;
        }
    }
}
