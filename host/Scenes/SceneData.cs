using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What the scene builders share.
/// </summary>
public static class SceneData
{
    /// <summary>
    /// A new object under the parent, as a scene file nests its objects.
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// A tk2d clip of blank frames.
    /// </summary>
    public static tk2dSpriteAnimationClip Clip(string name, int frames, float fps, tk2dSpriteAnimationClip.WrapMode wrap)
    {
        var clip = new tk2dSpriteAnimationClip();
        clip.name = name;
        clip.fps = fps;
        clip.wrapMode = wrap;
        clip.frames = new tk2dSpriteAnimationFrame[frames];
        for (int i = 0; i < frames; i++)
        {
            clip.frames[i] = new tk2dSpriteAnimationFrame();
        }
        return clip;
    }

    /// <summary>
    /// A child object with a tk2d sprite and an animator whose library holds the clips (the first
    /// is its default).
    /// </summary>
    public static tk2dSpriteAnimator Animator(GameObject parent, string name, params tk2dSpriteAnimationClip[] clips)
    {
        GameObject go = Child(parent, name);
        var library = go.AddComponent<tk2dSpriteAnimation>();
        library.clips = clips;
        var animator = (tk2dSpriteAnimator)SceneFiller.AddWithRequired(go, typeof(tk2dSpriteAnimator));
        animator.Library = library;
        return animator;
    }

    /// <summary>
    /// The UnityEvent a click area or bubble raises when tapped (its serialized _onClick, which the
    /// scene file fills); type is the class that declares the field.
    /// </summary>
    public static UnityEvent OnClick(Component clickable, System.Type type)
    {
        return (UnityEvent)type.GetField("_onClick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(clickable);
    }

    /// <summary>
    /// The UnityEvent of a hotspot whose own class declares _onClick.
    /// </summary>
    public static UnityEvent OnClick(Component clickable)
    {
        return OnClick(clickable, clickable.GetType());
    }

    /// <summary>
    /// Adds scene states (false) that the location's scripts read and set by name, where missing.
    /// </summary>
    public static void AddSceneStates(params string[] states)
    {
        SceneEventsManager events = Object.FindObjectOfType<SceneEventsManager>();
        foreach (string state in states)
        {
            if (!events.Events.Contains(state))
            {
                events.Events.Add(state);
                events.EventStates.Add(false);
            }
        }
    }

    /// <summary>
    /// An animator's object set inactive, as the scene holds it until a cutscene shows it.
    /// </summary>
    public static tk2dSpriteAnimator Hidden(tk2dSpriteAnimator animator)
    {
        animator.gameObject.SetActive(false);
        return animator;
    }

    /// <summary>
    /// A camera border: an empty root object at the place.
    /// </summary>
    public static Transform Border(string name, float x, float y)
    {
        var border = new GameObject(name);
        border.transform.position = new Vector3(x, y, 0f);
        return border.transform;
    }

    /// <summary>
    /// A spline through the nodes, under the parent.
    /// </summary>
    public static Spline Path(GameObject parent, string name, params Vector3[] nodes)
    {
        var spline = Child(parent, name).AddComponent<Spline>();
        spline.Nodes = new System.Collections.Generic.List<Vector3>(nodes);
        return spline;
    }

    /// <summary>
    /// Lights the elevator's lamps of those names, in the cab and, where it shows them, in the
    /// astral view.
    /// </summary>
    public static void Light(DisksCtrl disks, params string[] lamps)
    {
        Light(new[] { disks.Lamps, disks.LampsAstral }, lamps);
    }

    /// <summary>
    /// Lights the lamps of those names in each of the lamp sets (the cab's, the astral view's).
    /// </summary>
    public static void Light(MultiObjectAnimation[] sets, params string[] lamps)
    {
        foreach (string lamp in lamps)
        {
            foreach (MultiObjectAnimation set in sets)
            {
                tk2dSprite sprite = set == null ? null : System.Array.Find(set.Sprites, s => s.name == lamp);
                if (sprite != null)
                {
                    sprite.gameObject.SetActive(true);
                }
            }
        }
    }
}
