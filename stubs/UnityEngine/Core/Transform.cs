// Stand-in for Unity's Transform and RectTransform: the object hierarchy with local position,
// rotation and scale; world values (position, rotation, matrices) are computed from the parent chain.
// RectTransform has no layout here: its anchoredPosition is the local x and y (centre anchors and pivot).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get
            {
                return _parent;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>Keeps the world position, rotation and (approximately) scale, as Unity's default does.</summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, _parent))
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale;
            if (!ReferenceEquals(_parent, null))
            {
                _parent._children.Remove(this);
            }
            _parent = p;
            if (!ReferenceEquals(p, null))
            {
                p._children.Add(this);
            }
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = ReferenceEquals(p, null) ? Vector3.one : p.LossyScale;
            _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            Simulation.RefreshHierarchy(gameObject);
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        /// <summary>
        /// Unity exposes this as the public lossyScale and derives it from the world matrix, so
        /// parent rotations affect it. This stub keeps it private and simply multiplies the local
        /// scales axis by axis up the parent chain, so the two can differ under rotated parents.
        /// </summary>
        private Vector3 LossyScale
        {
            get
            {
                if (ReferenceEquals(_parent, null))
                {
                    return _localScale;
                }
                Vector3 p = _parent.LossyScale;
                return new Vector3(p.x * _localScale.x, p.y * _localScale.y, p.z * _localScale.z);
            }
        }

        /// <summary>A child by name, or a path of names separated by '/'; inactive children too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int childCount
        {
            get
            {
                return _children.Count;
            }
        }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException
            // here, whereas Unity throws a UnityException.
            return _children[index];
        }

        public Vector3 localPosition
        {
            get
            {
                return _localPosition;
            }
            set
            {
                _localPosition = value;
            }
        }

        public Quaternion localRotation
        {
            get
            {
                return _localRotation;
            }
            set
            {
                _localRotation = value;
            }
        }

        public Vector3 localScale
        {
            get
            {
                return _localScale;
            }
            set
            {
                _localScale = value;
            }
        }

        public Vector3 position
        {
            get
            {
                if (ReferenceEquals(_parent, null))
                {
                    return _localPosition;
                }
                return _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition);
            }
            set
            {
                if (ReferenceEquals(_parent, null))
                {
                    _localPosition = value;
                    return;
                }
                _localPosition = _parent.worldToLocalMatrix.MultiplyPoint3x4(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                if (ReferenceEquals(_parent, null))
                {
                    return _localRotation;
                }
                return _parent.rotation * _localRotation;
            }
            set
            {
                if (ReferenceEquals(_parent, null))
                {
                    _localRotation = value;
                    return;
                }
                _localRotation = Quaternion.Inverse(_parent.rotation) * value;
            }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
                if (ReferenceEquals(_parent, null))
                {
                    return local;
                }
                return _parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                return localToWorldMatrix.inverse;
            }
        }

        /// <summary>Rotates by Euler angles in local space (Unity's default Space.Self).</summary>
        public void Rotate(float x, float y, float z)
        {
            _localRotation = _localRotation * Quaternion.Euler(x, y, z);
        }

        /// <summary>Moves along the object's own axes (Unity's default Space.Self).</summary>
        public void Translate(Vector3 t)
        {
            position = position + rotation * t;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        internal List<Transform> Children
        {
            get
            {
                return _children;
            }
        }

        /// <summary>Used when a RectTransform replaces this Transform on its object.</summary>
        internal void TakePlaceOf(Transform old)
        {
            _localPosition = old._localPosition;
            _localRotation = old._localRotation;
            _localScale = old._localScale;
            _parent = old._parent;
            if (!ReferenceEquals(_parent, null))
            {
                _parent._children[_parent._children.IndexOf(old)] = this;
            }
            foreach (Transform child in old._children)
            {
                child._parent = this;
                _children.Add(child);
            }
            old._children.Clear();
            old._parent = null;
        }

        /// <summary>Used by Instantiate: local values, without touching the hierarchy.</summary>
        internal void CopyLocalValues(Transform from)
        {
            _localPosition = from._localPosition;
            _localRotation = from._localRotation;
            _localScale = from._localScale;
        }

        /// <summary>Used by Instantiate and Destroy: links or unlinks without keeping world values or sending messages.</summary>
        internal void LinkParent(Transform p)
        {
            if (!ReferenceEquals(_parent, null))
            {
                _parent._children.Remove(this);
            }
            _parent = p;
            if (!ReferenceEquals(p, null))
            {
                p._children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                return new Vector2(local.x, local.y);
            }
            set
            {
                localPosition = new Vector3(value.x, value.y, localPosition.z);
            }
        }
    }
}
