using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// location5 played by taps, as its scene file holds it. The elevator stands with its cab between
/// x 0 and 16 (the arrival's camera at x 9), Pip in it where the arrival leaves him, the scene
/// state "inside" set and the camera held to the cab; the cab's exit (Pip walks out right and the
/// scene turns to its outside state) and entry (the enter area by the door). The snowy floor from
/// x -37 to 148, the shaman Choo3 on the hill at x -23
/// with his roar bubble (the roar brings the avalanche and leaves the drum to take), the drum
/// installed by the fire, the crystal's pull with its camera place, the rhino's run that the
/// drum fire's end starts (Pip dug out of the snow by a tap), the freed shaman's walk to the fire,
/// the fire's shamans' talks, the location's life, ground and weather, the snow drop before each
/// departure, the lamps the story has lit and the second arrival's elevator parts. The fire
/// game's figures get the blank clips the saves read. Call it after the location's puzzles and
/// intro are built.
/// </summary>
public static class Location5Play
{
    /// <summary>Where the arrival leaves Pip: in the cab, facing right.</summary>
    public static readonly Vector3 PipPlace = new Vector3(9f, 0f, 0f);

    public static void Build(GameObject enter)
    {
        SceneEventsManager events = Object.FindObjectOfType<SceneEventsManager>();
        events.EventStates[events.Events.IndexOf("inside")] = true;
        foreach (string state in new[] { "outside", "lamp1" })
        {
            events.Events.Add(state);
            events.EventStates.Add(false);
        }

        Pip pip = Object.FindObjectOfType<Pip>();
        pip.transform.position = PipPlace;
        pip.Direction = Directions.RIGHT;
        AddClip(pip.SpriteAnimator, "Roar", 24);
        var floor = new GameObject("Floor");
        floor.tag = "Floor";
        floor.transform.position = new Vector3(55.5f, -1.5f, 0f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(190f, 2.5f);
        floor.AddComponent<FloorArea>().Clamp = new Vector2(-36f, 148f);
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { floor };

        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        camera.transform.position = new Vector3(9f, 0.45f, -500f);
        camera.ComebackSpeed = 1f;
        camera.LeftBorder.position = new Vector3(0f, 0f, 0f);
        camera.RightBorder.position = new Vector3(16f, 0f, 0f);
        camera.ToughLeftBorder.position = new Vector3(-39.28f, 0f, 0f);
        camera.ToughRightBorder.position = new Vector3(151.6f, 0f, 0f);
        camera.LevelBorders = new Vector4(-39.28f, -8f, 151.6f, 8f);

        Elevator(enter, camera);
        CS_loc5_InstallDrum install = Drum();
        Choo3(install);
        CS_loc5_PullCristal pull = Object.FindObjectOfType<CS_loc5_PullCristal>();
        pull.CameraPosition = new Vector2(60f, 0.45f);
        CrystalAndFire(enter.GetComponent<Enter_Location5>().Arrive, pull, install.Fire);
        NosorogRun(enter.GetComponent<Enter_Location5>().Arrive, floor, camera);
        Talks();
        Life();
        Ground(pip, camera);
        SO_loc5_FireGame game = Object.FindObjectOfType<SO_loc5_FireGame>();
        foreach (MultiObjectAnimation saved in new[] { game.Fire, game.StayFace, game.Release, game.Choo1, game.Choo2, game.Choo3, game.Cristal })
        {
            BlankClips(saved);
        }
    }

    /// <summary>
    /// location5's life: the hints' order (the fish, then the antennas), the achievement and
    /// optimisation holders (empty in the code), and the snowman at x 35, each tap on it a stage
    /// of its six.
    /// </summary>
    private static void Life()
    {
        var root = new GameObject("Life");
        root.AddComponent<SO_loc5_HelpCtrl>();
        root.AddComponent<SO_loc5_Achivement>();
        root.AddComponent<SO_loc5_optimisation>();
        var snowman = root.AddComponent<SO_loc5_Snowman>();
        snowman.Snowman = Moa(root, "Snowman", new[] { "man1", "man2", "man3", "man4", "man5", "man6" }, new string[0], 12);
        snowman.Snowman.Animators[0].gameObject.SetActive(true);
        snowman.ClickObj = Area(root, "SnowmanClickArea", new Vector3(35f, 0f, -1f), 1.5f).gameObject;
        SceneData.OnClick(snowman.ClickObj.GetComponent<ClickArea>(), typeof(ClickArea)).AddListener(snowman.Tap);
    }

    /// <summary>
    /// The fire's two shamans' talks: their bubbles (on until the drum is used; Choo1's at x 48.5,
    /// left of the drum's install bubble, Choo2's at x 56) walk Pip to them, who speaks, and each
    /// shaman answers with his speech bubble.
    /// </summary>
    private static void Talks()
    {
        SO_loc5_FireGame game = Object.FindObjectOfType<SO_loc5_FireGame>();
        game.Choo1ClickBubble.transform.position = new Vector3(48.5f, 1.5f, -1f);
        var first = SceneData.Child(game.transform.parent.gameObject, "CS_loc5_SpeakChoo1").AddComponent<CS_loc5_SpeakChoo1>();
        first.Choo1 = game.Choo1;
        first.Speak1ClickBubble = game.Choo1ClickBubble;
        first.PlayPosition = 49.5f;
        first.PlayDirection = Directions.LEFT;
        var second = SceneData.Child(game.transform.parent.gameObject, "CS_loc5_SpeakChoo2").AddComponent<CS_loc5_SpeakChoo2>();
        second.Choo2 = game.Choo2;
        second.Speak1ClickBubble = game.Choo2ClickBubble;
        second.PlayPosition = 55f;
        second.PlayDirection = Directions.RIGHT;
        foreach (MultiObjectAnimation choo in new[] { game.Choo1, game.Choo2 })
        {
            var additional = new List<tk2dSpriteAnimator>(choo.AddAnimators ?? new tk2dSpriteAnimator[0]);
            additional.Add(SceneData.Hidden(SceneData.Animator(choo.gameObject, "bubble1", SceneData.Clip("bubble1", 48, 24f, tk2dSpriteAnimationClip.WrapMode.Once))));
            choo.AddAnimators = additional.ToArray();
        }
        game.Choo1ClickBubble.Enabled = game.Choo2ClickBubble.Enabled = true;
        SceneData.OnClick(game.Choo1ClickBubble, typeof(ClickBubble)).AddListener(first.MoveToPlay);
        SceneData.OnClick(game.Choo2ClickBubble, typeof(ClickBubble)).AddListener(second.MoveToPlay);
        AddClip(Object.FindObjectOfType<Pip>().SpriteAnimator, "Speak", 24);
    }

    /// <summary>
    /// The ground's controller (Pip's heavy body on the hill, the camera's look up the hill while
    /// he climbs, his steps in the snow and in the cave), the falling snow's three layers that
    /// follow the camera, the snow holders shown near it, the wind, and two grass tufts at x 25
    /// and 28 above the floor that sway when tapped.
    /// </summary>
    private static void Ground(Pip pip, FollowingCamera camera)
    {
        var root = new GameObject("Ground");
        var ground = root.AddComponent<SO_loc5_PipGroundCtrl>();
        ground.PipRig = pip.GetComponent<Rigidbody2D>();
        ground.PipT = pip.transform;
        ground.StepSfx = pip.gameObject.AddComponent<PipStepSfx>();
        ground.StepSfx.SfxName = "snow_walk";
        ground.StepSfx.SfxCount = 6;
        ElevatorDisks elevator = Object.FindObjectOfType<ElevatorDisks>();
        ground.Elevator = elevator;
        ground.MobileUI = elevator.MobileUI;
        ground.BorderLeft = camera.LeftBorder;
        ground.BorderRight = camera.RightBorder;
        ground.BorderLeftTough = camera.ToughLeftBorder;
        ground.Nosorog = Object.FindObjectOfType<CS_loc5_NosorogRun>().Nosorog;
        ground.FireGameMusicArea = Object.FindObjectOfType<SO_loc5_FireGame>().FireSfxArea;
        CS_loc5_CaveEnter cave = Object.FindObjectOfType<CS_loc5_CaveEnter>();
        ground.CaveFloor = cave.CaveFloor;
        ground.LifterCtrl = cave.LifterCtrl;
        ground.BlackCover = cave.BlackCover;

        var snow = SceneData.Child(root, "Snow").AddComponent<SO_loc5_Snow>();
        snow.SnowBig = Layer(snow.gameObject, "SnowBig");
        snow.SnowMed = Layer(snow.gameObject, "SnowMed");
        snow.SnowSmall = Layer(snow.gameObject, "SnowSmall");
        var manual = SceneData.Child(root, "SnowManual").AddComponent<SO_loc5_SnowManual>();
        manual.SnowHolders = System.Array.ConvertAll(new[] { 0f, 40f, 80f, 120f }, x => Holder(manual.gameObject, "SnowHolder", x));
        SceneData.Child(root, "WindSfx").AddComponent<SO_loc5_WindSfx>();
        var grass = SceneData.Child(root, "Grass").AddComponent<SO_loc5_Grass>();
        grass.GrassObjects = System.Array.ConvertAll(new[] { 25f, 28f }, x => Tuft(grass.gameObject, x));
    }

    /// <summary>Three snow sprites of a layer, 20 apart around the camera's start.</summary>
    private static Transform[] Layer(GameObject parent, string name)
    {
        return System.Array.ConvertAll(new[] { -20f, 0f, 20f }, x => Holder(parent, name, x));
    }

    private static Transform Holder(GameObject parent, string name, float x)
    {
        Transform holder = Sprite(parent, name, true).transform;
        holder.localPosition = new Vector3(x, 0f, 0f);
        return holder;
    }

    /// <summary>A grass tuft: its collider and its sway, played once per tap.</summary>
    private static GameObject Tuft(GameObject parent, float x)
    {
        tk2dSpriteAnimator tuft = SceneData.Animator(parent, "GrassTuft", SceneData.Clip("sway", 12, 24f, tk2dSpriteAnimationClip.WrapMode.Once));
        tuft.transform.position = new Vector3(x, 0.5f, -1f);
        tuft.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        return tuft.gameObject;
    }

    /// <summary>
    /// Gives each animator of a multi-animation that the saves keep, and that has no clip, the one
    /// blank frame it plays as a clip of its own (the saves read its wrap mode).
    /// </summary>
    private static void BlankClips(MultiObjectAnimation moa)
    {
        var animators = new List<tk2dSpriteAnimator>(moa.Animators);
        if (moa.AddAnimators != null)
        {
            animators.AddRange(moa.AddAnimators);
        }
        foreach (tk2dSpriteAnimator animator in animators)
        {
            if (animator.GetComponent<tk2dSpriteAnimation>() == null)
            {
                var library = animator.gameObject.AddComponent<tk2dSpriteAnimation>();
                library.clips = new[] { SceneData.Clip(animator.name, 1, 30f, tk2dSpriteAnimationClip.WrapMode.Once) };
                animator.Library = library;
            }
        }
    }

    /// <summary>
    /// The rhino's run that the melted crystal starts: the run's clips (preloaded atlas movies, as
    /// the rhino's are), the rhino's crack (three
    /// trigger frames: the cave shows, the branch, Pip under the snow by the cave's door) and its
    /// final loop, Pip's dig out of the snow, the door and branch sprites, and the cave's outside that the crack shows; the fire's Choo3
    /// gets his walk into the cave and his ice bubble, which the run unloads. Pip lies under the snow
    /// at x 98.8 with the floor off until a tap on him (SO_loc5_Fun) digs him out; the snowball
    /// rolls now and then. The run turns on the cave's bubble (Location5Cave builds the cave). Until
    /// the run, Pip can knock at the cave's door (its bubble at x 109, Pip at x 108).
    /// </summary>
    private static void NosorogRun(CS_loc5_ElevatorArrive arrive, GameObject floor, FollowingCamera camera)
    {
        SO_loc5_FireGame game = Object.FindObjectOfType<SO_loc5_FireGame>();
        var root = new GameObject("NosorogRun");
        var run = SceneData.Child(root, "CS_loc5_NosorogRun").AddComponent<CS_loc5_NosorogRun>();
        game.Run = run;
        run.Run = Moa(root, "Run", new[] { "start", "loop" }, new string[0], 24);
        run.Run.transform.position = new Vector3(40f, 0.43f, 0f);
        run.Nosorog = Moa(root, "Nosorog", new[] { "crack", "final" }, new[] { "pipsnow" }, 24);
        foreach (tk2dSpriteAnimator animator in new[] { run.Run.Animators[0], run.Run.Animators[1], run.Nosorog.Animators[0], run.Nosorog.Animators[1], run.Nosorog.AddAnimators[0] })
        {
            animator.gameObject.AddComponent<AtlasMoviePreloaded>();
            if (animator.GetComponent<MeshRenderer>() == null)
            {
                animator.gameObject.AddComponent<MeshRenderer>();
            }
        }
        System.Array.ForEach(new[] { 6, 12, 18 }, i => run.Nosorog.Animators[0].GetComponent<tk2dSpriteAnimation>().clips[0].frames[i].triggerEvent = true);
        run.Nosorog.Sprites = new[] { Sprite(run.Nosorog.gameObject, "branchsnow", true), Sprite(run.Nosorog.gameObject, "branch"), Sprite(run.Nosorog.gameObject, "door1"), Sprite(run.Nosorog.gameObject, "door2") };
        run.Release = game.Release;
        run.StayFace = game.StayFace;
        run.Choo1 = game.Choo1;
        run.Choo2 = game.Choo2;
        run.Choo3 = game.Choo3;
        var choo3 = new List<tk2dSpriteAnimator>(game.Choo3.Animators);
        choo3.Add(SceneData.Hidden(SceneData.Animator(game.Choo3.gameObject, "incave1", SceneData.Clip("incave1", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once))));
        game.Choo3.Animators = choo3.ToArray();
        var ice = new List<tk2dSpriteAnimator>(game.Choo3.AddAnimators ?? new tk2dSpriteAnimator[0]);
        ice.Add(SceneData.Hidden(SceneData.Animator(game.Choo3.gameObject, "ice", SceneData.Clip("ice", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once))));
        game.Choo3.AddAnimators = ice.ToArray();
        run.Fire = game.Fire;
        run.CaveSprites = new[] { Sprite(root, "CaveOutside") };
        run.CameraBorderLeft = camera.LeftBorder;
        run.Ground = floor;
        run.KnokClickBubble = Bubble(root, "KnokClickBubble", new Vector3(109f, 1.5f, -1f));
        run.KnokClickBubble.Enabled = true;
        var knock = SceneData.Child(root, "CS_loc5_PipKnok").AddComponent<CS_loc5_PipKnok>();
        knock.PlayPosition = 108f;
        knock.PlayDirection = Directions.RIGHT;
        knock.Anims = Moa(root, "KnockAnims", new string[0], new[] { "pipknok", "shknok" }, 24);
        knock.Door = SceneData.Child(root, "CaveDoor").transform;
        knock.Door.position = new Vector3(109.5f, 0f, 0f);
        SceneData.OnClick(run.KnokClickBubble, typeof(ClickBubble)).AddListener(knock.MoveToPlay);
        run.CaveEnterClickBubble = Bubble(root, "CaveEnterClickBubble", new Vector3(111f, 1.5f, -1f));
        run.PipUnderSnowClickArea = Area(root, "PipUnderSnowClickArea", new Vector3(98.8f, -1f, -2f), 2f);
        run.PipUnderSnowClickArea.gameObject.SetActive(false);

        var fun = root.AddComponent<SO_loc5_Fun>();
        fun.Fun = arrive.Fun;
        fun.Nosorog = run.Nosorog;
        fun.SnowballDelay = new Vector2(8f, 15f);
        fun.SnakeDelay = new Vector2(8f, 15f);
        fun.PipUnderSnowClickArea = run.PipUnderSnowClickArea;
        fun.Ground = floor;
        fun.CameraBorderLeft = camera.LeftBorder;
        SceneData.OnClick(run.PipUnderSnowClickArea, typeof(ClickArea)).AddListener(fun.TapPipUnderSnow);
        Location5Cave.Build(run, floor, camera);
    }

    /// <summary>A multi-animation of hidden animators, each with one clip of blank frames played once.</summary>
    private static MultiObjectAnimation Moa(GameObject parent, string name, string[] main, string[] additional, int frames)
    {
        var moa = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        moa.Animators = System.Array.ConvertAll(main, clip => SceneData.Hidden(SceneData.Animator(moa.gameObject, clip, SceneData.Clip(clip, frames, 24f, tk2dSpriteAnimationClip.WrapMode.Once))));
        moa.AddAnimators = System.Array.ConvertAll(additional, clip => SceneData.Hidden(SceneData.Animator(moa.gameObject, clip, SceneData.Clip(clip, frames, 24f, tk2dSpriteAnimationClip.WrapMode.Once))));
        moa.Sprites = new tk2dSprite[0];
        moa.Objects = new GameObject[0];
        return moa;
    }

    /// <summary>
    /// The bird that the arrival starts on the crystal: its idle a loop of 140 frames, which the
    /// first pull cuts at frame 136 for its flight. The arrival starts the fire's flame, branches
    /// and table of the fire game.
    /// </summary>
    private static void CrystalAndFire(CS_loc5_ElevatorArrive arrive, CS_loc5_PullCristal pull, MultiObjectAnimation fire)
    {
        tk2dSpriteAnimator bird = System.Array.Find(pull.Cristal.AddAnimators, a => a.name == "birdidle");
        var library = bird.gameObject.AddComponent<tk2dSpriteAnimation>();
        library.clips = new[] { SceneData.Clip("birdidle", 140, 30f, tk2dSpriteAnimationClip.WrapMode.Loop) };
        bird.Library = library;
        arrive.Fire = fire;
        var additional = new List<tk2dSpriteAnimator>(fire.AddAnimators);
        additional.Add(SceneData.Hidden(SceneData.Animator(fire.gameObject, "branches", SceneData.Clip("branches", 12, 24f, tk2dSpriteAnimationClip.WrapMode.Loop))));
        additional.Add(SceneData.Hidden(SceneData.Animator(fire.gameObject, "table", SceneData.Clip("table", 12, 24f, tk2dSpriteAnimationClip.WrapMode.Loop))));
        fire.AddAnimators = additional.ToArray();
    }

    /// <summary>
    /// The elevator moved to the cab (its disks and start buttons on screen from inside, the
    /// departures' camera on it), the astral cabin's animator and the snow sprites, and the exit and
    /// entry cutscenes: the exit area by the door walks Pip out and plays the exit, the enter area
    /// plays the entry (which walks him in). The disks' colliders are the ones turned on inside.
    /// </summary>
    private static void Elevator(GameObject enter, FollowingCamera camera)
    {
        ElevatorDisks elevator = Object.FindObjectOfType<ElevatorDisks>();
        elevator.transform.position = new Vector3(9f, -1f, 0f);
        Location6Play.LevelsGraph(elevator);
        foreach (CutsceneBase cutscene in elevator.gameObject.GetComponentsInChildren<CutsceneBase>(true))
        {
            cutscene.CameraPosition = new Vector2(9f, 0.45f);
        }
        System.Array.Find(elevator.Elevator.Objects, o => o.name == "ElevatorAstral").AddComponent<Animator>();
        var sprites = new List<tk2dSprite>(elevator.Elevator.Sprites);
        sprites.Add(Sprite(elevator.Elevator.gameObject, "snow1"));
        sprites.Add(Sprite(elevator.Elevator.gameObject, "snow2"));
        elevator.Elevator.Sprites = sprites.ToArray();
        var snow = SceneData.Child(elevator.gameObject, "ElevatorSnow").AddComponent<SO_loc5_ElevatorSnow>();
        snow.Elevator = elevator.Elevator;

        var exit = SceneData.Child(enter, "CS_loc5_EleExit").AddComponent<CS_loc5_EleExit>();
        var entry = SceneData.Child(enter, "CS_loc5_EleEnter").AddComponent<CS_loc5_EleEnter>();
        exit.PlayPosition = 17.5f;
        exit.PlayDirection = Directions.RIGHT;
        entry.PlayPosition = PipPlace.x;
        entry.PlayDirection = Directions.RIGHT;
        GameObject block = SceneData.Child(elevator.gameObject, "EleBlock");
        block.SetActive(false);
        ClickArea enterArea = Area(elevator.gameObject, "EnterElevatorClickArea", new Vector3(13.5f, -0.5f, -1f), 1f);
        enterArea.gameObject.SetActive(false);
        ClickArea exitArea = Area(elevator.gameObject, "ExitElevatorClickArea", new Vector3(14.6f, -0.5f, -1f), 1f);
        SceneData.OnClick(exitArea, typeof(ClickArea)).AddListener(exit.MoveToPlay);
        SceneData.OnClick(enterArea, typeof(ClickArea)).AddListener(entry.Play);
        exit.Elevator = entry.Elevator = elevator.Elevator;
        exit.EnterElevatorClickArea = entry.EnterElevatorClickArea = enterArea;
        exit.EleBlock = entry.EleBlock = block;
        exit.ColliderSmall = entry.ColliderSmall = elevator.MobileCollider;
        exit.ColliderBig = entry.ColliderBig = elevator.BigDisk;
        exit.DisksController = entry.DisksController = elevator;
        exit.BorderLeft = entry.BorderLeft = camera.LeftBorder;
        exit.BorderRight = entry.BorderRight = camera.RightBorder;
        exit.EleSnow = entry.EleSnow = snow;
        exit.TechLamp1ClickBubble = entry.TechLamp1ClickBubble = Bubble(elevator.gameObject, "TechLamp1ClickBubble", new Vector3(6f, 1.5f, -1f));
        exit.TechLamp2ClickBubble = entry.TechLamp2ClickBubble = Bubble(elevator.gameObject, "TechLamp2ClickBubble", new Vector3(6f, 1.5f, -1.1f));
        exit.PlugSpaceLamp = entry.PlugSpaceLamp = Bubble(elevator.gameObject, "PlugSpaceLamp", new Vector3(12f, 1.5f, -1f));
        CS_loc5_ArriveSecond second = enter.GetComponent<Enter_Location5>().ArriveSecond;
        if (second == null)
        {
            second = SceneData.Child(enter, "ArriveSecond").AddComponent<CS_loc5_ArriveSecond>();
            enter.GetComponent<Enter_Location5>().ArriveSecond = second;
        }
        second.PlugSpaceLamp = exit.PlugSpaceLamp;
        CS_loc5_ElevatorArrive arrive = enter.GetComponent<Enter_Location5>().Arrive;
        second.Elevator = elevator.Elevator;
        second.Eye1 = elevator.Eye1;
        second.ElevatorCtrl = elevator;
        second.CameraPosition = new Vector2(9f, 0.45f);
        second.CameraZoom = 1.4f;
        second.ElePhiz = arrive.ElePhiz = SceneData.Child(arrive.gameObject, "ElePhiz");
        second.EleAstral = arrive.EleAstral = SceneData.Child(arrive.gameObject, "EleAstral");
        SnowDrop(elevator, snow);
        Lamps(elevator.DisksInterfaceHandler.GetComponent<DisksCtrl>(), second);
    }

    /// <summary>
    /// The lamps lit by the time Pip arrives (the saves keep them): the first visit comes by
    /// location4's snow pose with fun1, location3's disco and snow (the tech lamp is plugged here). A later arrival
    /// comes after the tech pose's launch from here, so with the tech lamp; its start lights the
    /// tree lamp too once the energon is stolen (world event 10), as the levels graph reads it.
    /// The astral view's lamps match.
    /// </summary>
    private static void Lamps(DisksCtrl disks, CS_loc5_ArriveSecond second)
    {
        disks.LampsAstral = SceneData.Child(disks.gameObject, "LampsAstral").AddComponent<MultiObjectAnimation>();
        disks.LampsAstral.Sprites = System.Array.ConvertAll(new[] { "fun1", "tech", "snow", "tree" }, lamp => Sprite(disks.LampsAstral.gameObject, lamp));
        disks.LampsAstral.Objects = new GameObject[0];
        SceneData.Light(disks, "fun1", "disco", "snow");
        var start = (UnityEngine.Events.UnityEvent)typeof(CutsceneBase).GetField("_onCutsceneStart", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(second);
        start.AddListener(() => SceneData.Light(disks, WorldEvents.Instance.HasEvent(WorldEventsList.STEAL_ENERGON) >= 0 ? new[] { "tech", "tree" } : new[] { "tech" }));
    }

    /// <summary>
    /// The snow drop, the cutscene each departure waits on before the cab leaves: it shakes off the
    /// snow that the camera's trips away left on the roof (its two drop clips).
    /// </summary>
    private static void SnowDrop(ElevatorDisks elevator, SO_loc5_ElevatorSnow snow)
    {
        var drop = SceneData.Child(elevator.gameObject, "CS_loc5_SnowDrop").AddComponent<CS_loc5_SnowDrop>();
        drop.EleSnow = snow;
        drop.CameraPosition = new Vector2(9f, 0.45f);
        foreach (CS_com_EleavtorOut departure in elevator.gameObject.GetComponentsInChildren<CS_com_EleavtorOut>(true))
        {
            departure.WaitCutscene = drop;
        }
        var additional = new List<tk2dSpriteAnimator>(elevator.Elevator.AddAnimators);
        foreach (string clip in new[] { "snow1drop", "snow2drop" })
        {
            additional.Add(SceneData.Hidden(SceneData.Animator(elevator.Elevator.gameObject, clip, SceneData.Clip(clip, 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once))));
        }
        elevator.Elevator.AddAnimators = additional.ToArray();
    }

    /// <summary>
    /// The drum's install by the fire: its bubble at x 51 (Pip walks there), the fire's install
    /// clip (Pip is hidden from its start to its last frame's event), and the fire game's drum bubble it turns on.
    /// </summary>
    private static CS_loc5_InstallDrum Drum()
    {
        CS_loc5_UseDrum use = Object.FindObjectOfType<CS_loc5_UseDrum>();
        var install = SceneData.Child(use.transform.parent.gameObject, "CS_loc5_InstallDrum").AddComponent<CS_loc5_InstallDrum>();
        install.PlayPosition = 51f;
        install.PlayDirection = Directions.RIGHT;
        install.Fire = use.Fire;
        var additional = new List<tk2dSpriteAnimator>(install.Fire.AddAnimators);
        tk2dSpriteAnimationClip clip = SceneData.Clip("install", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once);
        clip.frames[23].triggerEvent = true;
        additional.Add(SceneData.Hidden(SceneData.Animator(install.Fire.gameObject, "install", clip)));
        install.Fire.AddAnimators = additional.ToArray();
        install.UseDrumClickBubble = use.UseDrumClickBubble;
        install.InstallDrumClickBubble = Bubble(install.gameObject, "InstallDrumClickBubble", new Vector3(51f, 1.5f, -1f));
        SceneData.OnClick(install.InstallDrumClickBubble, typeof(ClickBubble)).AddListener(install.MoveToPlay);
        return install;
    }

    /// <summary>
    /// Choo3 on the hill at x -23 with the drum in his branches: the roar bubble (on from the
    /// start; Pip walks to x -19 and roars left), the avalanche and the take-drum clips (the
    /// latter's two trigger frames swap the branches), the drum, the snow and branch sprites, and
    /// the take-drum bubble that the roar turns on (Pip walks to x -21 for it).
    /// </summary>
    private static void Choo3(CS_loc5_InstallDrum install)
    {
        var root = new GameObject("Choo3Hill");
        var choo = SceneData.Child(root, "Choo3OnHill").AddComponent<MultiObjectAnimation>();
        tk2dSpriteAnimationClip take = SceneData.Clip("getdrum", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once);
        take.frames[8].triggerEvent = true;
        take.frames[16].triggerEvent = true;
        choo.Animators = new[]
        {
            SceneData.Hidden(SceneData.Animator(choo.gameObject, "lavina", SceneData.Clip("lavina", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once))),
            SceneData.Hidden(SceneData.Animator(choo.gameObject, "getdrum", take))
        };
        choo.AddAnimators = new[] { SceneData.Hidden(SceneData.Animator(choo.gameObject, "drum", SceneData.Clip("drum", 12, 24f, tk2dSpriteAnimationClip.WrapMode.Loop))) };
        choo.Sprites = new[]
        {
            Sprite(choo.gameObject, "snow", true), Sprite(choo.gameObject, "branch1", true), Sprite(choo.gameObject, "branch2"),
            Sprite(choo.gameObject, "branch3"), Sprite(choo.gameObject, "branch4")
        };
        choo.Objects = new GameObject[0];
        choo.transform.position = new Vector3(-23f, 2f, 0f);

        var roar = SceneData.Child(root, "CS_loc5_RoarChoo3").AddComponent<CS_loc5_RoarChoo3>();
        roar.PlayPosition = -19f;
        roar.PlayDirection = Directions.LEFT;
        roar.Choo3 = choo;
        roar.Choo3RoarClickBubble = Bubble(root, "Choo3RoarClickBubble", new Vector3(-21f, 3f, -1f));
        roar.Choo3RoarClickBubble.Enabled = true;
        roar.Choo3HelpClickBubble = Bubble(root, "Choo3HelpClickBubble", new Vector3(-24f, 3f, -1f));
        var get = SceneData.Child(root, "CS_loc5_GetDrum").AddComponent<CS_loc5_GetDrum>();
        get.PlayPosition = -21f;
        get.PlayDirection = Directions.LEFT;
        get.Choo3 = choo;
        get.GetDrumClickBubble = roar.GetDrumClickBubble = Bubble(root, "GetDrumClickBubble", new Vector3(-23f, 4f, -1f));
        get.InstallDrumClickBubble = install.InstallDrumClickBubble;
        SceneData.OnClick(roar.Choo3RoarClickBubble, typeof(ClickBubble)).AddListener(roar.MoveToPlay);
        SceneData.OnClick(get.GetDrumClickBubble, typeof(ClickBubble)).AddListener(get.MoveToPlay);
        Rescue(choo, roar, install);
    }

    /// <summary>
    /// Choo3's rescue, the roar's alternative: the help bubble (on from the start; Pip walks to
    /// x -21) pulls him half out and takes the drum (the clip's two trigger frames swap the
    /// branches), then a second help within the timer's 3.9 s frees him (else he drops, killed);
    /// freed he stands frozen, his ice tap area on, and his controller walks him after Pip.
    /// </summary>
    private static void Rescue(MultiObjectAnimation choo, CS_loc5_RoarChoo3 roar, CS_loc5_InstallDrum install)
    {
        GameObject root = roar.transform.parent.gameObject;
        tk2dSpriteAnimationClip first = SceneData.Clip("saving1", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once);
        first.frames[8].triggerEvent = first.frames[16].triggerEvent = true;
        tk2dSpriteAnimationClip second = SceneData.Clip("saving2", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once);
        second.frames[12].triggerEvent = true;
        var animators = new List<tk2dSpriteAnimator>(choo.Animators);
        animators.Add(SceneData.Hidden(SceneData.Animator(choo.gameObject, "saving1", first)));
        animators.Add(SceneData.Hidden(SceneData.Animator(choo.gameObject, "saving2", second)));
        foreach (string name in new[] { "loop", "drop", "end" })
        {
            animators.Add(SceneData.Hidden(SceneData.Animator(choo.gameObject, name, SceneData.Clip(name, 24, 24f, name == "loop" ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once))));
        }
        choo.Animators = animators.ToArray();
        choo.AddAnimators = new[]
        {
            choo.AddAnimators[0], SceneData.Hidden(SceneData.Animator(choo.gameObject, "help", SceneData.Clip("help", 12, 24f, tk2dSpriteAnimationClip.WrapMode.Loop))),
            SceneData.Hidden(SceneData.Animator(choo.gameObject, "timer", SceneData.Clip("timer", 117, 30f, tk2dSpriteAnimationClip.WrapMode.Once)))
        };
        var sprites = new List<tk2dSprite>(choo.Sprites);
        sprites.Add(Sprite(choo.gameObject, "snow2"));
        choo.Sprites = sprites.ToArray();

        var help = SceneData.Child(root, "CS_loc5_HelpChoo3").AddComponent<CS_loc5_HelpChoo3>();
        help.PlayPosition = -21f;
        help.PlayDirection = Directions.LEFT;
        help.Choo3 = choo;
        help.Choo3HelpClickBubble = roar.Choo3HelpClickBubble;
        help.Choo3HelpClickBubble.Enabled = true;
        help.Choo3RoarClickBubble = roar.Choo3RoarClickBubble;
        help.InstallDrumClickBubble = install.InstallDrumClickBubble;
        var free = SceneData.Child(root, "CS_loc5_Help2Choo3").AddComponent<CS_loc5_Help2Choo3>();
        free.Choo3 = choo;
        free.Choo3Help2ClickBubble = help.Choo3Help2ClickBubble = Bubble(root, "Choo3Help2ClickBubble", new Vector3(-25.5f, 4f, -1f));
        free.Choo3Walk = Moa(root, "Choo3Walk", new[] { "freeze", "wend", "wstart", "walk" }, new[] { "ice" }, 24);
        free.Choo3Walk.Animators[3].GetClipByName("walk").wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
        free.Choo3Walk.transform.position = new Vector3(-23f, 2f, 0f);
        free.Choo3IceClickArea = Area(free.Choo3Walk.gameObject, "Choo3IceClickArea", new Vector3(-23f, 2.5f, -1f), 1.5f);
        free.Choo3IceClickArea.gameObject.SetActive(false);
        free.Choo3Ctrl = SceneData.Child(root, "Choo3Ctrl");
        free.Choo3Ctrl.SetActive(false);
        SceneData.OnClick(help.Choo3HelpClickBubble, typeof(ClickBubble)).AddListener(help.MoveToPlay);
        SceneData.OnClick(free.Choo3Help2ClickBubble, typeof(ClickBubble)).AddListener(free.Play);
        Walk(free);
    }

    /// <summary>
    /// The freed Choo3's walk after Pip, which his freeing turns on: his controller's state machine
    /// (idle and walk) on the ground's spline, from the fire (x 50, param 0) over the elevator to
    /// the hill (x -23, param 1). The walk's code adds his speed toward Pip on the right and ends
    /// his walk below param 0.1, by the fire, so on this spline his speed is negative. By the fire
    /// CS_loc5_Choo3GoToFire takes him in under the fire game's shelter (its "incave" clips) and
    /// turns his ice area there on; each ice area, on the walker and in the shelter, shows his
    /// curse bubble.
    /// </summary>
    private static void Walk(CS_loc5_Help2Choo3 free)
    {
        SO_loc5_FireGame game = Object.FindObjectOfType<SO_loc5_FireGame>();
        free.Choo3Ctrl.AddComponent<Animator>();
        var walker = free.Choo3Ctrl.AddComponent<SO_loc5_Choo3>();
        walker.GroundSpline = SceneData.Path(free.Choo3Ctrl, "GroundSpline", new Vector3(50f, 0f, 0f), new Vector3(-19f, 0f, 0f), new Vector3(-23f, 2f, 0f));
        walker.ChooHolder = free.Choo3Walk.transform;
        walker.Speed = -0.05f;
        walker.MinDistWalk = 3f;
        walker.MinDistIdle = 2f;
        walker.Choo = free.Choo3Walk;
        walker.ChooInCave = game.Choo3;
        var icecave = new List<tk2dSpriteAnimator>(game.Choo3.AddAnimators ?? new tk2dSpriteAnimator[0]);
        icecave.Add(SceneData.Hidden(SceneData.Animator(game.Choo3.gameObject, "icecave", SceneData.Clip("icecave", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once))));
        game.Choo3.AddAnimators = icecave.ToArray();
        walker.GoToFire = SceneData.Child(free.transform.parent.gameObject, "CS_loc5_Choo3GoToFire").AddComponent<CS_loc5_Choo3GoToFire>();
        walker.GoToFire.Choo3 = game.Choo3;
        walker.GoToFire.Choo3walk = free.Choo3Walk;
        walker.GoToFire.IceBubbleClickArea = free.Choo3IceClickArea;
        walker.GoToFire.IceBubbleCaveClickArea = game.Choo3iceClickArea;
        game.Choo3iceClickArea.gameObject.SetActive(false);
        SceneData.OnClick(free.Choo3IceClickArea, typeof(ClickArea)).AddListener(walker.IceBubble);
        SceneData.OnClick(game.Choo3iceClickArea, typeof(ClickArea)).AddListener(walker.IceBubbleCave);
    }

    /// <summary>Adds a once-played clip of blank frames to an animator's library, if it lacks it.</summary>
    public static void AddClip(tk2dSpriteAnimator animator, string name, int frames)
    {
        if (animator.GetClipByName(name) != null)
        {
            return;
        }
        var library = animator.GetComponent<tk2dSpriteAnimation>();
        var clips = new List<tk2dSpriteAnimationClip>(library.clips);
        clips.Add(SceneData.Clip(name, frames, 24f, tk2dSpriteAnimationClip.WrapMode.Once));
        library.clips = clips.ToArray();
    }

    /// <summary>A click bubble at that place, tapped from anywhere (its collider is its own).</summary>
    public static ClickBubble Bubble(GameObject parent, string name, Vector3 position)
    {
        ClickBubble bubble = Box(parent, name, position, 1.5f).AddComponent<ClickBubble>();
        bubble.AnyDistance = true;
        return bubble;
    }

    public static ClickArea Area(GameObject parent, string name, Vector3 position, float size)
    {
        return Box(parent, name, position, size).AddComponent<ClickArea>();
    }

    private static GameObject Box(GameObject parent, string name, Vector3 position, float size)
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go;
    }

    public static tk2dSprite Sprite(GameObject parent, string name, bool active = false)
    {
        GameObject go = SceneData.Child(parent, name);
        var sprite = go.AddComponent<tk2dSprite>();
        go.SetActive(active);
        return sprite;
    }
}
