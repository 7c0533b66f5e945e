// Stand-in for Unity's Animator (Mecanim state machine), AnimatorStateInfo, StateMachineBehaviour
// and the legacy Animation component.
//
// An Animator controller is asset data, so the host (or a test) builds it where it builds the
// scene: AddState(name, behaviours...) adds a named state with its StateMachineBehaviour
// instances; the first state added is the default one (SetDefaultState changes it). No motion is
// played: a state is only its name and its behaviours.
//
// Timing, as in Unity: the state machine starts in the default state at its first evaluation
// after it was enabled (OnStateEnter); it is evaluated once a frame after every Update and
// coroutine (the Animator's own LateUpdate), where the current state's behaviours get
// OnStateUpdate (not in the frame the state was entered). Play(hash or name) leaves the current
// state (OnStateExit) and enters the new one (OnStateEnter) at once, also when called from inside
// a behaviour; playing the state that is already current does nothing, as Unity's Play with its
// default normalizedTime. Disabling the Animator (or its object) stops it; enabling it again
// starts over from the default state, as Unity does without keepAnimatorControllerStateOnDisable.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private class State
        {
            public string Name;
            public int ShortNameHash;
            public int FullPathHash;
            public List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();
        }

        // The controller data. An instantiated copy of this Animator first shares these with the
        // original (the clone copies fields); _ownerId tells it to take copies of its own.
        private List<State> _states = new List<State>();
        private State _defaultState;
        private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private int _ownerId;

        private State _current;
        private bool _enteredThisFrame;

        /// <summary>
        /// Host-facing: adds a state of this Animator's controller with the behaviours it runs.
        /// The first state added becomes the default state.
        /// </summary>
        public void AddState(string name, params StateMachineBehaviour[] behaviours)
        {
            EnsureOwnController();
            if (FindState(name) != null)
            {
                throw new ArgumentException("The controller already has a state named '" + name + "'.");
            }
            State state = new State();
            state.Name = name;
            state.ShortNameHash = StringToHash(name);
            state.FullPathHash = StringToHash("Base Layer." + name);
            if (behaviours != null)
            {
                state.Behaviours.AddRange(behaviours);
            }
            _states.Add(state);
            if (_defaultState == null)
            {
                _defaultState = state;
            }
        }

        /// <summary>Host-facing: makes the named state the one the machine starts in.</summary>
        public void SetDefaultState(string name)
        {
            EnsureOwnController();
            State state = FindState(name);
            if (state == null)
            {
                throw new ArgumentException("The controller has no state named '" + name + "'.");
            }
            _defaultState = state;
        }

        /// <summary>Host-facing: the name of the state the machine is in, or null before it started.</summary>
        public string CurrentStateName
        {
            get
            {
                EnsureOwnController();
                return _current == null ? null : _current.Name;
            }
        }

        /// <summary>Host-facing: a bool parameter as SetBool left it (false if never set).</summary>
        public bool GetBool(string name)
        {
            bool value;
            _bools.TryGetValue(name, out value);
            return value;
        }

        public static int StringToHash(string name)
        {
            // FNV-1a over the UTF-8 bytes: the same name always gives the same hash.
            unchecked
            {
                uint hash = 2166136261;
                byte[] bytes = Encoding.UTF8.GetBytes(name ?? "");
                for (int i = 0; i < bytes.Length; i++)
                {
                    hash ^= bytes[i];
                    hash *= 16777619;
                }
                return (int)hash;
            }
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            EnsureOwnController();
            foreach (State state in _states)
            {
                foreach (StateMachineBehaviour behaviour in state.Behaviours)
                {
                    T found = behaviour as T;
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureOwnController();
            if (layerIndex != 0)
            {
                throw new ArgumentException("The stand-in Animator has one layer only (index 0), not " + layerIndex + ".");
            }
            return InfoOf(_current);
        }

        public void Play(string stateName)
        {
            EnsureOwnController();
            GoTo(FindState(stateName), stateName);
        }

        public void Play(int stateNameHash)
        {
            EnsureOwnController();
            State target = null;
            foreach (State state in _states)
            {
                if (state.ShortNameHash == stateNameHash || state.FullPathHash == stateNameHash)
                {
                    target = state;
                    break;
                }
            }
            GoTo(target, stateNameHash.ToString());
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public void StopPlayback()
        {
            // Ends Unity's recorder playback mode; the stand-in never records, so there is
            // nothing to stop.
        }

        private void GoTo(State target, string asked)
        {
            if (target == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found (" + asked + ") on '" + name + "'.");
                return;
            }
            if (!IsRunning)
            {
                Debug.LogWarning("Animator is not playing an AnimatorController ('" + name + "' is disabled or inactive).");
                return;
            }
            if (target == _current)
            {
                return;
            }
            State left = _current;
            if (left != null)
            {
                AnimatorStateInfo leftInfo = InfoOf(left);
                foreach (StateMachineBehaviour behaviour in left.Behaviours.ToArray())
                {
                    behaviour.OnStateExit(this, leftInfo, 0);
                    if (_current != left)
                    {
                        // A behaviour moved the machine on by itself.
                        return;
                    }
                }
            }
            Enter(target);
        }

        private void Enter(State state)
        {
            _current = state;
            _enteredThisFrame = true;
            AnimatorStateInfo info = InfoOf(state);
            foreach (StateMachineBehaviour behaviour in state.Behaviours.ToArray())
            {
                behaviour.OnStateEnter(this, info, 0);
                if (_current != state)
                {
                    // A behaviour played another state from its OnStateEnter.
                    return;
                }
            }
        }

        private void OnDisable()
        {
            _current = null;
            _enteredThisFrame = false;
        }

        private void LateUpdate()
        {
            EnsureOwnController();
            if (_current == null)
            {
                if (_defaultState != null)
                {
                    Enter(_defaultState);
                }
                _enteredThisFrame = false;
                return;
            }
            if (_enteredThisFrame)
            {
                _enteredThisFrame = false;
                return;
            }
            State state = _current;
            AnimatorStateInfo info = InfoOf(state);
            foreach (StateMachineBehaviour behaviour in state.Behaviours.ToArray())
            {
                behaviour.OnStateUpdate(this, info, 0);
                if (_current != state || !IsRunning)
                {
                    break;
                }
            }
            _enteredThisFrame = false;
        }

        private bool IsRunning
        {
            get
            {
                return enabled && gameObject != null && gameObject.activeInHierarchy;
            }
        }

        private State FindState(string stateName)
        {
            foreach (State state in _states)
            {
                if (state.Name == stateName || "Base Layer." + state.Name == stateName)
                {
                    return state;
                }
            }
            return null;
        }

        private static AnimatorStateInfo InfoOf(State state)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (state != null)
            {
                info.FullPathHash = state.FullPathHash;
                info.ShortNameHash = state.ShortNameHash;
            }
            return info;
        }

        /// <summary>
        /// An instantiated Animator starts with the original's controller data; before its first
        /// use it takes its own copy, with new instances of the behaviours, as Unity gives each
        /// Animator its own StateMachineBehaviour instances.
        /// </summary>
        private void EnsureOwnController()
        {
            int id = GetInstanceID();
            if (_ownerId == id)
            {
                return;
            }
            if (_ownerId != 0)
            {
                List<State> copies = new List<State>();
                State defaultCopy = null;
                foreach (State state in _states)
                {
                    State copy = new State();
                    copy.Name = state.Name;
                    copy.ShortNameHash = state.ShortNameHash;
                    copy.FullPathHash = state.FullPathHash;
                    foreach (StateMachineBehaviour behaviour in state.Behaviours)
                    {
                        copy.Behaviours.Add(behaviour.CopyForAnimator());
                    }
                    copies.Add(copy);
                    if (state == _defaultState)
                    {
                        defaultCopy = copy;
                    }
                }
                _states = copies;
                _defaultState = defaultCopy;
                _bools = new Dictionary<string, bool>(_bools);
                _current = null;
                _enteredThisFrame = false;
            }
            _ownerId = id;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int FullPathHash;
        internal int ShortNameHash;

        /// <summary>The hash of "Base Layer." and the state's name (0 before the machine started).</summary>
        public int fullPathHash
        {
            get
            {
                return FullPathHash;
            }
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        /// <summary>
        /// A new instance of the same behaviour type with the fields its own classes declare copied
        /// (the Object part, name and id, stays its own).
        /// </summary>
        internal StateMachineBehaviour CopyForAnimator()
        {
            StateMachineBehaviour copy = (StateMachineBehaviour)Activator.CreateInstance(GetType(), true);
            copy.name = name;
            for (Type type = GetType(); type != typeof(StateMachineBehaviour); type = type.BaseType)
            {
                System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Instance
                    | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.DeclaredOnly);
                foreach (System.Reflection.FieldInfo field in fields)
                {
                    field.SetValue(copy, field.GetValue(this));
                }
            }
            return copy;
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// The clips are art data the stand-in does not hold, so nothing plays: false, as Unity
        /// answers for an Animation without a clip.
        /// </summary>
        public bool Play()
        {
            return false;
        }
    }
}
