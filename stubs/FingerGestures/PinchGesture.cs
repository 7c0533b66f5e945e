// Stand-in for FingerGestures' PinchGesture: a two-finger pinch.
public class PinchGesture : Gesture
{
    /// <summary>Change of the gap between the two fingers since the previous report, in screen pixels.</summary>
    public float Delta { get; set; }
}
