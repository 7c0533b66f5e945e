/*
 * Builds a location scene from scratch by registering missing Resources assets and creating the
 * managers every location shares. It then adds the location's entry script on an "Enter" object
 * and hands that object to the per-location builders. The shared objects are the save objects,
 * shader groups, scene-event flags, camera, UI fade, Pip, input, inventory, astral, help and
 * ability icons. Order matters: the entry script must be on "Enter" before the cutscene and play
 * builders run, because they receive that object and may read the script from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The location scenes (location1 … location8, location2_2, location6_2, location7_2,
/// location_eyes, location_mouth, location_tonnel): one common set of managers, the location's
/// entry script, and the assets their scripts load from Resources. The filler creates the rest
/// (the cutscenes the entry plays, their parts).
/// </summary>
public static class LocationScenes
{
    /// <summary>
    /// Each location's entry script.
    /// </summary>
    public static readonly Dictionary<string, Type> Entries = new Dictionary<string, Type>
    {
        { "location1", typeof(Enter_Location1) },
        { "location2", typeof(Enter_Location2) },
        { "location3", typeof(Enter_Location3) },
        { "location4", typeof(Enter_Location4) },
        { "location5", typeof(Enter_Location5) },
        { "location6", typeof(Enter_Location6) },
        { "location7", typeof(Enter_Location7) },
        { "location8", typeof(Enter_Location8) },
        { "location2_2", typeof(Enter_Location2_2) },
        { "location6_2", typeof(Enter_Location6_2) },
        { "location7_2", typeof(Enter_Location7_2) },
        { "location_eyes", typeof(Enter_eyes) },
        { "location_mouth", typeof(Enter_mouth) },
        { "location_tonnel", typeof(Enter_tonnel) }
    };

    /// <summary>
    /// Scene states the location's scripts read by name (SceneEventsManager.GetState).
    /// </summary>
    private static readonly Dictionary<string, string[]> SceneStates = new Dictionary<string, string[]>
    {
        { "location1", new[] { "DragonSecondSpeak" } },
        { "location2", new[] { "AssPrick" } },
        { "location3", new[] { "inside", "portal", "ruchka" } },
        { "location4", new[] { "inside", "kill", "hand", "angry", "speak_good", "tentacle" } },
        { "location5", new[] { "inside" } },
        { "location6", new[] { "inside", "outside" } },
        { "location6_2", new[] { "inside", "outside" } },
        { "location7", new[] { "inside" } },
        { "location7_2", new[] { "inside" } },
        { "location8", new[] { "pass", "inside", "outside" } }
    };

    /// <summary>
    /// An unknown name still creates every shared object and then throws KeyNotFoundException at
    /// Entries[name], so only the fourteen keys of Entries build fully.
    /// </summary>
    public static void Build(string name)
    {
        // Assets are registered before any manager exists, so scripts that load the mixer or menu
        // from Resources find them.
        RegisterAssets();

        new GameObject("SaveManager").AddComponent<SaveManager>();
        new GameObject("SaveObserver").AddComponent<SaveObserver>();
        LocationSounds.Add(name);
        LocationAtlases.Add(name);
        DebugTools.Add();
        // The finish cutscene is created only for location8, and the ticket object only for
        // location4.
        if (name == "location8")
        {
            FinishCutscene.Add();
        }
        if (name == "location4")
        {
            Location4Billeter.Add();
        }

        var shaders = new GameObject("ShaderSwitcher").AddComponent<ShaderSwitcher>();
        // Three groups are built, named physO, physT and physGS, each found by that same shader
        // name.
        shaders.Groups = new[] { ShaderGroup("physO"), ShaderGroup("physT"), ShaderGroup("physGS") };

        var events = new GameObject("SceneEventsManager").AddComponent<SceneEventsManager>();
        string[] states;
        // Events and EventStates are parallel lists: each state name and its false flag are added
        // together so index i names and holds the same state. Locations missing from SceneStates,
        // such as location2_2 or location_eyes, keep both lists empty.
        if (SceneStates.TryGetValue(name, out states))
        {
            foreach (string state in states)
            {
                events.Events.Add(state);
                events.EventStates.Add(false);
            }
        }

        var camera = new GameObject("FollowingCamera");
        // The MainCamera tag is what Unity's Camera.main looks up.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<tk2dCamera>();
        camera.AddComponent<FollowingCamera>();

        var ui = new GameObject("UIManager");
        ui.AddComponent<Canvas>();
        var fade = new GameObject("Fade");
        fade.transform.SetParent(ui.transform);
        // Fade is a child of the UI object, and the Image AddWithRequired returns is cast and
        // given to UIManagerNew.
        ui.AddComponent<UIManagerNew>().Fade = (Image)SceneFiller.AddWithRequired(fade, typeof(Image));

        var pip = new GameObject("Pip");
        pip.AddComponent<Animator>();
        pip.AddComponent<Rigidbody2D>();
        // The bubble is a child of Pip with its own BoxCollider2D, and Pip's IdeaBubble field
        // points at that child's ClickBubble.
        var idea = SceneData.Child(pip, "IdeaBubble");
        idea.AddComponent<BoxCollider2D>();
        pip.AddComponent<Pip>().IdeaBubble = idea.AddComponent<ClickBubble>();

        var input = new GameObject("InputController");
        input.AddComponent<PinchRecognizer>();
        input.AddComponent<ScreenRaycaster>();
        input.AddComponent<InputController>();

        // The inventory's object, with its Animator, is passed on so InventoryScene can fill it.
        InventoryScene.Build(AddWithAnimator<InventoryController>("InventoryController"));
        AddWithAnimator<AstralController>("AstralController");
        AddWithAnimator<BottomRightIndicatorController>("BottomRightIndicator");
        new GameObject("HelpManager").AddComponent<HelpManager>();
        AbilityIcons(new GameObject("AbilityManager").AddComponent<AbilityManager>());

        var enter = new GameObject("Enter");
        // This must precede the Cutscenes step: DragonBirth reads Enter_Location1 through
        // GetComponent, and without it that call returns null and the field assignment throws.
        enter.AddComponent(Entries[name]);
        Action<GameObject> data;
        // Only location1 and location3 have entries here; other locations skip this step.
        if (Cutscenes.TryGetValue(name, out data))
        {
            data(enter);
        }
        if (name == "location_tonnel")
        {
            TonnelRateMe.Add(enter);
        }
        LocationInput.Build(name);
        LocationPuzzles.Add(name);
        LocationHelp.Add(name);
        LocationAstral.Add(name);
        LocationKarma.Add(name);
        LocationIntros.Add(name, enter);
        LocationIntrosLate.Add(name, enter);
        if (name == "location5")
        {
            Location5Play.Build(enter);
        }
        if (name == "location6" || name == "location6_2")
        {
            Location6Play.Build(name, enter);
        }
        if (name == "location1")
        {
            Location1FarBank.Build(enter);
        }
        if (name == "location2")
        {
            Location2Play.Build(enter);
        }
        if (name == "location8")
        {
            Location8Play.Build(enter);
        }
        if (name == "location2_2")
        {
            Location2_2Play.Build(enter);
        }
        if (name == "location4")
        {
            Location4Play.Build(enter);
        }
        // Unlike the guarded builders above, Location7Play.Add runs for every location and
        // receives the name.
        Location7Play.Add(name, enter);
    }

    /// <summary>
    /// The intro cutscenes' data that their scripts wait on, per location.
    /// </summary>
    private static readonly Dictionary<string, Action<GameObject>> Cutscenes = new Dictionary<string, Action<GameObject>>
    {
        { "location1", enter => { DragonBirth(enter); Location1Cutscenes.Build(enter); Location1Story.Build(enter); } },
        { "location3", Location3Play.Build }
    };

    /// <summary>
    /// location1's first visit: the dragon hatches (its birth clip triggers the egg half-way),
    /// sends the soul, flies around and idles; the egg waits.
    /// </summary>
    private static void DragonBirth(GameObject enter)
    {
        // The cutscene lives on a child of Enter, and the entry script's Cutscene_DragonBirth
        // field is set to it so the entry can start it.
        var cutscene = SceneData.Child(enter, "Cutscene_DragonBirth").AddComponent<CS_DragonBirth>();
        enter.GetComponent<Enter_Location1>().Cutscene_DragonBirth = cutscene;
        cutscene.Dragon = SceneData.Child(cutscene.gameObject, "Dragon").AddComponent<MultiObjectAnimation>();
        // DragonBirth has 60 frames at 30 fps, two seconds, with its event on frame 30 after one
        // second, i.e. half-way. The other two clips pass -1 and raise no event.
        cutscene.Dragon.Animators = new[]
        {
            Clip(cutscene.Dragon, "DragonBirth", 60, tk2dSpriteAnimationClip.WrapMode.Once, 30),
            Clip(cutscene.Dragon, "DragonAround", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1),
            Clip(cutscene.Dragon, "DragonIdle", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)
        };
        // SoulMovie is kept apart from the main sequence, in AddAnimators.
        cutscene.Dragon.AddAnimators = new[] { Clip(cutscene.Dragon, "SoulMovie", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1) };
        cutscene.PipEgg = SceneData.Child(cutscene.gameObject, "PipEgg").AddComponent<MultiObjectAnimation>();
        cutscene.PipEgg.Animators = new[] { Clip(cutscene.PipEgg, "EggWait", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1) };
    }

    /// <summary>
    /// An inactive animator object named after its one clip: frames at 30 fps, one of them
    /// (triggerFrame, unless -1) raising the clip's event.
    /// </summary>
    public static tk2dSpriteAnimator Clip(MultiObjectAnimation owner, string name, int frames, tk2dSpriteAnimationClip.WrapMode wrap, int triggerFrame)
    {
        // Every clip plays at a fixed 30 fps. triggerFrame indexes clip.frames directly, so it
        // must lie inside the clip, e.g. 30 of 60.
        tk2dSpriteAnimationClip clip = SceneData.Clip(name, frames, 30f, wrap);
        if (triggerFrame >= 0)
        {
            clip.frames[triggerFrame].triggerEvent = true;
        }
        tk2dSpriteAnimator animator = SceneData.Animator(owner.gameObject, name, clip);
        // The animator's object starts inactive, so no clip plays until the owning animation
        // switches it on.
        animator.gameObject.SetActive(false);
        return animator;
    }

    /// <summary>
    /// One grey icon (a button) and one colour icon for each ability, hidden until enabled.
    /// </summary>
    private static void AbilityIcons(AbilityManager abilities)
    {
        // One slot is made per enum name, so both arrays match the enum's size, and index i
        // follows the order Enum.GetNames returns.
        string[] names = Enum.GetNames(typeof(AbilityManager.Abilities));
        abilities.AbilityGray = new Image[names.Length];
        abilities.AbilityColor = new Image[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var gray = new GameObject(names[i] + "Gray");
            gray.transform.SetParent(abilities.transform);
            abilities.AbilityGray[i] = (Image)SceneFiller.AddWithRequired(gray, typeof(Image));
            SceneFiller.AddWithRequired(gray, typeof(Button));
            // Deactivating the grey icon also hides the colour icon, which is created as its
            // child.
            gray.SetActive(false);
            var color = new GameObject(names[i] + "Color");
            color.transform.SetParent(gray.transform);
            abilities.AbilityColor[i] = (Image)SceneFiller.AddWithRequired(color, typeof(Image));
        }
    }

    private static T AddWithAnimator<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        // The Animator is added before T on the same object; callers use the returned T, and its
        // object through it.
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    private static ShaderSwitcher.ShaderGroup ShaderGroup(string name)
    {
        var group = new ShaderSwitcher.ShaderGroup();
        group.Name = name;
        // Both shader slots get the same Shader.Find result, which is null when no shader has that
        // name.
        group.Shaders = new[] { Shader.Find(name), Shader.Find(name) };
        // An empty MaterialTag array, not null.
        group.MaterialTag = new string[0];
        return group;
    }

    /// <summary>
    /// What the locations' scripts load from Resources: the sound mixer (groups loop, music, sfx;
    /// parameter mainVolume) and the in-game main menu.
    /// </summary>
    private static void RegisterAssets()
    {
        // Groups are added by path under Master, giving loop, music and sfx, and mainVolume is
        // exposed with a starting value of 0.
        if (Resources.Load<AudioMixer>("Sound/Mixer") == null)
        {
            var mixer = new AudioMixer();
            mixer.name = "Mixer";
            mixer.AddGroup("Master");
            mixer.AddGroup("Master/loop");
            mixer.AddGroup("Master/music");
            mixer.AddGroup("Master/sfx");
            mixer.ExposeParameter("mainVolume", 0f);
            Simulation.RegisterPrefab("Sound/Mixer", mixer);
        }
        // The menu is registered only when Resources has none, from the object
        // IngameMainMenuPrefab.Create returns.
        if (Resources.Load<GameObject>("Prefabs/UI/IngameMainMenu") == null)
        {
            Simulation.RegisterPrefab("Prefabs/UI/IngameMainMenu", IngameMainMenuPrefab.Create());
        }
    }
}
