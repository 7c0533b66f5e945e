// Stand-in for 2D Toolkit's camera (tk2dCamera): only its zoom factor, which the game reads and
// eases; nothing is rendered. A zoom factor of 2 shows half as much: the Camera on the same object
// sees its orthographic size divided by the zoom, so its screen and world conversions follow it.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    private float _zoomFactor = 1f;

    public float ZoomFactor
    {
        get
        {
            return _zoomFactor;
        }
        set
        {
            Camera camera = GetComponent<Camera>();
            if (camera != null && _zoomFactor > 0f && value > 0f)
            {
                camera.orthographicSize = camera.orthographicSize * _zoomFactor / value;
            }
            _zoomFactor = value;
        }
    }
}
