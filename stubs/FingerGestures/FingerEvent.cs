// Stand-in for FingerGestures' finger events (FingerEvent and its down, up and motion kinds):
// what happened to one finger, and the object under it.
using UnityEngine;

public class FingerEvent
{
    /// <summary>The object under the finger, or null.</summary>
    public GameObject Selection { get; set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class FingerMotionEvent : FingerEvent
{
}
