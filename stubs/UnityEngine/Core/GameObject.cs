// Stand-in for Unity's GameObject: a named, tagged holder of components (its Transform first)
// that can be active or not. AddComponent, SetActive and the component look-ups behave as in Unity;
// the messages they cause (Awake, OnEnable, OnDisable) go through Simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool KeepOnLoad;
        /// <summary>Prefabs and other registered assets: no messages, not part of any scene.</summary>
        internal bool IsAsset;
        private bool _activeSelf = true;
        private string _tag = "Untagged";
        private Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            AttachComponent(_transform);
            Simulation.Register(this);
        }

        public GameObject gameObject
        {
            get
            {
                return this;
            }
        }

        public Transform transform
        {
            get
            {
                return _transform;
            }
        }

        public string tag
        {
            get
            {
                return _tag;
            }
            // Any string is stored here, unlike Unity, which throws a UnityException when the tag
            // is not defined in the tag manager.
            set
            {
                _tag = value;
            }
        }

        public bool activeSelf
        {
            get
            {
                return _activeSelf;
            }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || Destroyed)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Simulation.RefreshHierarchy(this);
        }

        /// <summary>Used by Instantiate while it builds the clone: no messages.</summary>
        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(Transform)))
            {
                return ReplaceTransform(type);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            AttachComponent(component);
            Simulation.Refresh(component);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.Owner = this;
            Components.Add(component);
        }

        /// <summary>Unity swaps the Transform for a RectTransform when one is added: same place in the hierarchy.</summary>
        private Transform ReplaceTransform(Type type)
        {
            if (_transform.GetType() == type)
            {
                return _transform;
            }
            Transform replacement = (Transform)Activator.CreateInstance(type, true);
            replacement.Owner = this;
            replacement.TakePlaceOf(_transform);
            Components[Components.IndexOf(_transform)] = replacement;
            _transform.Destroyed = true;
            _transform = replacement;
            return replacement;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
                foreach (GameObject go in Simulation.SceneObjects())
                {
                    if (go.activeInHierarchy && ReferenceEquals(go.transform.parent, null) && go.name == rootName)
                    {
                        if (slash < 0)
                        {
                            return go;
                        }
                        Transform found = go.transform.Find(trimmed.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in Simulation.SceneObjects())
            {
                if (go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>
        /// This overload is internal here, unlike Unity, where GetComponentInChildren with
        /// includeInactive is public to game code.
        /// </summary>
        internal T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, false);
            return found.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        /// <summary>Depth first, this object first, as Unity orders GetComponentsInChildren.</summary>
        private bool Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return false;
            }
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                if (_transform.GetChild(i).gameObject.Collect(found, includeInactive, firstOnly) && firstOnly)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
