// Stand-in for FingerGestures' DragGesture: a drag, with the finger's move since the last report.
using UnityEngine;

public class DragGesture : Gesture
{
    /// <summary>Screen pixels the finger moved since the previous drag report.</summary>
    public Vector2 DeltaMove { get; set; }
}
