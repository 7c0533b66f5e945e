using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Location2 as its scene file holds it for play, from the hand's arrival to the portal: the floor
/// (y -3.7, x -10 to 9) with its keyboard walker, the camera's borders (its right one opening to 6
/// at the prick, as the code moves it) and drag, the parallax holder Pip rides back to; the hand
/// (arriving, with spikes, pricked, carrying Pip back to location1) and its creeping twin; the
/// guardian (the kick that gives the rollers, eating them, the kick, the prick that starts the
/// guru puzzle) with its cross areas; the guru's talks; the eye ridge (throwing the eye, the eyes'
/// incubator and the ride on an eye: along the jump path to rope 4, or with the tubes working up
/// to the portal); the totem (the bug, the crystal, its opening and closing); the shroom under
/// rope 3 and the mushroom's use; the big tube button that switches the tubes on. Every bubble is
/// wired to the cutscene that names it. The rock puzzle's first part, its ropes and platforms are
/// LocationPuzzles' (placed here where the view reaches them); rope 4's question bubble is the
/// cave's misc controller's (L2MiscController: Pip shakes his head). LocationScenes.Build calls
/// Build for location2 after the intros.
/// </summary>
public static class Location2Play
{
    public static void Build(GameObject enter)
    {
        var entry = enter.GetComponent<Enter_Location2>();
        GameObject root = SceneData.Child(enter, "Location2Play");
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        Floor(camera);
        SceneData.AddSceneStates("EyesOpened", "GuruFirstSpeak", "Spiders", "TotemOpened", "TotemClosed");

        // The hand: its arrivals and its way back to location1.
        MultiObjectAnimation hand = entry.HandToScene.Hand;
        hand.transform.position = new Vector3(-10f, -2.5f, 0f);
        hand.Animators = Location1Cutscenes.Add(hand.Animators, Animators(hand.gameObject, "HandToSceneSpike", "HandPrick", "HandFromScene"));
        ClickBubble goBack = Bubble(root, "GoLocFirstClickBubble", new Vector3(-9.5f, -1f, -1f));
        ClickBubble giveRollers = Bubble(root, "GiveRollersClickBubble", new Vector3(-5.5f, -1.2f, -1f));
        giveRollers.Enabled = true;
        ClickBubble kick = entry.KickClickBubble = Bubble(root, "KickClickBubble", new Vector3(-5.5f, -1.2f, -1f));
        ClickBubble eatRollers = entry.EatRollersClickBubble = Bubble(root, "EatRollersClickBubble", new Vector3(-4f, -2.5f, -1f));
        ClickBubble prick = Bubble(root, "PrickClickBubble", new Vector3(-5.5f, -1.2f, -1f));
        entry.HandToScene.GoLocFirstClickBubble = goBack;
        entry.HandToScene.KickForRollerCB = giveRollers;
        var spike = entry.HandToSceneSpike = SceneData.Child(root, "CS_HandToSceneSpike").AddComponent<CS_HandToSceneSpike>();
        spike.Hand = hand;
        spike.PrickClickBubble = prick;
        spike.KickClickBubble = kick;
        var fromScene = SceneData.Child(root, "CS_HandFromSceneLoc2").AddComponent<CS_HandFromSceneLoc2>();
        fromScene.Hand = hand;
        fromScene.FromSceneClickBubble = goBack;
        Wire(goBack, fromScene);
        var creep = SceneData.Child(root, "HandCreep").AddComponent<HandCreepLoc2>();
        creep.Hand = SceneData.Child(creep.gameObject, "Hand").transform;
        creep.Hand.gameObject.AddComponent<tk2dSprite>();

        Guardian(root, giveRollers, kick, eatRollers, prick, goBack, camera);
        Ropes(root, Guru(root), camera);
        Earthquake(root, hand, goBack, camera);
        SceneData.Child(root, "SO_loc2_optimisation").AddComponent<SO_loc2_optimisation>();
    }

    /// <summary>
    /// The pull with the earthquake that the guru's first talk offers: the eye on the rope's pull
    /// and quake clips, the rockfall, the spiders' movie (its holder active, its clip hidden) and
    /// their black cover; the leave bubble wired to leaving the eye, the pull bubble to the pull
    /// without the earthquake.
    /// </summary>
    private static void Earthquake(GameObject root, MultiObjectAnimation hand, ClickBubble goBack, FollowingCamera camera)
    {
        var puzzle = Object.FindObjectOfType<PuzzleRockController>();
        var pull = SceneData.Child(root, "CS_PullAndSpiders").AddComponent<CS_PullAndSpiders>();
        pull.EyeOnTheRope = puzzle.LeaveEye.EyeOnTheRope;
        pull.EyeOnTheRope.Animators = Location1Cutscenes.Add(pull.EyeOnTheRope.Animators, Animators(pull.EyeOnTheRope.gameObject, "Pull", "Earthquake"));
        pull.Hand = hand;
        pull.Rockfall = SceneData.Hidden(SceneData.Animator(pull.gameObject, "Rockfall", SceneData.Clip("rockfall", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Once)));
        pull.PullWithEarthquakeClickBubble = Object.FindObjectOfType<CS_GuruSpeakFirst>().PullWithEarthquakeClickBubble;
        pull.LeaveClickBubble = puzzle.LeaveEye.LeaveClickBubble = Bubble(root, "LeaveClickBubble", new Vector3(-0.5f, -2.5f, -1f));
        pull.GoLocFirstClickBubble = goBack;
        pull.CrossAreaSpiders = Object.FindObjectOfType<CS_KickOrPrickAss>().CrossAreaSpiders;
        pull.SpidersBlack = SceneData.Child(pull.gameObject, "SpidersBlack");
        pull.LeaveEye = puzzle.LeaveEye;
        pull.PuzzleRock = puzzle;
        pull.SpidersMovie = Moa(root, "SpidersMovie", new Vector3(8f, -2f, 0f), new string[0], new[] { "SpidersMovie" });
        pull.CameraTopBorder = camera.TopBorder;
        pull.CameraRightBorder = camera.RightBorder;
        Wire(pull.PullWithEarthquakeClickBubble, pull);
        SceneData.OnClick(puzzle.LeaveEye.LeaveClickBubble).AddListener(puzzle.LeaveEye.Play);
        var pullEye = SceneData.Child(root, "CS_PullEye").AddComponent<CS_PullEye>();
        pullEye.EyeOnTheRope = puzzle.LeaveEye.EyeOnTheRope;
        pullEye.LeaveClickBubble = puzzle.LeaveEye.LeaveClickBubble;
        pullEye.PullClickBubble = puzzle.PullEyeClickBubble;
        pullEye.LeaveEye = puzzle.LeaveEye;
        pullEye.PuzzleRock = puzzle;
        Wire(puzzle.PullEyeClickBubble, pullEye);
    }

    /// <summary>
    /// The floor (its ground art marked for the astral view), its walker, the camera's place,
    /// borders and drag, the parallax.
    /// </summary>
    private static void Floor(FollowingCamera camera)
    {
        GameObject floor = Box(null, "Floor", new Vector3(0f, -4f, 0f), new Vector2(30f, 1.6f));
        floor.tag = "Floor";
        floor.AddComponent<FloorArea>().Clamp = new Vector2(-10f, 9f);
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { floor };
        camera.transform.position = new Vector3(-6f, -2f, -500f);
        camera.DragDropEnabled = true;
        camera.ComebackSpeed = 1f;
        camera.LeftBorder.position = new Vector3(-12f, 0f, 0f);
        camera.RightBorder.position = new Vector3(0f, 0f, 0f);
        camera.TopBorder.position = new Vector3(0f, 3f, 0f);
        camera.ToughLeftBorder.position = new Vector3(-14f, 0f, 0f);
        camera.ToughRightBorder.position = new Vector3(16f, 0f, 0f);
        camera.ToughTopBorder.position = new Vector3(0f, 8f, 0f);
        camera.LevelBorders = new Vector4(-14f, -8f, 16f, 8f);
        GameObject ground = SceneData.Child(floor, "Ground");
        ground.AddComponent<tk2dSprite>();
        ground.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("physO"));
        ground.AddComponent<AstralMark>().MarkType = AstralMark.MarkTypes.Opaque;
        var parallax = new GameObject("Parallax").AddComponent<Parallax>();
        parallax.BlackHolder = SceneData.Child(parallax.gameObject, "BlackHolder").transform;
    }

    /// <summary>The guardian by the arrival, the rollers it gives, its kick and prick.</summary>
    private static void Guardian(GameObject root, ClickBubble giveRollers, ClickBubble kick, ClickBubble eatRollers, ClickBubble prick, ClickBubble goBack, FollowingCamera camera)
    {
        MultiObjectAnimation ass = Moa(root, "Ass", new Vector3(-5f, -2.5f, 0f), new[] { "Tail", "GiveRollers" }, new[] { "KickAss", "EatRollers", "PrickAss" }, "Rollers");
        ass.Objects = new[] { SceneData.Child(ass.gameObject, "Support") };
        var give = SceneData.Child(root, "CS_GiveRollersLoc2").AddComponent<CS_GiveRollersLoc2>();
        give.Ass = ass;
        give.GiveRollersClickBubble = giveRollers;
        give.KickClickBubble = kick;
        give.EatRollersClickBubble = eatRollers;
        give.FromSceneClickBubble = goBack;
        Wire(giveRollers, give);
        var eat = SceneData.Child(root, "CS_EatRollers").AddComponent<CS_EatRollers>();
        eat.Ass = ass;
        eat.EatRollersClickBubble = eatRollers;
        Wire(eatRollers, eat);
        var kickCs = SceneData.Child(root, "CS_KickAss").AddComponent<CS_KickAss>();
        kickCs.Ass = ass;
        Wire(kick, kickCs);
        var prickCs = SceneData.Child(root, "CS_KickOrPrickAss").AddComponent<CS_KickOrPrickAss>();
        prickCs.Ass = ass;
        prickCs.CameraPosition = new Vector2(-5f, -2.5f);
        prickCs.CameraZoom = 1.8f;
        prickCs.CrossAreaAss = Box(root, "CrossAreaAss", new Vector3(4f, -4f, -0.5f), new Vector2(16f, 1.6f));
        prickCs.CrossAreaSpiders = Box(root, "CrossAreaSpiders", new Vector3(8f, -4f, -0.5f), new Vector2(8f, 1.6f));
        prickCs.CrossAreaSpiders.SetActive(false);
        prickCs.PrickClickBubble = prick;
        prickCs.GuruPuzzle = Object.FindObjectOfType<CS_ShowGuruPuzzle>();
        prickCs.CameraRightBorder = camera.RightBorder;
        prickCs.CameraTopBorder = camera.TopBorder;
        Wire(prick, prickCs);
    }

    /// <summary>The guru the puzzle summons and his three talks, with the mushroom's use.</summary>
    private static CS_GuruSpeakSecond Guru(GameObject root)
    {
        CS_ShowGuruHidePuzzle show = Object.FindObjectOfType<CS_ShowGuruHidePuzzle>();
        MultiObjectAnimation guru = show.Guru;
        guru.transform.position = new Vector3(-3.8f, -1f, 0f);
        guru.Animators = Location1Cutscenes.Add(guru.Animators, Animators(guru.gameObject, "GuruSpeak"));
        guru.AddAnimators = Animators(guru.gameObject, "Bubble1", "MegaBubble", "Bubble3", "Continued");
        guru.Sprites = new[] { Sprite(guru.gameObject, "Fade") };
        ClickBubble first = show.GuruSpeakFirstClickBubble = Bubble(root, "GuruSpeakFirstClickBubble", new Vector3(-3f, 0.5f, -1f));
        ClickBubble second = Bubble(root, "GuruSpeakSecondClickBubble", new Vector3(-3f, 0.5f, -1f));
        ClickBubble third = Bubble(root, "GuruSpeakThirdClickBubble", new Vector3(-3f, 0.5f, -1f));
        ClickBubble toPortal = Bubble(root, "ToPortalClickBubble", new Vector3(-4.1f, 2f, -1f));
        toPortal.ShowInCutscene = true;

        var speakFirst = SceneData.Child(root, "CS_GuruSpeakFirst").AddComponent<CS_GuruSpeakFirst>();
        speakFirst.Guru = guru;
        speakFirst.EyeOnTheRope = Object.FindObjectOfType<PuzzleRockController>().LeaveEye.EyeOnTheRope;
        speakFirst.EyeOnTheRope.Animators = Location1Cutscenes.Add(speakFirst.EyeOnTheRope.Animators, Animators(speakFirst.EyeOnTheRope.gameObject, "Swirl"));
        speakFirst.PullWithEarthquakeClickBubble = Bubble(root, "PullWithEarthquakeClickBubble", new Vector3(-1f, -1f, -1f));
        Wire(first, speakFirst);
        var speakSecond = SceneData.Child(root, "CS_GuruSpeakSecond").AddComponent<CS_GuruSpeakSecond>();
        speakSecond.Guru = guru;
        speakSecond.UseMashroom = Moa(root, "UseMashroom", Vector3.zero, new[] { "Use" }, new string[0]);
        speakSecond.GuruSpeakSecond = second;
        speakSecond.GuruSpeakThird = third;
        speakSecond.ToPortal = toPortal;
        Wire(second, speakSecond);
        var speakThird = SceneData.Child(root, "CS_GuruSpeakThird").AddComponent<CS_GuruSpeakThird>();
        speakThird.Guru = guru;
        Wire(third, speakThird);
        SceneData.Child(root, "CS_UseMashroomLoc2").AddComponent<CS_UseMashroomLoc2>().UseMashroom = speakSecond.UseMashroom;
        return speakSecond;
    }

    /// <summary>
    /// The eye, the ride, the totem, the shroom and the tubes, on the rock puzzle's ropes: the rocks
    /// of its first part at x 0 to 4 and the bubbles moved into the view the borders allow; rope 4's
    /// jump bubble wired to the ride's jump.
    /// </summary>
    private static void Ropes(GameObject root, CS_GuruSpeakSecond speakSecond, FollowingCamera camera)
    {
        var puzzle = Object.FindObjectOfType<PuzzleRockController>();
        for (int i = 0; i < puzzle.Part1.Length; i++)
        {
            puzzle.Part1[i].transform.position = new Vector3(i * 2f, 1f, 0f);
            puzzle.Part1[i].transform.GetChild(0).position = new Vector3(i * 2f, 1f, -1f);
        }
        puzzle.RopeFall1.UseRope1ClickBubble.transform.position = new Vector3(4.5f, -0.5f, -1f);
        var use2 = Object.FindObjectOfType<CS_UseRope2>();
        var fall4 = puzzle.RopeFall4 = use2.RopeFall4;
        puzzle.RopeFall2 = Object.FindObjectOfType<CS_UseRope1>().RopeFall2;
        var use4 = Object.FindObjectOfType<CS_UseRope4>();
        var use3 = Object.FindObjectOfType<CS_UseRope3>();
        use3.UseRope3ClickBubble.transform.position = new Vector3(5f, -1.5f, -1f);
        use3.RopeFall1 = puzzle.RopeFall1;
        fall4.UseRope4ClickBubble = use4.UseRope4ClickBubble;
        fall4.QuestRope4ClickBubble = Bubble(root, "QuestRope4ClickBubble", new Vector3(5f, 0.5f, -1f));
        fall4.JumpRope4ClickBubble = Bubble(root, "JumpRope4ClickBubble", new Vector3(8.5f, 2.5f, -1f));
        fall4.JumpRope4ClickBubble.ShowInCutscene = true;
        var misc = new GameObject("L2MiscController").AddComponent<L2MiscController>();
        misc.RopeQuestCB = fall4.QuestRope4ClickBubble;
        SceneData.OnClick(misc.RopeQuestCB).AddListener(misc.PlayPipNo);
        MultiObjectAnimation eyeRidge = use2.EyeRidge;
        eyeRidge.transform.position = new Vector3(-4f, -3f, 0f);
        eyeRidge.Animators = Animators(eyeRidge.gameObject, "CreateEye", "JumpOnEye", "JumpDownTrue", "JumpDownFalse", "PipToPortal");
        eyeRidge.AddAnimators = Location1Cutscenes.Add(eyeRidge.AddAnimators, Animators(eyeRidge.gameObject, "Continued"));
        eyeRidge.Sprites = new[] { Sprite(eyeRidge.gameObject, "Fade") };

        var throwEye = SceneData.Child(root, "CS_ThrowEye").AddComponent<CS_ThrowEye>();
        throwEye.EyeRidge = eyeRidge;
        throwEye.ThrowEyeClickBubble = use2.CreateEyeClickBubble = Bubble(root, "CreateEyeClickBubble", new Vector3(-4f, -2f, -1f));
        Wire(throwEye.ThrowEyeClickBubble, throwEye);

        EyesIncubator incubator = Incubator(root);

        var ride = SceneData.Child(root, "CS_JumpOnEyeAndFly").AddComponent<CS_JumpOnEyeAndFly>();
        ride.EyeRidge = eyeRidge;
        ride.Platform4 = fall4.Platform4;
        ride.Platform4.AddAnimators = Animators(ride.Platform4.gameObject, "JumpOnRope", "Fruit");
        ride.Totem = use4.Totem;
        ride.Incubator = incubator;
        ride.QuestRope4ClickBubble = fall4.QuestRope4ClickBubble;
        ride.JumpRope4ClickBubble = fall4.JumpRope4ClickBubble;
        ride.BugForEatClickBubble = use4.BugForEatClickBubble = Bubble(root, "BugForEatClickBubble", new Vector3(5f, -2.5f, -1f));
        ride.PathWithJump = SceneData.Path(root, "PathWithJump", new Vector3(-3.88f, -4.44f, 0f), new Vector3(0f, -3.5f, 0f), new Vector3(5f, -1.5f, 0f), new Vector3(8f, 1.5f, 0f));
        ride.PortalAnimator = SceneData.Animator(root, "Portal", SceneData.Clip("portal", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Once));
        ride.CameraBorderTop = camera.TopBorder;
        ride.Timer = SceneData.Hidden(SceneData.Animator(ride.gameObject, "Timer", SceneData.Clip("timer", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Once)));
        ride.PuzzleRock = puzzle;
        SceneData.OnClick(incubator.JumpOnEyeClickBubble).AddListener(() => { ride.GetEye(); ride.Play(); });
        SceneData.OnClick(ride.JumpRope4ClickBubble).AddListener(ride.JumpOnRope);
        SceneData.OnClick(speakSecond.ToPortal).AddListener(ride.GotoPortal);

        Totem(root, use4.Totem, ride.BugForEatClickBubble, speakSecond.GuruSpeakSecond);

        var eatShroom = SceneData.Child(root, "CS_EatMashroom").AddComponent<CS_EatMashroom>();
        eatShroom.Shroom = use3.Shroom;
        eatShroom.Shroom.Animators = Location1Cutscenes.Add(eatShroom.Shroom.Animators, Animators(eatShroom.Shroom.gameObject, "take_shroom"));
        eatShroom.EatShroomClickBubble = use3.EatShroomClickBubble = Bubble(root, "EatShroomClickBubble", new Vector3(4f, -2f, -1f));
        Wire(eatShroom.EatShroomClickBubble, eatShroom);

        ButtonRockController big = puzzle.PartTubes[1];
        SceneData.OnClick(big.transform.GetChild(0).GetComponent<ClickArea>()).AddListener(puzzle.ActivateTubes);
    }

    /// <summary>The totem: the bug Pip eats, the bug he uses, the crystal, its opening and closing.</summary>
    private static void Totem(GameObject root, MultiObjectAnimation totem, ClickBubble bugForEat, ClickBubble guruSecond)
    {
        totem.transform.position = new Vector3(2.5f, -2f, 0f);
        totem.Animators = Animators(totem.gameObject, "TotemBirth", "NewTotemOpen", "NewTotemClose");
        totem.AddAnimators = Animators(totem.gameObject, "PipEatBug", "Cristal", "CristalFly", "EatCristal", "NewSpace");
        var sprites = new List<tk2dSprite>(totem.Sprites);
        foreach (string name in new[] { "Bug", "TotemIdle", "CristalLight", "PipIdle", "NewTotemSpace" })
        {
            sprites.Add(Sprite(totem.gameObject, name));
        }
        totem.Sprites = sprites.ToArray();
        ClickBubble useBug = Bubble(root, "UseBugClickBubble", new Vector3(2.5f, -0.5f, -1f));
        ClickBubble eatCristal = Bubble(root, "EatCristalClickBubble", new Vector3(2.5f, -0.5f, -1f));

        var eatBug = SceneData.Child(root, "CS_L2_PipEatBug").AddComponent<CS_L2_PipEatBug>();
        eatBug.Totem = totem;
        eatBug.TryEatBugClickBubble = bugForEat;
        eatBug.UseBugClickBubble = useBug;
        Wire(bugForEat, eatBug);
        var birth = SceneData.Child(root, "CS_TotemBirthLoc2").AddComponent<CS_TotemBirthLoc2>();
        birth.Totem = totem;
        birth.UseBugClickBubble = useBug;
        birth.EatCristalClickBubble = eatCristal;
        Wire(useBug, birth);
        var down = SceneData.Child(root, "CS_TotemDownLoc2").AddComponent<CS_TotemDownLoc2>();
        down.Totem = totem;
        SceneData.Child(root, "TotemDownController").AddComponent<TotemDownController>().TotemDown = down;
        var open = SceneData.Child(root, "CS_TotemOpen").AddComponent<CS_TotemOpen>();
        open.Totem = totem;
        open.TotemDown = down;
        var eat = SceneData.Child(root, "CS_EatCristal").AddComponent<CS_EatCristal>();
        eat.Totem = totem;
        eat.EatCristalClickBubble = eatCristal;
        eat.GuruFirstSpeakClickBubble = Object.FindObjectOfType<CS_ShowGuruHidePuzzle>().GuruSpeakFirstClickBubble;
        eat.GuruSecondSpeakClickBubble = guruSecond;
        eat.TotemOpen = open;
        Wire(eatCristal, eat);
    }

    /// <summary>
    /// The eyes' incubator by the eye ridge (-4, -3): the eyes it sends up past the portal, or out
    /// to the left, its jump bubble and timer, and the flying eye's prefab.
    /// </summary>
    public static EyesIncubator Incubator(GameObject root)
    {
        var incubator = SceneData.Child(root, "EyesIncubator").AddComponent<EyesIncubator>();
        incubator.CreationDelay = new Vector2(6f, 8f);
        incubator.WaitTime = 4f;
        incubator.EyesHolder = SceneData.Child(incubator.gameObject, "EyesHolder").transform;
        incubator.PathFalseOut = SceneData.Path(root, "PathFalseOut", new Vector3(-3.88f, -4.44f, 0f), new Vector3(-8f, 0f, 0f), new Vector3(-14f, 4f, 0f));
        incubator.PathTrue = new[] { SceneData.Path(root, "PathTrue", new Vector3(-3.88f, -4.44f, 0f), new Vector3(-4f, -1f, 0f), new Vector3(-4.1f, 2f, 0f), new Vector3(-4f, 6f, 0f)) };
        incubator.JumpOnEyeClickBubble = Bubble(root, "JumpOnEyeClickBubble", new Vector3(-3.9f, -3f, -1f));
        incubator.Timer = SceneData.Hidden(SceneData.Animator(incubator.gameObject, "Timer", SceneData.Clip("timer", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Once)));
        FlyingEyePrefab();
        return incubator;
    }

    /// <summary>The flying eye the incubator hatches: its animator (a looping clip) and controller.</summary>
    private static void FlyingEyePrefab()
    {
        if (Resources.Load<GameObject>("Prefabs/Game/FlyingEye") != null)
        {
            return;
        }
        var eye = new GameObject("FlyingEye");
        var library = eye.AddComponent<tk2dSpriteAnimation>();
        library.clips = new[] { SceneData.Clip("fly", 12, 24f, tk2dSpriteAnimationClip.WrapMode.Loop) };
        ((tk2dSpriteAnimator)SceneFiller.AddWithRequired(eye, typeof(tk2dSpriteAnimator))).Library = library;
        eye.AddComponent<FlyingEyeController>().FlyingEase = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        Simulation.RegisterPrefab("Prefabs/Game/FlyingEye", eye);
    }

    /// <summary>An object with a box collider of the given size, under the parent (none: a root).</summary>
    public static GameObject Box(GameObject parent, string name, Vector3 position, Vector2 size)
    {
        GameObject go = parent != null ? SceneData.Child(parent, name) : new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    /// <summary>A click bubble at the place, with its collider, tappable from anywhere.</summary>
    public static ClickBubble Bubble(GameObject parent, string name, Vector3 position)
    {
        var bubble = Box(parent, name, position, new Vector2(1.5f, 1.5f)).AddComponent<ClickBubble>();
        bubble.AnyDistance = true;
        return bubble;
    }

    /// <summary>Wires the bubble to play the cutscene, enabling with it the bubbles the cutscene points at next.</summary>
    public static void Wire(ClickBubble bubble, CutsceneBase cutscene, params ClickBubble[] enable)
    {
        UnityEvent onClick = SceneData.OnClick(bubble);
        onClick.AddListener(cutscene.Play);
        foreach (ClickBubble next in enable)
        {
            onClick.AddListener(next.Enable);
        }
    }

    /// <summary>
    /// A MultiObjectAnimation at the place with hidden main and additional animators and hidden
    /// sprites, named as the code plays and shows them.
    /// </summary>
    public static MultiObjectAnimation Moa(GameObject parent, string name, Vector3 position, string[] main, string[] additional, params string[] sprites)
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = position;
        var moa = go.AddComponent<MultiObjectAnimation>();
        moa.Animators = Animators(go, main);
        moa.AddAnimators = Animators(go, additional);
        moa.Sprites = System.Array.ConvertAll(sprites, sprite => Sprite(go, sprite));
        moa.Objects = new GameObject[0];
        return moa;
    }

    /// <summary>Hidden animators named after their one clip: a second of blank frames, once, its middle frame the trigger.</summary>
    private static tk2dSpriteAnimator[] Animators(GameObject parent, params string[] names)
    {
        return System.Array.ConvertAll(names, clipName => LocationScenes.Clip(parent.GetComponent<MultiObjectAnimation>(), clipName, 30, tk2dSpriteAnimationClip.WrapMode.Once, 15));
    }

    private static tk2dSprite Sprite(GameObject parent, string name)
    {
        GameObject go = SceneData.Child(parent, name);
        go.SetActive(false);
        return go.AddComponent<tk2dSprite>();
    }
}
