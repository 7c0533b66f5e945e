using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each Animator's controller as its scene's asset would (DESIGN.md "Animator"): the states
/// the scripts hash or play by name, each with the StateMachineBehaviour of the game that runs it.
/// A behaviour belongs to the owner type of its controller field (Controller, Ctrl, PipController
/// …): its state sits on the Animator of the owner's object and is named after the class's last
/// part (State_Astral_Close is "Close"). What is not regular is in the tables below.
/// </summary>
public static class AnimatorControllers
{
    /// <summary>State names that differ from the class's last part.</summary>
    private static readonly Dictionary<string, string> StateNames = new Dictionary<string, string>
    {
        { "State_Pip_WaitActivation", "Wait Activation" },
        { "State_CursorManager_MouseIdle", "Mouse Idle" },
        { "State_CursorManager_MouseWalk", "Mouse Walk" },
        { "State_CursorManager_MouseActive", "Mouse Active" },
        { "State_CursorManager_Hided", "Mouse Hided" }
    };

    /// <summary>Behaviours with no controller field: their owner finds itself on the animator's object.</summary>
    private static readonly Dictionary<string, string> Owners = new Dictionary<string, string>
    {
        { "State_CursorManager_Init", "CursorManager" },
        { "State_Tentakle_Init", "TentakleController" }
    };

    /// <summary>The state each machine starts in, and states no behaviour runs (played by name only).</summary>
    private static readonly Dictionary<string, string[]> Defaults = new Dictionary<string, string[]>
    {
        { "Pip", new[] { "Wait Activation" } },
        { "CursorManager", new[] { "Init" } },
        { "TentakleController", new[] { "Init" } },
        { "ClickBubble", new[] { "Init" } },
        { "InventoryController", new[] { "Disabled" } },
        { "AstralController", new[] { "Closed" } },
        { "BottomRightIndicatorController", new[] { "Switch" } },
        { "ButtonRockController", new[] { "Hiden" } },
        { "BubbleManController", new[] { "Idle" } },
        { "SO_loc5_LefterSM", new[] { "Idle", "Exit" } },
        { "SO_loc5_Choo3", new[] { "Idle", "Wait" } }
    };

    /// <summary>Animators reached through a field, with the states the scripts play on them.</summary>
    private static readonly string[] CameraStates = { "Cam_DragonBirth", "Cam_FirstSpeak" };

    private static Dictionary<Type, List<KeyValuePair<string, Type>>> _families;

    /// <summary>Gives every Animator of the scene whose object carries a known owner its controller.</summary>
    public static void Build()
    {
        foreach (GameObject go in Simulation.AllObjects())
        {
            BuildObject(go);
        }
    }

    /// <summary>The same for a prefab and its children.</summary>
    public static void BuildPrefab(GameObject prefab)
    {
        foreach (Transform transform in prefab.GetComponentsInChildren<Transform>(true))
        {
            BuildObject(transform.gameObject);
        }
    }

    private static void BuildObject(GameObject go)
    {
        foreach (KeyValuePair<Type, List<KeyValuePair<string, Type>>> family in Families)
        {
            if (go.GetComponent(family.Key) == null)
            {
                continue;
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                animator = go.AddComponent<Animator>();
            }
            if (family.Key == typeof(ClickBubble) && go.GetComponent<Collider2D>() == null)
            {
                // The bubble's own collider, which its states switch on and off.
                go.AddComponent<BoxCollider2D>();
            }
            if (animator.GetBehaviour<StateMachineBehaviour>() != null)
            {
                continue;
            }
            string[] extra = Defaults[family.Key.Name];
            animator.AddState(extra[0], NewBehaviours(family.Value, extra[0]));
            foreach (KeyValuePair<string, Type> state in family.Value)
            {
                if (state.Key != extra[0])
                {
                    animator.AddState(state.Key, NewBehaviours(family.Value, state.Key));
                }
            }
            for (int i = 1; i < extra.Length; i++)
            {
                animator.AddState(extra[i]);
            }
        }
        FollowingCamera camera = go.GetComponent<FollowingCamera>();
        if (camera != null && camera.CamAnimator != null)
        {
            foreach (string state in CameraStates)
            {
                try
                {
                    camera.CamAnimator.AddState(state);
                }
                catch (ArgumentException)
                {
                    // Built already: the camera is kept from an earlier scene.
                }
            }
        }
    }

    private static StateMachineBehaviour[] NewBehaviours(List<KeyValuePair<string, Type>> states, string name)
    {
        var behaviours = new List<StateMachineBehaviour>();
        foreach (KeyValuePair<string, Type> state in states)
        {
            if (state.Key == name)
            {
                StateMachineBehaviour behaviour = (StateMachineBehaviour)Activator.CreateInstance(state.Value, true);
                behaviour.name = state.Value.Name;
                behaviours.Add(behaviour);
            }
        }
        return behaviours.ToArray();
    }

    /// <summary>Owner type → (state name, behaviour type), read once from the game's behaviours.</summary>
    private static Dictionary<Type, List<KeyValuePair<string, Type>>> Families
    {
        get
        {
            if (_families != null)
            {
                return _families;
            }
            _families = new Dictionary<Type, List<KeyValuePair<string, Type>>>();
            Assembly game = typeof(Pip).Assembly;
            foreach (Type type in game.GetTypes())
            {
                if (type.IsAbstract || !typeof(StateMachineBehaviour).IsAssignableFrom(type))
                {
                    continue;
                }
                Type owner = OwnerOf(type, game);
                string name;
                if (!StateNames.TryGetValue(type.Name, out name))
                {
                    name = type.Name.Substring(type.Name.LastIndexOf('_') + 1);
                }
                List<KeyValuePair<string, Type>> states;
                if (!_families.TryGetValue(owner, out states))
                {
                    states = new List<KeyValuePair<string, Type>>();
                    _families[owner] = states;
                }
                states.Add(new KeyValuePair<string, Type>(name, type));
            }
            return _families;
        }
    }

    private static Type OwnerOf(Type behaviour, Assembly game)
    {
        string owner;
        if (Owners.TryGetValue(behaviour.Name, out owner))
        {
            return game.GetType(owner, true);
        }
        foreach (FieldInfo field in behaviour.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(field.FieldType))
            {
                return field.FieldType;
            }
        }
        throw new InvalidOperationException("No owner known for the state behaviour " + behaviour.Name);
    }
}
