using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Astral vision as the location scenes hold it: the ability icons' buttons wired to
/// AbilityManager.UseAstral and UseMashroom, the astral layer (hidden until the view opens) with a
/// drifting astral creature, and the listeners of the view's open and close: in location3 a tone
/// control over one sprite and the creatures that show after the portal event; in location4 the
/// UFO's five rays. Blank art: sprites and clips with frame counts only. LocationScenes.Build
/// calls it.
/// </summary>
public static class LocationAstral
{
    /// <summary>The tone location3's sprite takes in the astral view.</summary>
    public static readonly Color AstralTone = new Color(0.5f, 0.6f, 1f, 1f);

    public static void Add(string name)
    {
        AbilityManager abilities = Object.FindObjectOfType<AbilityManager>();
        abilities.AbilityGray[(int)AbilityManager.Abilities.Astral].GetComponent<Button>().onClick.AddListener(() => AbilityManager.Instance.UseAstral());
        abilities.AbilityGray[(int)AbilityManager.Abilities.Mashroom].GetComponent<Button>().onClick.AddListener(() => AbilityManager.Instance.UseMashroom());

        AstralController astral = Object.FindObjectOfType<AstralController>();
        GameObject layer = SceneData.Child(astral.gameObject, "AstralLayer");
        astral.AstralLayerHolders = new[] { layer };
        Creature(layer);
        layer.SetActive(false);

        if (name == "location3")
        {
            GameObject holder = new GameObject("AstralTone");
            var tone = holder.AddComponent<AstralToneCtrl>();
            var sprite = new AstralToneCtrl.SpriteCtrl();
            sprite.Sprite = SceneData.Child(holder, "Rock").AddComponent<tk2dSprite>();
            sprite.NormColor = Color.white;
            sprite.AstralColor = AstralTone;
            tone.Sprites = new[] { sprite };
            tone.ColorChangeTime = 0.5f;
            Portal(Creatures());
        }
        if (name == "location4")
        {
            Ufo();
        }
    }

    /// <summary>A creature in the astral layer: a core and one satellite, with its trail.</summary>
    private static void Creature(GameObject layer)
    {
        GameObject go = SceneData.Child(layer, "AstralCreature");
        go.AddComponent<TrailRenderer>();
        var creature = go.AddComponent<AstralCreature>();
        creature.Core = SceneData.Child(go, "Core").transform;
        creature.Core.gameObject.AddComponent<tk2dSprite>();
        var satellite = new AstralCreature.AstralCreatureSattelite();
        satellite.Pivot = SceneData.Child(go, "Pivot").transform;
        satellite.SatteliteTransform = satellite.Pivot;
        satellite.Sprite = SceneData.Child(satellite.Pivot.gameObject, "Satellite").AddComponent<tk2dSprite>();
        satellite.RotateSpeed = new Vector2(30f, 60f);
        creature.Sattelites = new[] { satellite };
        creature.XspeedCoef = 2f;
        creature.YspeedCoef = 1f;
    }

    /// <summary>location3's creatures: two that fly, four that jump (st1, st2), the arrow, the rocket and the ring round the eye.</summary>
    private static SO_loc3_AstralCreatures Creatures()
    {
        var creatures = new GameObject("AstralCreatures").AddComponent<SO_loc3_AstralCreatures>();
        creatures.FlyCreatures = new[] { Animation(creatures.gameObject, "Fly1", "sprite"), Animation(creatures.gameObject, "Fly2", "sprite") };
        creatures.JumpCreatures = new MultiObjectAnimation[4];
        for (int i = 0; i < creatures.JumpCreatures.Length; i++)
        {
            creatures.JumpCreatures[i] = Animation(creatures.gameObject, "Jump" + (i + 1), "st1", "st2");
        }
        creatures.ArrowCreature = Animation(creatures.gameObject, "Arrow", "sprite");
        creatures.RoketCreature = Animation(creatures.gameObject, "Roket", "sprite");
        creatures.AroundEyeHolder = SceneData.Child(creatures.gameObject, "AroundEye").transform;
        creatures.AroundEyeGroup = creatures.AroundEyeHolder.gameObject.AddComponent<MultiObjectGroup>();
        creatures.AroundEyeGroup.MultiObjects.Add(Animation(creatures.gameObject, "EyeRing", "sprite"));
        creatures.FlySpeed = 3f;
        creatures.ArrowSpeed = 4f;
        return creatures;
    }

    /// <summary>
    /// location3's first visit, the portal: its clip, the layers it swaps, and the same creatures
    /// crossing the astral layer.
    /// </summary>
    private static void Portal(SO_loc3_AstralCreatures creatures)
    {
        Enter_Location3 enter = Object.FindObjectOfType<Enter_Location3>();
        var portal = SceneData.Child(enter.gameObject, "FromPortal").AddComponent<CS_loc3_portal>();
        enter.FromPortal = portal;
        portal.Animations = Animation(portal.gameObject, "PortalAnimations", "portal");
        portal.Main = SceneData.Child(portal.gameObject, "Main").AddComponent<MultiObjectAnimation>();
        portal.Main.Objects = new[] { SceneData.Child(portal.Main.gameObject, "Astral"), SceneData.Child(portal.Main.gameObject, "Black") };
        portal.AstralCreaturesHolder = creatures.transform;
        portal.FlyCreatures = creatures.FlyCreatures;
        portal.JumpCreatures = creatures.JumpCreatures;
        portal.ArrowCreature = creatures.ArrowCreature;
    }

    /// <summary>A MultiObjectAnimation with one hidden animator a clip: "sprite" loops, the others play once.</summary>
    private static MultiObjectAnimation Animation(GameObject parent, string name, params string[] clips)
    {
        var animation = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        animation.Animators = new tk2dSpriteAnimator[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            tk2dSpriteAnimationClip.WrapMode wrap = clips[i] == "sprite" ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
            // The portal plays 5 s: the astral view opens 2 s into it and closes at its end.
            animation.Animators[i] = SceneData.Animator(animation.gameObject, clips[i], SceneData.Clip(clips[i], clips[i] == "portal" ? 50 : 10, 10f, wrap));
            animation.Animators[i].gameObject.SetActive(false);
        }
        return animation;
    }

    /// <summary>location4's UFO: five rays sweeping between -30 and 30 degrees, fading to pale blue in the astral view.</summary>
    private static void Ufo()
    {
        var rays = new GameObject("UfoRays").AddComponent<UfoRays>();
        rays.Rays = new UfoRays.Ray[5];
        for (int i = 0; i < rays.Rays.Length; i++)
        {
            var ray = new UfoRays.Ray();
            ray.RaySprite = SceneData.Child(rays.gameObject, "ray" + (i + 1)).AddComponent<tk2dSprite>();
            ray.RayTransform = ray.RaySprite.transform;
            ray.AngleRange = new Vector2(-30f, 30f);
            ray.StayRange = new Vector2(0.5f, 1f);
            ray.WalkTime = new Vector2(1f, 2f);
            rays.Rays[i] = ray;
        }
        rays.AstralColor = new Color(0.6f, 0.8f, 1f, 1f);
    }
}
