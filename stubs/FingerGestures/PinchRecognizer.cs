// Stand-in for FingerGestures' PinchRecognizer: the recognizer of two-finger pinches.
public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
}
