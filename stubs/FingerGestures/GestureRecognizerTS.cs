// Stand-in for FingerGestures' GestureRecognizerTS<T>: a recognizer component for one gesture
// type, which reports each gesture through its OnGesture event.
using UnityEngine;

public class GestureRecognizerTS<T> : MonoBehaviour where T : Gesture
{
    public delegate void GestureEventHandler(T gesture);

    public event GestureEventHandler OnGesture;

    /// <summary>
    /// Host-facing: reports a gesture the host has recognized to OnGesture's listeners; an
    /// exception one throws is logged and kept (Simulation.Exceptions).
    /// </summary>
    public void Raise(T gesture)
    {
        if (OnGesture != null)
        {
            try
            {
                OnGesture(gesture);
            }
            catch (System.Exception e)
            {
                Simulation.ReportException(e);
            }
        }
    }
}
