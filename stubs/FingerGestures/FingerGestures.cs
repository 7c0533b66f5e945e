// Stand-in for FingerGestures' FingerGestures class: the library's global settings (only the
// global touch filter is kept) and, host-facing, the input step that turns the host's taps, drags
// and pinches into gestures over frames:
//   Tap(screen)             finger down (a frame), then finger up and OnTap (a frame).
//   DoubleTap(screen)       a tap, then a second one that ends with OnDoubleTap instead of OnTap.
//   Drag(from, to, frames)  finger down (a frame); each step a finger move and a DragGesture,
//                           Started then InProgress (a frame each); then the DragGesture Ended
//                           and finger up (a frame).
//   Pinch(center, delta, frames)  PinchGesture Started, InProgress steps sharing delta, Ended
//                           (a frame each), through PinchRecognizer.OnGesture only.
// Positions are screen pixels; the mouse position follows the finger. A finger is processed only
// if GlobalTouchFilter (when set) lets it through where it goes down. The messages OnFingerDown,
// OnFingerMove, OnFingerUp, OnTap, OnDoubleTap and OnDrag go, as Unity's SendMessage, to the
// enabled MonoBehaviours of the active objects that hold an enabled ScreenRaycaster, each with the
// raycast under the finger.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class FingerGestures
{
    /// <summary>Answers whether the finger with this index, at this screen position, is processed.</summary>
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    public static GlobalTouchFilterDelegate GlobalTouchFilter { get; set; }

    /// <summary>Host-facing: a one-finger tap at a screen point.</summary>
    public static void Tap(Vector2 screen)
    {
        TapOnce(screen, "OnTap");
    }

    /// <summary>Host-facing: two taps at a screen point, the second reported as a double tap.</summary>
    public static void DoubleTap(Vector2 screen)
    {
        TapOnce(screen, "OnTap");
        TapOnce(screen, "OnDoubleTap");
    }

    /// <summary>Host-facing: a one-finger drag from one screen point to another in even steps.</summary>
    public static void Drag(Vector2 from, Vector2 to, int steps = 10)
    {
        bool accepted = Accepts(0, from);
        ScreenRaycastData start = FingerDown(from, accepted);
        Vector2 previous = from;
        for (int i = 1; i <= steps; i++)
        {
            Vector2 position = Vector2.Lerp(from, to, (float)i / steps);
            ScreenRaycastData data = MoveFinger(position);
            if (accepted)
            {
                FingerMotionEvent motion = new FingerMotionEvent();
                motion.Selection = data.NearObject;
                Send("OnFingerMove", motion);
                Send("OnDrag", MakeDrag(i == 1 ? GestureRecognitionState.Started : GestureRecognitionState.InProgress, from, position, position - previous, start, data));
            }
            previous = position;
            Simulation.Frame();
        }
        ScreenRaycastData end = MoveFinger(to);
        if (accepted)
        {
            Send("OnDrag", MakeDrag(GestureRecognitionState.Ended, from, to, Vector2.zero, start, end));
            FingerUpEvent up = new FingerUpEvent();
            up.Selection = end.NearObject;
            Send("OnFingerUp", up);
        }
        Simulation.Frame();
    }

    /// <summary>
    /// Host-facing: a two-finger pinch around a screen point; delta is the change of the gap
    /// between the fingers in pixels at each step (positive spreads them).
    /// </summary>
    public static void Pinch(Vector2 center, float delta, int steps = 10)
    {
        bool accepted = Accepts(0, center) && Accepts(1, center);
        ScreenRaycastData data = MoveFinger(center);
        for (int i = 0; i <= steps + 1; i++)
        {
            if (accepted)
            {
                PinchGesture pinch = new PinchGesture();
                pinch.State = i == 0 ? GestureRecognitionState.Started : (i > steps ? GestureRecognitionState.Ended : GestureRecognitionState.InProgress);
                pinch.Delta = i == 0 || i > steps ? 0f : delta;
                pinch.Position = center;
                pinch.StartPosition = center;
                pinch.Selection = data.NearObject;
                pinch.StartSelection = data.NearObject;
                pinch.Raycast = data;
                foreach (GameObject go in Receivers())
                {
                    foreach (PinchRecognizer recognizer in go.GetComponents<PinchRecognizer>())
                    {
                        if (recognizer.enabled)
                        {
                            recognizer.Raise(pinch);
                        }
                    }
                }
            }
            Simulation.Frame();
        }
    }

    private static void TapOnce(Vector2 screen, string message)
    {
        bool accepted = Accepts(0, screen);
        FingerDown(screen, accepted);
        ScreenRaycastData data = MoveFinger(screen);
        if (accepted)
        {
            FingerUpEvent up = new FingerUpEvent();
            up.Selection = data.NearObject;
            Send("OnFingerUp", up);
            Gesture tap = new Gesture();
            tap.State = GestureRecognitionState.Ended;
            tap.Position = screen;
            tap.StartPosition = screen;
            tap.Selection = data.NearObject;
            tap.StartSelection = data.NearObject;
            tap.Raycast = data;
            Send(message, tap);
        }
        Simulation.Frame();
    }

    private static bool Accepts(int finger, Vector2 position)
    {
        return GlobalTouchFilter == null || GlobalTouchFilter(finger, position);
    }

    private static ScreenRaycastData FingerDown(Vector2 position, bool accepted)
    {
        ScreenRaycastData data = MoveFinger(position);
        if (accepted)
        {
            FingerDownEvent down = new FingerDownEvent();
            down.Selection = data.NearObject;
            Send("OnFingerDown", down);
        }
        Simulation.Frame();
        return data;
    }

    /// <summary>Puts the mouse where the finger is and raycasts under it.</summary>
    private static ScreenRaycastData MoveFinger(Vector2 position)
    {
        Simulation.SetMousePosition(new Vector3(position.x, position.y, 0f));
        ScreenRaycastData data = null;
        foreach (GameObject go in Receivers())
        {
            go.GetComponent<ScreenRaycaster>().Raycast(position, out data);
            break;
        }
        if (data == null)
        {
            data = new ScreenRaycastData();
            data.Hit2D = new RaycastHit2D[0];
        }
        return data;
    }

    private static DragGesture MakeDrag(GestureRecognitionState state, Vector2 from, Vector2 position, Vector2 deltaMove, ScreenRaycastData start, ScreenRaycastData data)
    {
        DragGesture drag = new DragGesture();
        drag.State = state;
        drag.StartPosition = from;
        drag.Position = position;
        drag.DeltaMove = deltaMove;
        drag.StartSelection = start.NearObject;
        drag.Selection = data.NearObject;
        drag.Raycast = data;
        return drag;
    }

    /// <summary>The active objects with an enabled ScreenRaycaster, in creation order.</summary>
    private static List<GameObject> Receivers()
    {
        List<GameObject> receivers = new List<GameObject>();
        foreach (GameObject go in Simulation.AllObjects())
        {
            ScreenRaycaster raycaster = go.GetComponent<ScreenRaycaster>();
            if (go.activeInHierarchy && raycaster != null && raycaster.enabled)
            {
                receivers.Add(go);
            }
        }
        return receivers;
    }

    /// <summary>Sends a message with one argument, as SendMessage, to the receivers' enabled MonoBehaviours.</summary>
    private static void Send(string message, object argument)
    {
        foreach (GameObject go in Receivers())
        {
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                if (!behaviour.enabled)
                {
                    continue;
                }
                MethodInfo method = FindMethod(behaviour.GetType(), message, argument.GetType());
                if (method == null)
                {
                    continue;
                }
                try
                {
                    method.Invoke(behaviour, new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    Simulation.ReportException(e.InnerException);
                }
            }
        }
    }

    private static MethodInfo FindMethod(Type type, string name, Type argumentType)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name == name && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(argumentType))
                {
                    return method;
                }
            }
        }
        return null;
    }
}
