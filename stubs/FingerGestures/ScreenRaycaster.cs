// Stand-in for FingerGestures' ScreenRaycaster: the component that raycasts from screen points
// into the scene for the gestures. Raycast turns the screen point into a world point through
// Camera.main and tests it against the enabled 2D colliders (Physics2D's default layers); the hits
// are ordered nearest the camera first (smaller z), colliders at the same z in the order they were
// enabled. The objects that hold an enabled ScreenRaycaster are the ones FingerGestures sends its
// gesture messages to (see FingerGestures.cs).
using System.Linq;
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
    public bool Raycast(Vector2 screenPos, out ScreenRaycastData hitData)
    {
        hitData = new ScreenRaycastData();
        hitData.Hit2D = new RaycastHit2D[0];
        Camera camera = Camera.main;
        if (camera == null)
        {
            return false;
        }
        Vector3 world = camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
        hitData.Hit2D = Physics2D.RaycastAll(new Vector2(world.x, world.y), Vector2.zero)
            .OrderBy(hit => hit.collider.transform.position.z)
            .ToArray();
        hitData.NearObject = hitData.Hit2D.Length > 0 ? hitData.Hit2D[0].collider.gameObject : null;
        return hitData.NearObject != null;
    }
}
