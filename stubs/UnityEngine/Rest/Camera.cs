// Stand-in for Unity's Camera (orthographic only) and RectTransformUtility. The camera covers the
// whole screen (Screen.width x Screen.height pixels) and sees orthographicSize world units above
// and below its position; screen, viewport and world points are really converted from its
// transform's position and rotation. Camera.main is the first enabled camera on an active object
// tagged "MainCamera", else the first enabled camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // Enabled cameras on active objects, in the order they were enabled.
        private static readonly List<Camera> _live = new List<Camera>();

        private float _orthographicSize = 5f;

        /// <summary>Half the height of the view in world units (host-settable; 5 as Unity's default).</summary>
        public float orthographicSize
        {
            get
            {
                return _orthographicSize;
            }
            set
            {
                _orthographicSize = value;
            }
        }

        public static Camera main
        {
            get
            {
                Prune();
                Camera first = null;
                foreach (Camera camera in _live)
                {
                    if (camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                    if (first == null)
                    {
                        first = camera;
                    }
                }
                return first;
            }
        }

        public int pixelWidth
        {
            get
            {
                return Screen.width;
            }
        }

        public int pixelHeight
        {
            get
            {
                return Screen.height;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = _orthographicSize;
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Quaternion rotation = transform.rotation;
            Quaternion inverse = new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
            Vector3 local = inverse * (position - transform.position);
            float halfHeight = _orthographicSize;
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            return new Vector3(local.x / (2f * halfWidth) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
        }

        /// <summary>Whether a world point is inside the view of any enabled camera (for Renderer.isVisible).</summary>
        internal static bool AnyCameraSees(Vector3 position)
        {
            Prune();
            foreach (Camera camera in _live)
            {
                Vector3 viewport = camera.WorldToViewportPoint(position);
                if (viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Drops cameras destroyed without OnDisable (Simulation.Reset destroys silently).</summary>
        private static void Prune()
        {
            _live.RemoveAll(camera => camera == null);
        }

        private void OnEnable()
        {
            if (!_live.Contains(this))
            {
                _live.Add(this);
            }
        }

        private void OnDisable()
        {
            _live.Remove(this);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Without a camera (a screen-space overlay canvas) world and screen coordinates are the
        /// same; with one, the camera converts.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            Vector3 screen = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(screen.x, screen.y);
        }
    }
}
