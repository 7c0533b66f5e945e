using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Fills a scene as its scene file would. Unity's serializer never leaves a serialized string,
/// array, list or plain serializable class null, so those get empty values. A serialized reference
/// to an object that the builder left null gets an object of the field's type: the scene's
/// existing one for a manager (a type with a static Instance), else a new child object named after
/// the field; assets (textures, sprites, clips, materials, collections) get blank placeholders.
/// Interfaces, abstract types and the engine's base classes stay null, and so do the references of
/// objects made more than MaxDepth links away from the builder's own.
/// </summary>
public static class SceneFiller
{
    private const int MaxDepth = 4;
    private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Types a scene holds one of, that are no managers: a reference to one gets the scene's own
    /// (the location's one elevator, its one rock puzzle), as a manager's does.
    /// </summary>
    private static readonly HashSet<Type> SceneOnes = new HashSet<Type> { typeof(ElevatorDisks), typeof(DisksCtrl), typeof(PuzzleRockController) };

    private static readonly Type[] BaseTypes =
    {
        typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
    };

    /// <summary>
    /// Fills every component of the scene's objects, and of the objects the filling creates.
    /// Call it inside the scene's builder, before Awake runs.
    /// </summary>
    public static void Fill()
    {
        var depths = new Dictionary<Component, int>();
        var queue = new Queue<Component>();
        foreach (GameObject go in Simulation.AllObjects())
        {
            foreach (Component component in go.GetComponents<Component>())
            {
                queue.Enqueue(component);
                depths[component] = 0;
            }
        }
        while (queue.Count > 0)
        {
            Component component = queue.Dequeue();
            FillFields(component, component, depths[component], depths, queue, 0);
        }
    }

    /// <summary>
    /// Fills one object built outside a scene (a prefab), with its children.
    /// </summary>
    public static void FillPrefab(GameObject prefab)
    {
        var depths = new Dictionary<Component, int>();
        var queue = new Queue<Component>();
        foreach (Component component in prefab.GetComponentsInChildren<Component>(true))
        {
            queue.Enqueue(component);
            depths[component] = 0;
        }
        while (queue.Count > 0)
        {
            Component component = queue.Dequeue();
            FillFields(component, component, depths[component], depths, queue, 0);
        }
        AnimatorControllers.BuildPrefab(prefab);
    }

    private static void FillFields(Component owner, object target, int depth, Dictionary<Component, int> depths, Queue<Component> queue, int nesting)
    {
        Type type = target.GetType();
        if (type.Assembly == typeof(Object).Assembly || nesting > 3)
        {
            return;
        }
        for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(InstanceFields | BindingFlags.DeclaredOnly))
            {
                if (!IsSerialized(field) || field.GetValue(target) != null)
                {
                    continue;
                }
                object value = MakeValue(owner, field, depth, depths, queue, nesting);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }
    }

    private static bool IsSerialized(FieldInfo field)
    {
        if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
        {
            return false;
        }
        return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
    }

    private static object MakeValue(Component owner, FieldInfo field, int depth, Dictionary<Component, int> depths, Queue<Component> queue, int nesting)
    {
        Type type = field.FieldType;
        if (type == typeof(string))
        {
            return "";
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(AnimationCurve))
        {
            return new AnimationCurve();
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            return MakeObject(owner, field.Name, type, depth, depths, queue);
        }
        if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            FillFields(owner, value, depth, depths, queue, nesting + 1);
            return value;
        }
        return null;
    }

    private static Object MakeObject(Component owner, string name, Type type, int depth, Dictionary<Component, int> depths, Queue<Component> queue)
    {
        if (type.IsAbstract || type.IsInterface || Array.IndexOf(BaseTypes, type) >= 0)
        {
            return null;
        }
        if (type == typeof(GameObject))
        {
            return NewChild(owner, name).gameObject;
        }
        if (!typeof(Component).IsAssignableFrom(type))
        {
            return Placeholder(type);
        }
        if (IsManager(type) || SceneOnes.Contains(type))
        {
            Object existing = Existing(type);
            if (existing != null)
            {
                return existing;
            }
        }
        else if (depth > MaxDepth)
        {
            return null;
        }
        Transform child = NewChild(owner, name);
        Component component = typeof(Transform).IsAssignableFrom(type) ? child.gameObject.AddComponent(type) : AddWithRequired(child.gameObject, type);
        foreach (Component added in child.gameObject.GetComponents<Component>())
        {
            if (!depths.ContainsKey(added))
            {
                depths[added] = depth + 1;
                queue.Enqueue(added);
            }
        }
        return component;
    }

    /// <summary>
    /// Adds a component with the ones it needs beside it, as the component's RequireComponent
    /// would: a sprite beside a tk2d animator, a renderer beside a particle system, a RectTransform under UI.
    /// </summary>
    public static Component AddWithRequired(GameObject go, Type type)
    {
        if (typeof(UnityEngine.UI.Graphic).IsAssignableFrom(type) || typeof(UnityEngine.UI.Selectable).IsAssignableFrom(type))
        {
            go.AddComponent<RectTransform>();
        }
        if (type == typeof(tk2dSpriteAnimator) && go.GetComponent<tk2dBaseSprite>() == null)
        {
            go.AddComponent<tk2dSprite>();
        }
        if (type == typeof(ParticleSystem) && go.GetComponent<ParticleSystemRenderer>() == null)
        {
            go.AddComponent<ParticleSystemRenderer>();
        }
        if (type == typeof(UnityEngine.UI.Button) && go.GetComponent<UnityEngine.UI.Image>() == null)
        {
            go.AddComponent<UnityEngine.UI.Image>();
        }
        Component component = go.GetComponent(type);
        return component != null && component.GetType() == type ? component : go.AddComponent(type);
    }

    private static Transform NewChild(Component owner, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(owner.transform);
        return go.transform;
    }

    private static bool IsManager(Type type)
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        foreach (string name in new[] { "Instance", "_instance", "instance" })
        {
            FieldInfo field = type.GetField(name, statics);
            PropertyInfo property = type.GetProperty(name, statics);
            if ((field != null && field.FieldType == type) || (property != null && property.PropertyType == type))
            {
                return true;
            }
        }
        return false;
    }

    private static Object Existing(Type type)
    {
        foreach (GameObject go in Simulation.AllObjects())
        {
            Component component = go.GetComponent(type);
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    private static Object Placeholder(Type type)
    {
        if (type == typeof(Material))
        {
            return new Material(Shader.Find("Placeholder"));
        }
        if (type == typeof(Shader))
        {
            return Shader.Find("Placeholder");
        }
        if (type.Assembly != typeof(Object).Assembly || type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
        {
            return null;
        }
        return (Object)Activator.CreateInstance(type, true);
    }
}
