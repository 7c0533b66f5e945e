// Stand-in for FingerGestures' Gesture: the data a recognizer hands out with a gesture.
// Positions are in screen pixels. Selection is the object under the finger now, StartSelection the
// one under it when the gesture began; Raycast is the raycast at the current position.
using UnityEngine;

public class Gesture
{
    public GestureRecognitionState State { get; set; }

    public Vector2 Position { get; set; }

    public Vector2 StartPosition { get; set; }

    public GameObject Selection { get; set; }

    public GameObject StartSelection { get; set; }

    public ScreenRaycastData Raycast { get; set; }
}
