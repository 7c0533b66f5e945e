using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hints of each location as its scene file holds them: the HelpManager's items (the start tag
/// "na" and the tags the location's scripts pass), each with its help object under the manager
/// (blank art: parts hidden until shown, clips with frame counts only), and the bottom-right
/// indicator's times, its lamp button wired to UIManagerNew.Help, and whether its lamp is on at
/// the start (location1 switches it on at Pip's release, CS_RoarAndRelease). Pip's Idea clip (its
/// event frame brings up the idea bubble); the idea bubble shows the current hint when clicked.
/// LocationScenes.Build calls it, after LocationInput has given Pip his clips.
/// </summary>
public static class LocationHelp
{
    /// <summary>Seconds a hint waits before it is offered.</summary>
    public const float EnableTime = 10f;

    /// <summary>The tags the location's scripts pass, besides "na".</summary>
    private static readonly Dictionary<string, string[]> Tags = new Dictionary<string, string[]>
    {
        { "location1", new[] { "egg", "speak", "roar", "ferry" } },
        { "location2", new[] { "ass", "guru", "astral", "fly" } },
        { "location2_2", new[] { "fly" } },
        { "location3", new[] { "spin" } },
        { "location4", new[] { "goto", "climb", "palm", "var" } },
        { "location5", new[] { "fish", "antens", "cave", "drum", "fire", "ice" } },
        { "location7", new[] { "leaf", "mash" } },
        { "location_eyes", new[] { "rocks" } }
    };

    /// <summary>Hints that point at an ability icon (a UI finger) or walk Pip somewhere (his own animation).</summary>
    private static readonly string[] UiHints = { "astral", "mash" };
    private static readonly string[] PipHints = { "ass", "climb", "palm", "leaf" };

    public static void Add(string name)
    {
        HelpManager help = Object.FindObjectOfType<HelpManager>();
        help.HelpItems.Add(Item("na", Bubble(help)));
        string[] tags;
        if (Tags.TryGetValue(name, out tags))
        {
            foreach (string tag in tags)
            {
                Component helpObject = System.Array.IndexOf(UiHints, tag) >= 0 ? UiFinger(help, tag)
                    : System.Array.IndexOf(PipHints, tag) >= 0 ? PipAnimation(help, tag) : (Component)Finger(help, tag);
                help.HelpItems.Add(Item(tag, helpObject));
            }
        }

        BottomRightIndicatorController indicator = Object.FindObjectOfType<BottomRightIndicatorController>();
        indicator.ClockShowTime = 0.3f;
        indicator.LampShowTime = 0.3f;
        indicator.HelpEnabled = name != "location1";
        indicator.SandClock = Hidden<Image>(indicator.gameObject, "SandClock");
        indicator.LampOn = Hidden<Image>(indicator.gameObject, "LampOn");
        indicator.LampOff = Hidden<Image>(indicator.gameObject, "LampOff");
        indicator.HelpButton = Hidden<Button>(indicator.gameObject, "HelpButton");
        indicator.HelpButton.onClick.AddListener(() => UIManagerNew.Instance.Help());

        Pip pip = Object.FindObjectOfType<Pip>();
        tk2dSpriteAnimationClip idea = SceneData.Clip("Idea", 30, 10f, tk2dSpriteAnimationClip.WrapMode.Once);
        idea.frames[10].triggerEvent = true;
        var library = pip.SpriteAnimator.GetComponent<tk2dSpriteAnimation>();
        var clips = new List<tk2dSpriteAnimationClip>(library.clips);
        clips.Add(idea);
        library.clips = clips.ToArray();
        SceneData.OnClick(pip.IdeaBubble).AddListener(() => UIManagerNew.Instance.Help());
    }

    private static HelpManager.HelpItem Item(string tag, Component helpObject)
    {
        var item = new HelpManager.HelpItem();
        item.Tag = tag;
        item.EnableTime = EnableTime;
        item.HelpObjectRef = helpObject.gameObject;
        return item;
    }

    /// <summary>"na": Pip's thought bubble, three parts and a once-played clip that closes it.</summary>
    private static HelpBubble Bubble(HelpManager help)
    {
        GameObject go = SceneData.Child(help.gameObject, "Help_na");
        var bubble = go.AddComponent<HelpBubble>();
        bubble.PartS = Hidden<tk2dSprite>(go, "PartS");
        bubble.PartM = Hidden<tk2dSprite>(go, "PartM");
        bubble.PartL = Hidden<tk2dSprite>(go, "PartL");
        var library = bubble.PartL.gameObject.AddComponent<tk2dSpriteAnimation>();
        library.clips = new[] { SceneData.Clip("na", 30, 10f, tk2dSpriteAnimationClip.WrapMode.Once) };
        bubble.Animator = (tk2dSpriteAnimator)SceneFiller.AddWithRequired(bubble.PartL.gameObject, typeof(tk2dSpriteAnimator));
        bubble.Animator.Library = library;
        return bubble;
    }

    /// <summary>A finger that taps at the thing to use, looping until hidden.</summary>
    private static HelpArrow2 Finger(HelpManager help, string tag)
    {
        GameObject go = SceneData.Child(help.gameObject, "Help_" + tag);
        var arrow = go.AddComponent<HelpArrow2>();
        arrow.Finger = SceneData.Animator(go, "Finger", SceneData.Clip("Finger", 30, 10f, tk2dSpriteAnimationClip.WrapMode.Loop));
        arrow.Finger.gameObject.SetActive(false);
        arrow.CutsceneShow = true;
        arrow.ActiveCutsceneShow = true;
        return arrow;
    }

    /// <summary>A UI finger over the ability's icon.</summary>
    private static HelpUIanim UiFinger(HelpManager help, string tag)
    {
        GameObject go = SceneData.Child(help.gameObject, "Help_" + tag);
        var finger = go.AddComponent<HelpUIanim>();
        finger.Anim = SceneData.Child(go, "FingerHelp");
        finger.Anim.AddComponent<Animator>().AddState("FingerHelp");
        finger.Anim.SetActive(false);
        return finger;
    }

    /// <summary>Pip shows the way himself, once.</summary>
    private static HelpAnimation PipAnimation(HelpManager help, string tag)
    {
        GameObject go = SceneData.Child(help.gameObject, "Help_" + tag);
        var animation = go.AddComponent<HelpAnimation>();
        animation.Animator = SceneData.Animator(go, "Pip_" + tag, SceneData.Clip("Pip_" + tag, 30, 10f, tk2dSpriteAnimationClip.WrapMode.Once));
        animation.Animator.gameObject.SetActive(false);
        return animation;
    }

    private static T Hidden<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = SceneData.Child(parent, name);
        var component = (T)SceneFiller.AddWithRequired(go, typeof(T));
        go.SetActive(false);
        return component;
    }
}
