// Stand-in for FingerGestures' ScreenRaycastData: the result of a raycast from a screen point.
// Hit2D holds every 2D collider hit under the point (none: null or empty); NearObject is the
// object of the nearest hit, or null.
using UnityEngine;

public class ScreenRaycastData
{
    public RaycastHit2D[] Hit2D;

    public GameObject NearObject;
}
