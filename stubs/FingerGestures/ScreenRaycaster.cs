// Stand-in for FingerGestures' ScreenRaycaster: the component that raycasts from screen points
// into the scene for the recognizers. The raycast itself belongs to the input step that turns the
// host's taps and drags into gestures; this component only marks the object that has one.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
}
