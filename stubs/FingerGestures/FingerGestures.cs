// Stand-in for FingerGestures' FingerGestures class: the library's global settings.
// Only the global touch filter is kept. The input step that turns the host's taps and drags into
// gestures asks it before a finger reaches any recognizer.
using UnityEngine;

public static class FingerGestures
{
    /// <summary>Answers whether the finger with this index, at this screen position, is processed.</summary>
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    public static GlobalTouchFilterDelegate GlobalTouchFilter { get; set; }
}
