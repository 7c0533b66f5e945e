// Stand-in for Unity's immediate-mode GUI (GUI and GUI.WindowFunction), which only the debug
// load window draws. It is not rebuilt yet: every call throws NotImplementedException.
using System;

namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        public static void Box(Rect position, string text)
        {
            throw new NotImplementedException("GUI.Box");
        }

        public static bool Button(Rect position, string text)
        {
            throw new NotImplementedException("GUI.Button");
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            throw new NotImplementedException("GUI.DrawTexture");
        }

        public static void Label(Rect position, string text)
        {
            throw new NotImplementedException("GUI.Label");
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            throw new NotImplementedException("GUI.Toggle");
        }

        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
        {
            throw new NotImplementedException("GUI.VerticalScrollbar");
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            throw new NotImplementedException("GUI.Window");
        }
    }
}
