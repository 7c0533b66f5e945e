// Stand-in for Unity's physics types: Collider and BoxCollider (3D, values only), Collider2D with
// BoxCollider2D, CircleCollider2D and PolygonCollider2D, Collision2D, Physics2D (Raycast against
// the 2D colliders' shapes), RaycastHit2D, Rigidbody2D, HingeJoint2D and their enums. There is no
// physics simulation: bodies keep the values the code gives them and forces move nothing. The
// shapes (size, radius, points, offset) are host-settable as a scene file would set them; a
// shape is placed in the world through its object's transform. The stand-in GameObject has no
// layer, so the host puts objects on layers with Physics2D.SetLayer for the raycasts' layer masks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool _enabled = true;
        private bool _isTrigger;

        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        public bool isTrigger
        {
            get
            {
                return _isTrigger;
            }
            set
            {
                _isTrigger = value;
            }
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 _center = Vector3.zero;
        private Vector3 _size = Vector3.one;

        public Vector3 center
        {
            get
            {
                return _center;
            }
            set
            {
                _center = value;
            }
        }

        public Vector3 size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        // Enabled colliders on active objects, in the order they were enabled.
        internal static readonly List<Collider2D> LiveColliders = new List<Collider2D>();

        private Vector2 _offset = Vector2.zero;

        /// <summary>The shape's centre in the object's local space.</summary>
        public Vector2 offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        /// <summary>
        /// Where a ray from origin along the unit direction dir first meets the shape within
        /// distance: false if it does not. A ray that starts inside the shape meets it at once,
        /// with the normal against the ray, as Unity reports it.
        /// </summary>
        internal virtual bool Cast(Vector2 origin, Vector2 dir, float distance, out float t, out Vector2 normal)
        {
            throw new NotImplementedException("Raycast against a " + GetType().Name);
        }

        internal Vector2 ToWorld(Vector2 local)
        {
            Vector3 world = transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(local.x, local.y, 0f));
            return new Vector2(world.x, world.y);
        }

        /// <summary>Casts against the polygon of world points (in order around the shape).</summary>
        internal static bool CastPolygon(Vector2[] poly, Vector2 origin, Vector2 dir, float distance, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = Vector2.zero;
            if (poly.Length < 3)
            {
                return false;
            }
            if (Contains(poly, origin))
            {
                normal = -dir;
                return true;
            }
            bool hit = false;
            float best = distance;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i];
                Vector2 b = poly[(i + 1) % poly.Length];
                Vector2 edge = b - a;
                float denom = Cross(dir, edge);
                if (denom == 0f)
                {
                    continue;
                }
                Vector2 ao = a - origin;
                float along = Cross(ao, edge) / denom;
                float onEdge = Cross(ao, dir) / denom;
                if (along < 0f || along > best || onEdge < 0f || onEdge > 1f)
                {
                    continue;
                }
                best = along;
                hit = true;
                Vector2 n = new Vector2(edge.y, -edge.x) * (1f / edge.magnitude);
                if (n.x * dir.x + n.y * dir.y > 0f)
                {
                    n = -n;
                }
                normal = n;
            }
            t = best;
            return hit;
        }

        private static bool Contains(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > p.y) != (poly[j].y > p.y)
                    && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        private void OnEnable()
        {
            if (!LiveColliders.Contains(this))
            {
                LiveColliders.Add(this);
            }
        }

        private void OnDisable()
        {
            LiveColliders.Remove(this);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        private Vector2 _size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float distance, out float t, out Vector2 normal)
        {
            float hx = _size.x * 0.5f;
            float hy = _size.y * 0.5f;
            Vector2 c = offset;
            Vector2[] poly = new Vector2[]
            {
                ToWorld(new Vector2(c.x - hx, c.y - hy)),
                ToWorld(new Vector2(c.x + hx, c.y - hy)),
                ToWorld(new Vector2(c.x + hx, c.y + hy)),
                ToWorld(new Vector2(c.x - hx, c.y + hy))
            };
            return CastPolygon(poly, origin, dir, distance, out t, out normal);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        private float _radius = 0.5f;

        public float radius
        {
            get
            {
                return _radius;
            }
            set
            {
                _radius = value;
            }
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float distance, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = Vector2.zero;
            Matrix4x4 m = transform.localToWorldMatrix;
            float scaleX = Mathf.Sqrt(m.m00 * m.m00 + m.m10 * m.m10);
            float scaleY = Mathf.Sqrt(m.m01 * m.m01 + m.m11 * m.m11);
            float r = _radius * Math.Max(scaleX, scaleY);
            Vector2 center = ToWorld(offset);
            Vector2 oc = origin - center;
            float c = oc.sqrMagnitude - r * r;
            if (c <= 0f)
            {
                normal = -dir;
                return true;
            }
            float b = oc.x * dir.x + oc.y * dir.y;
            float disc = b * b - c;
            if (dir.sqrMagnitude == 0f || disc < 0f)
            {
                return false;
            }
            float along = -b - Mathf.Sqrt(disc);
            if (along < 0f || along > distance)
            {
                return false;
            }
            t = along;
            Vector2 point = origin + dir * along;
            normal = (point - center) * (1f / r);
            return true;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private Vector2[] _points = new Vector2[0];

        /// <summary>The outline in the object's local space (host-settable; Unity takes it from the sprite).</summary>
        public Vector2[] points
        {
            get
            {
                return (Vector2[])_points.Clone();
            }
            set
            {
                _points = value == null ? new Vector2[0] : (Vector2[])value.Clone();
            }
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float distance, out float t, out Vector2 normal)
        {
            Vector2[] poly = new Vector2[_points.Length];
            for (int i = 0; i < _points.Length; i++)
            {
                poly[i] = ToWorld(_points[i] + offset);
            }
            return CastPolygon(poly, origin, dir, distance, out t, out normal);
        }
    }

    public class Collision2D
    {
        private readonly Collider2D _collider;

        /// <summary>Host-facing: a collision with that collider, for a host that sends OnCollisionEnter2D.</summary>
        public Collision2D(Collider2D collider)
        {
            _collider = collider;
        }

        public Collider2D collider
        {
            get
            {
                return _collider;
            }
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D _collider;
        private Vector2 _point;
        private Vector2 _normal;
        private float _distance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            _collider = collider;
            _point = point;
            _normal = normal;
            _distance = distance;
        }

        public Collider2D collider
        {
            get
            {
                return _collider;
            }
        }

        public Vector2 point
        {
            get
            {
                return _point;
            }
        }

        public Vector2 normal
        {
            get
            {
                return _normal;
            }
        }

        public float distance
        {
            get
            {
                return _distance;
            }
        }

        /// <summary>True when the ray hit a collider, as Unity's conversion.</summary>
        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit._collider != null;
        }
    }

    public class Physics2D
    {
        /// <summary>Every layer but "Ignore Raycast" (2), as Unity's default.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        // The stand-in GameObject has no layer yet: the host places objects on layers here
        // (layer 0, "Default", unless set).
        private static readonly ConditionalWeakTable<GameObject, object> _layers = new ConditionalWeakTable<GameObject, object>();

        /// <summary>Host-facing: puts an object on a layer (0-31) for the layer masks of the raycasts.</summary>
        public static void SetLayer(GameObject gameObject, int layer)
        {
            if (layer < 0 || layer > 31)
            {
                throw new ArgumentOutOfRangeException("layer");
            }
            _layers.AddOrUpdate(gameObject, layer);
        }

        /// <summary>Host-facing: the layer an object is on.</summary>
        public static int GetLayer(GameObject gameObject)
        {
            object layer;
            return _layers.TryGetValue(gameObject, out layer) ? (int)layer : 0;
        }

        /// <summary>
        /// The first enabled 2D collider on an active object of the mask's layers that the ray
        /// from origin along direction meets within distance; a zero direction tests the point.
        /// No hit gives a RaycastHit2D that converts to false.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>Every hit of Raycast's ray, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction;
            float length = dir.magnitude;
            dir = length > 0f ? dir * (1f / length) : Vector2.zero;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Colliders destroyed without OnDisable (Simulation.Reset destroys silently) drop out.
            Collider2D.LiveColliders.RemoveAll(c => c == null);
            foreach (Collider2D collider in Collider2D.LiveColliders.ToArray())
            {
                if (((1 << GetLayer(collider.gameObject)) & layerMask) == 0)
                {
                    continue;
                }
                float t;
                Vector2 normal;
                if (collider.Cast(origin, dir, distance, out t, out normal))
                {
                    hits.Add(new RaycastHit2D(collider, origin + dir * t, normal, t));
                }
            }
            // OrderBy is stable: equal distances keep the order the colliders were enabled in.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2
    }

    public sealed class Rigidbody2D : Component
    {
        private float _gravityScale = 1f;
        private RigidbodyType2D _bodyType = RigidbodyType2D.Dynamic;
        private Vector2 _velocity = Vector2.zero;
        private RigidbodyConstraints2D _constraints = RigidbodyConstraints2D.None;
        private float _mass = 1f;
        private float _drag;
        private float _angularDrag = 0.05f;

        public float gravityScale
        {
            get
            {
                return _gravityScale;
            }
            set
            {
                _gravityScale = value;
            }
        }

        public bool isKinematic
        {
            get
            {
                return _bodyType == RigidbodyType2D.Kinematic;
            }
            set
            {
                _bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
            }
        }

        public RigidbodyType2D bodyType
        {
            get
            {
                return _bodyType;
            }
            set
            {
                _bodyType = value;
            }
        }

        public Vector2 position
        {
            get
            {
                return transform.position;
            }
        }

        public Vector2 velocity
        {
            get
            {
                return _velocity;
            }
            set
            {
                _velocity = value;
            }
        }

        public RigidbodyConstraints2D constraints
        {
            get
            {
                return _constraints;
            }
            set
            {
                _constraints = value;
            }
        }

        public float mass
        {
            get
            {
                return _mass;
            }
            set
            {
                _mass = value;
            }
        }

        public float drag
        {
            get
            {
                return _drag;
            }
            set
            {
                _drag = value;
            }
        }

        public float angularDrag
        {
            get
            {
                return _angularDrag;
            }
            set
            {
                _angularDrag = value;
            }
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // No physics runs: the force moves nothing.
        }

        public void AddTorque(float torque)
        {
            // No physics runs: the torque turns nothing.
        }
    }

    public sealed class HingeJoint2D : Behaviour
    {
    }
}
