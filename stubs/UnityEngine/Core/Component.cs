// Stand-in for Unity's Component, Behaviour and MonoBehaviour: a component belongs to one
// GameObject; a Behaviour can be enabled or disabled (OnEnable/OnDisable as in Unity); a
// MonoBehaviour runs coroutines (see Coroutines.cs). Messages (Awake, Start, Update, ...) are sent
// by Simulation to every component type that declares them.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken;
        internal bool Started;
        /// <summary>True between the OnEnable and the OnDisable the simulation sent.</summary>
        internal bool IsLive;

        public GameObject gameObject
        {
            get
            {
                return Owner;
            }
        }

        public Transform transform
        {
            get
            {
                return Owner.transform;
            }
        }

        public string tag
        {
            get
            {
                return Owner.tag;
            }
        }

        internal override string GetName()
        {
            return Owner == null ? base.GetName() : Owner.name;
        }

        internal override void SetName(string value)
        {
            if (Owner == null)
            {
                base.SetName(value);
                return;
            }
            Owner.name = value;
        }

        /// <summary>Whether this component wants messages: Behaviours follow enabled, other components always do.</summary>
        internal virtual bool IsEnabledSelf
        {
            get
            {
                return true;
            }
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return Owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponents<T>()
        {
            return Owner.GetComponents<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (Owner != null)
                {
                    Simulation.Refresh(this);
                }
            }
        }

        internal override bool IsEnabledSelf
        {
            get
            {
                return _enabled;
            }
        }

        internal void CopyEnabled(Behaviour from)
        {
            _enabled = from._enabled;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (Owner == null || !Owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null)
            {
                return;
            }
            Coroutines.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }
}
