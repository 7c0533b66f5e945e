using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The intro cutscenes of locations 6, 6_2, 7, 7_2, 8, eyes, mouth and tonnel as their scene files
/// hold them: each cutscene with the animations it plays by name (one tk2d animator per named
/// animation, its one clip of blank frames), the sprites and objects it switches, and the parts it
/// shares with the entry and the next cutscene. An elevator's arrival plays on the location's
/// elevator (its animation, its eye). LocationScenes.Build calls Add last, before the scene is filled.
/// </summary>
public static class LocationIntrosLate
{
    /// <summary>Frames of every clip here, at 24 fps.</summary>
    public const int Frames = 12;

    /// <summary>Clips that loop; the others play once.</summary>
    private static readonly HashSet<string> Loops = new HashSet<string>
    {
        "idle", "active", "sleep", "flyidle", "mouth", "fly", "enginel", "enginer", "clothes", "smoke", "up_loop", "down_loop"
    };

    private static readonly Dictionary<string, Action<GameObject>> Intros = new Dictionary<string, Action<GameObject>>
    {
        { "location6", Location6 },
        { "location6_2", Location6_2 },
        { "location7", Location7 },
        { "location7_2", Location7_2 },
        { "location8", Location8 },
        { "location_eyes", LocationEyes },
        { "location_mouth", LocationMouth },
        { "location_tonnel", LocationTonnel }
    };

    public static void Add(string name, GameObject enter)
    {
        Action<GameObject> intro;
        if (Intros.TryGetValue(name, out intro))
        {
            intro(enter);
        }
    }

    /// <summary>
    /// location6: the elevator arrives, its eye rises, the clothes and smoke start.
    /// </summary>
    private static void Location6(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "Arrive").AddComponent<CS_loc6_Arrive>();
        enter.GetComponent<Enter_Location6>().Arrive = arrive;
        arrive.DisksController = UnityEngine.Object.FindObjectOfType<ElevatorDisks>();
        arrive.Elevator = Arrival(arrive.DisksController);
        arrive.Eye1 = arrive.DisksController.Eye1;
        arrive.Misc = Moa(arrive.gameObject, "Misc", new string[0], new[] { "clothes", "smoke" });
    }

    /// <summary>
    /// location6_2: the same arrival, in the rain.
    /// </summary>
    private static void Location6_2(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "Arrive").AddComponent<CS_loc6_2_Arrive>();
        enter.GetComponent<Enter_Location6_2>().Arrive = arrive;
        arrive.DisksController = UnityEngine.Object.FindObjectOfType<ElevatorDisks>();
        arrive.Elevator = Arrival(arrive.DisksController);
        arrive.Eye1 = arrive.DisksController.Eye1;
        arrive.Misc = Moa(arrive.gameObject, "Misc", new string[0], new[] { "clothes", "smoke" });
    }

    /// <summary>
    /// location7: the guard idles while the camera glides down to the arriving elevator.
    /// </summary>
    private static void Location7(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "Arrive").AddComponent<CS_loc7_Arrive>();
        enter.GetComponent<Enter_Location7>().Arrive = arrive;
        Location7Arrival(arrive);
        arrive.Guard = Moa(arrive.gameObject, "Guard", new[] { "idle" }, new string[0]);
    }

    /// <summary>
    /// location7_2: location7's arrival without the glide, with the wind (not location7's).
    /// </summary>
    private static void Location7_2(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "Arrive").AddComponent<CS_loc7_Arrive>();
        enter.GetComponent<Enter_Location7_2>().Arrive = arrive;
        Location7Arrival(arrive);
        arrive.IsLoc7 = false;
    }

    private static void Location7Arrival(CS_loc7_Arrive arrive)
    {
        arrive.ElevatorCtrl = UnityEngine.Object.FindObjectOfType<ElevatorDisks>();
        arrive.Elevator = Arrival(arrive.ElevatorCtrl);
        arrive.Eye1 = arrive.ElevatorCtrl.Eye1;
    }

    /// <summary>
    /// location8: the flying elevator (its flight, engines and stop) lands, the standing one takes
    /// over, its door sprite fades and its eye rises.
    /// </summary>
    private static void Location8(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "Arrive").AddComponent<CS_loc8_Arrive>();
        enter.GetComponent<Enter_Location8>().Arrive = arrive;
        arrive.ElevatorFly = Moa(arrive.gameObject, "ElevatorFly", new string[0], new[] { "fly", "enginel", "enginer", "stop" });
        arrive.Elevator = Moa(arrive.gameObject, "Elevator", new[] { "active" }, new string[0], "open");
        arrive.Eye1 = Moa(arrive.gameObject, "Eye1", new[] { "up", "idle" }, new string[0]);
    }

    /// <summary>
    /// location_eyes: the elevator comes down the tube (tube and eye sprites shown) and drops onto
    /// the mouth, which carries it on; then its departure (the door sprite, the halves' clips)
    /// takes Pip on to location4. The arrival and the departure share the parts; the physics
    /// holder is the entry's.
    /// </summary>
    private static void LocationEyes(GameObject enter)
    {
        Enter_eyes entry = enter.GetComponent<Enter_eyes>();
        var come = SceneData.Child(enter, "ElevatorCome").AddComponent<CS_eyes_elevatorCome>();
        entry.ElevatorCome = come;
        come.Anims = Moa(come.gameObject, "Anims", new string[0],
            new[] { "come", "onmouth", "up_in", "up_loop", "down_in", "down_loop", "up_out", "down_out" }, "tube", "eye", "bug");
        come.Anims.Sprites[0].gameObject.SetActive(true);
        come.Anims.Sprites[1].gameObject.SetActive(true);
        come.Elevator = Moa(come.gameObject, "Elevator", new[] { "sleep", "active" }, new string[0], "door");
        come.Eye1 = Moa(come.gameObject, "Eye1", new[] { "idle" }, new string[0]);
        entry.ElevatorPhysHolder = SceneData.Child(enter, "ElevatorPhysHolder");
        come.ElevatorPhysHolder = entry.ElevatorPhysHolder;

        var departure = SceneData.Child(come.gameObject, "Out").AddComponent<CS_eyes_elevatorOut>();
        come.Out = departure;
        departure.Elevator = come.Elevator;
        departure.Eye1 = come.Eye1;
        departure.Anims = come.Anims;
        departure.ElePhys = entry.ElevatorPhysHolder;
        // In the scene, but nothing in the code starts it (README).
        SceneData.Child(enter, "EyeOnMouth").AddComponent<CS_eyes_eyeOnMouth>();
    }

    /// <summary>
    /// location_mouth: the elevator flies in and lands (the wait sprite shown), its door fades,
    /// the mouth comes (its clip's event half-way: the stick takes Pip), the door closes and the
    /// elevator flies up the tube to location_tonnel. The physics holder is the entry's.
    /// </summary>
    private static void LocationMouth(GameObject enter)
    {
        Enter_mouth entry = enter.GetComponent<Enter_mouth>();
        var begin = SceneData.Child(enter, "MouthBegin").AddComponent<CS_mouth_begin>();
        entry.MouthBegin = begin;
        begin.Anims = Moa(begin.gameObject, "Anims", new[] { "efly", "eland", "come", "tube" }, new[] { "fade", "tubeb" }, "door", "wait");
        begin.Anims.Sprites[1].gameObject.SetActive(true);
        begin.Elevator = Moa(begin.gameObject, "Elevator", new[] { "active", "flystart", "flyidle" }, new string[0]);
        begin.Eye1 = Moa(begin.gameObject, "Eye1", new[] { "idle" }, new string[0]);
        entry.ElevatorPhysHolder = SceneData.Child(enter, "ElevatorPhysHolder");
        begin.ElevatorPhysHolder = entry.ElevatorPhysHolder;
    }

    /// <summary>
    /// location_tonnel: the elevator hangs in the tunnel, the mouth and the eye idle. The rating
    /// brings up the roar bubble over the elevator, wired to the roar: the mouth roars, drops its
    /// stick and laughs, the elevator flies on to location_eyes.
    /// </summary>
    private static void LocationTonnel(GameObject enter)
    {
        CS_tonnel_begin begin = enter.GetComponent<Enter_tonnel>().TonnelBegin;
        begin.Anims = Moa(begin.gameObject, "Anims", new[] { "mouth", "roar", "laugh" }, new string[0]);
        begin.Anims.Objects = new[] { SceneData.Child(begin.Anims.gameObject, "stick") };
        begin.Anims.Objects[0].SetActive(false);
        begin.Eye1 = Moa(begin.gameObject, "Eye1", new[] { "idle" }, new string[0]);
        begin.Elevator = Moa(begin.gameObject, "Elevator", new[] { "flyidle" }, new string[0]);

        var roar = SceneData.Child(begin.gameObject, "RoarAndOut").AddComponent<CS_tonnel_roarAndOut>();
        roar.Anims = begin.Anims;
        roar.Eye1 = begin.Eye1;
        roar.ElevatorHolder = begin.Elevator.transform;
        GameObject bubble = SceneData.Child(begin.gameObject, "RoarClickBubble");
        bubble.transform.position = new Vector3(0f, 2f, -1f);
        bubble.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        begin.RoarClickBubbel = bubble.AddComponent<ClickBubble>();
        begin.RoarClickBubbel.AnyDistance = true;
        begin.RateMe.RoarClickBubbel = begin.RoarClickBubbel;
        SceneData.OnClick(begin.RoarClickBubbel).AddListener(roar.Play);
    }

    /// <summary>
    /// The location's elevator with its arrival: the arrive animation and the astral cabin beside
    /// the physical one.
    /// </summary>
    private static MultiObjectAnimation Arrival(ElevatorDisks disks)
    {
        MultiObjectAnimation elevator = disks.Elevator;
        var animators = new List<tk2dSpriteAnimator>(elevator.Animators);
        animators.Add(Animator(elevator.gameObject, "arrive"));
        elevator.Animators = animators.ToArray();
        var objects = new List<GameObject>(elevator.Objects);
        objects.Add(SceneData.Child(elevator.gameObject, "ElevatorAstral"));
        elevator.Objects = objects.ToArray();
        return elevator;
    }

    /// <summary>
    /// A MultiObjectAnimation with its main and additional animators and its sprites, all hidden.
    /// </summary>
    private static MultiObjectAnimation Moa(GameObject parent, string name, string[] main, string[] additional, params string[] sprites)
    {
        var moa = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        moa.Animators = Array.ConvertAll(main, clipName => Animator(moa.gameObject, clipName));
        moa.AddAnimators = Array.ConvertAll(additional, clipName => Animator(moa.gameObject, clipName));
        moa.Sprites = Array.ConvertAll(sprites, spriteName =>
        {
            GameObject go = SceneData.Child(moa.gameObject, spriteName);
            go.SetActive(false);
            return go.AddComponent<tk2dSprite>();
        });
        moa.Objects = new GameObject[0];
        return moa;
    }

    /// <summary>
    /// A hidden tk2d animator named after its one clip (Frames blank frames at 24 fps, looping
    /// where Loops says); the come clip raises its event half-way.
    /// </summary>
    private static tk2dSpriteAnimator Animator(GameObject parent, string clipName)
    {
        tk2dSpriteAnimationClip clip = SceneData.Clip(clipName, Frames, 24f, Loops.Contains(clipName) ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once);
        clip.frames[Frames / 2].triggerEvent = clipName == "come";
        tk2dSpriteAnimator animator = SceneData.Animator(parent, clipName, clip);
        animator.gameObject.SetActive(false);
        return animator;
    }
}
