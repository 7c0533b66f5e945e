// Stand-in for Unity's UnityEvent, UnityEvent<T0> and the UnityAction delegates: a list of
// listeners called in the order they were added. Scene data wires them in Unity; here the host
// does, with AddListener. Instantiate gives a clone its own copy of each event, whose listeners on
// objects of the cloned hierarchy call the clones (as Unity's persistent listeners do).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Used by Instantiate to copy an event with its listeners' targets remapped.</summary>
    internal interface IRemappableEvent
    {
        object CloneRemapped(Func<object, object> remapTarget);
    }

    internal static class Listeners
    {
        internal static List<T> Remap<T>(List<T> listeners, Func<object, object> remapTarget) where T : Delegate
        {
            List<T> copy = new List<T>();
            foreach (T listener in listeners)
            {
                object target = listener.Target;
                object mapped = target == null ? null : remapTarget(target);
                if (target != null && !ReferenceEquals(mapped, target))
                {
                    copy.Add((T)Delegate.CreateDelegate(typeof(T), mapped, listener.Method));
                }
                else
                {
                    copy.Add(listener);
                }
            }
            return copy;
        }
    }

    public class UnityEvent : IRemappableEvent
    {
        private List<UnityAction> _listeners = new List<UnityAction>();

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray())
            {
                listener();
            }
        }

        object IRemappableEvent.CloneRemapped(Func<object, object> remapTarget)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            copy._listeners = Listeners.Remap(_listeners, remapTarget);
            return copy;
        }
    }

    public class UnityEvent<T0> : IRemappableEvent
    {
        private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray())
            {
                listener(arg0);
            }
        }

        object IRemappableEvent.CloneRemapped(Func<object, object> remapTarget)
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)Activator.CreateInstance(GetType(), true);
            copy._listeners = Listeners.Remap(_listeners, remapTarget);
            return copy;
        }
    }
}
