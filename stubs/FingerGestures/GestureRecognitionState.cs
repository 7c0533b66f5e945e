// Stand-in for FingerGestures' GestureRecognitionState: where a gesture is in its life.
public enum GestureRecognitionState
{
    Ready,
    Started,
    InProgress,
    Failed,
    Ended
}
