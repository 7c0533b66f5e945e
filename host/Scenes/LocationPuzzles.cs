using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The puzzles' scene data, as the location scene files would hold it: the puzzles' objects, their
/// colliders and clips, the tags and scene states their scripts read, and the click areas wired to
/// the puzzle's handlers. Art is blank: a clip the data does not name plays as one blank frame.
/// LocationScenes.Build calls Add before the scene is filled.
/// </summary>
public static class LocationPuzzles
{
    public static void Add(string name)
    {
        if (name == "location1")
        {
            Tentacle();
        }
        if (name == "location2")
        {
            GuruPuzzle();
            RockPuzzle();
        }
        if (name == "location4")
        {
            PalmCatapult();
            Elevator("fun1", "disco");
            House();
        }
        if (name == "location5")
        {
            Radio();
            FireGame(IceCrystal());
            Elevator();
        }
        if (name == "location6" || name == "location6_2" || name == "location7_2")
        {
            Elevator();
        }
        if (name == "location7")
        {
            PearlGame1();
            PearlGame2();
            PearlGame4();
            SproutPull();
            PearlMachine();
            Elevator();
        }
        if (name == "location8")
        {
            JudgingQueue();
        }
    }

    /// <summary>
    /// location2's guru puzzle: six gurumen in a row, each with its part of the figure, its bolt,
    /// and its eye button (sprite, eye clips, tag) whose click area taps the puzzle with the
    /// button's id. The even eyes start open ("active"), the odd ones closed ("disabled"). The
    /// parts start at state 1; the cutscenes that show and hide the puzzle point at it.
    /// </summary>
    private static void GuruPuzzle()
    {
        var tags = new GameObject("TagManager").AddComponent<TagManager>();
        tags.Tags = new List<string> { "active", "disabled" };
        SceneData.AddSceneStates("GuruPuzzleReady", "GuruPuzzleFinished");

        CameraBorders(-20f, 20f, -6f, 6f);

        var root = new GameObject("GuruPuzzle");
        var puzzle = root.AddComponent<GuruPuzzleController>();
        puzzle.AnimatorGuruman = new tk2dSpriteAnimator[6];
        puzzle.Part = new tk2dSpriteAnimator[6];
        puzzle.Bolt = new tk2dSpriteAnimator[6];
        puzzle.Button = new ClickArea[6];
        puzzle.ButtonSprite = new tk2dSprite[6];
        puzzle.ButtonAnim = new tk2dSpriteAnimator[6];
        for (int i = 0; i < 6; i++)
        {
            float x = -6f + i * 1.2f;
            puzzle.AnimatorGuruman[i] = Animator(root, "Guruman" + (i + 1), x, 1f);
            puzzle.AnimatorGuruman[i].gameObject.SetActive(false);
            var parts = new List<tk2dSpriteAnimationClip>();
            for (int state = 1; state <= 4; state++)
            {
                parts.Add(SceneData.Clip("part" + (i + 1) + "_" + state, 25, 30f, tk2dSpriteAnimationClip.WrapMode.Once));
            }
            puzzle.Part[i] = Animator(root, "Part" + (i + 1), x, 2f, parts.ToArray());
            puzzle.Part[i].DefaultClipId = 0;
            puzzle.Part[i].gameObject.SetActive(false);
            puzzle.Bolt[i] = Animator(root, "Bolt" + (i + 1), x, 0f);
            puzzle.Bolt[i].gameObject.SetActive(false);

            tk2dSpriteAnimator eye = Animator(root, "EyeButton" + (i + 1), x, -1.3f);
            eye.transform.position = new Vector3(x, -1.3f, -1f);
            eye.gameObject.AddComponent<Tag>().TagIds = new List<int> { i % 2 == 0 ? 1 : 2 };
            puzzle.ButtonAnim[i] = eye;
            puzzle.ButtonSprite[i] = (tk2dSprite)eye.Sprite;
            puzzle.ButtonSprite[i].scale = Vector3.zero;
            var click = new GameObject("EyeClick" + (i + 1));
            click.transform.SetParent(eye.transform);
            click.transform.localPosition = Vector3.zero;
            click.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            puzzle.Button[i] = click.AddComponent<ClickArea>();
            int id = i;
            SceneData.OnClick(puzzle.Button[i], typeof(ClickArea)).AddListener(() => puzzle.Tap(id));
            click.SetActive(false);
            eye.gameObject.SetActive(false);
        }
        var figure = new GameObject("GuruFigure");
        figure.transform.SetParent(root.transform);
        puzzle.GuruFigure = figure.AddComponent<tk2dSprite>();
        figure.SetActive(false);

        puzzle.GuruPuzzleCutscene = SceneData.Child(root, "CS_ShowGuruPuzzle").AddComponent<CS_ShowGuruPuzzle>();
        puzzle.GuruPuzzleCutscene.GuruPuzzle = puzzle;
        puzzle.ShowGuruCutscene = SceneData.Child(root, "CS_ShowGuruHidePuzzle").AddComponent<CS_ShowGuruHidePuzzle>();
        puzzle.ShowGuruCutscene.GuruPuzzle = puzzle;
        puzzle.ShowGuruCutscene.Guru = Moa(puzzle.ShowGuruCutscene.gameObject, "Guru", "GuruAppear", "GuruWave");
    }

    /// <summary>
    /// location7's first pearl game: a bug in five steps (one clip each, a second long; the first
    /// shown), the bug-eye sprite it throws out (a body the throw pushes), the click area on it
    /// wired to the game's tap, and the pearl's bubble the last step enables.
    /// </summary>
    private static void PearlGame1()
    {
        CameraBorders(-30f, 90f, -35f, 6f);
        var game = new GameObject("Gam1Ctrl").AddComponent<GameCtrl1>();
        game.Gam1 = Moa(game.gameObject, "Gam1");
        var steps = new tk2dSpriteAnimator[5];
        for (int i = 0; i < 5; i++)
        {
            steps[i] = Animator(game.Gam1.gameObject, "step" + (i + 1), 2f, 0f, SceneData.Clip("step" + (i + 1), 30, 30f, tk2dSpriteAnimationClip.WrapMode.Once));
            steps[i].gameObject.SetActive(i == 0);
        }
        game.Gam1.Animators = steps;
        GameObject bugeye = SceneData.Child(game.Gam1.gameObject, "bugeye");
        bugeye.AddComponent<Rigidbody2D>().isKinematic = true;
        game.Gam1.Sprites = new[] { bugeye.AddComponent<tk2dSprite>() };
        bugeye.SetActive(false);

        GameObject click = SceneData.Child(game.gameObject, "Gam1ClickArea");
        click.transform.position = new Vector3(2f, 0f, -1f);
        click.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        game.Gam1ClickArea = click.AddComponent<ClickArea>();
        SceneData.OnClick(game.Gam1ClickArea, typeof(ClickArea)).AddListener(game.Tap);
        game.Gam1TakePearl = SceneData.Child(game.gameObject, "Gam1TakePearl").AddComponent<ClickBubble>();
    }

    /// <summary>
    /// location7's second pearl game below the first: the fly (its flight, fall and eat clips, the
    /// boom, the pearl it drops) inside its borders (top -12, bottom -20, x -12 to 6), the click
    /// area over that space wired to both of the game's taps, the ground under it on the layer of
    /// the game's mask, and the pearl's bubble.
    /// </summary>
    private static void PearlGame2()
    {
        SceneData.AddSceneStates("gam2");
        var game = new GameObject("Gam2Ctrl").AddComponent<GameCtrl2>();
        game.FlySpeed = 3f;
        game.Borders = new Rect(-12f, -12f, 18f, -8f);
        game.Mask = 1 << 8;
        game.Gam2 = Moa(game.gameObject, "Gam2", "fly", "down", "boom");
        game.Gam2.Animators[0].transform.position = new Vector3(-3f, -15f, 0f);
        game.Gam2.Animators[0].gameObject.SetActive(true);
        game.Gam2.AddAnimators = new[] { SceneData.Hidden(Animator(game.Gam2.gameObject, "eat", -3f, -15f)) };
        game.Gam2.Sprites = new[] { Sprite(game.Gam2.gameObject, "pearl", false) };
        game.FlyClickArea = Area<ClickArea>(game.gameObject, "FlyClickArea", new Vector3(-3f, -16f, -1f), 18f);
        SceneData.OnClick(game.FlyClickArea, typeof(ClickArea)).AddListener(game.Tap);
        SceneData.OnClick(game.FlyClickArea, typeof(ClickArea)).AddListener(game.TapDown);
        game.FlyClickArea.gameObject.SetActive(false);
        GameObject ground = Box(game.gameObject, "Gam2Ground", new Vector3(-3f, -23f, 0f), 2f);
        ground.GetComponent<BoxCollider2D>().size = new Vector2(40f, 2f);
        Physics2D.SetLayer(ground, 8);
        game.Gam2TakePearl = SceneData.Child(game.gameObject, "Gam2TakePearl").AddComponent<ClickBubble>();
    }

    /// <summary>
    /// location7's fourth pearl game, by the spider at (26, -25) where its cutscenes point the
    /// camera: the first tap's cutscene (its bubble's job starts it), the spider's second-tap area
    /// wired to the second cutscene, and the pull area (a drag area wired to the game's drag, drop
    /// and update) it opens. A pull of PullRange pixels down reaches frame MaxPullFrame of the
    /// swipe clip; past frame 5 the release cutscene gives the pearl.
    /// </summary>
    private static void PearlGame4()
    {
        SceneData.AddSceneStates("gam4");
        var game = new GameObject("Gam4Ctrl").AddComponent<GameCtrl4>();
        game.PullRange = 150f;
        game.MaxPullFrame = 10;
        // The game's scenery stands beside it: the pull switches the game's object off.
        var scenery = new GameObject("Game4");
        game.Gam4 = Moa(scenery, "Gam4", "tap1", "tap1loop", "tap2", "tap2loop", "release");
        var animators = new List<tk2dSpriteAnimator>(game.Gam4.Animators);
        tk2dSpriteAnimator swipe = Animator(game.Gam4.gameObject, "swipe", 26f, -25f, SceneData.Clip("swipe", game.MaxPullFrame + 1, 30f, tk2dSpriteAnimationClip.WrapMode.Once));
        swipe.gameObject.SetActive(false);
        animators.Add(swipe);
        game.Gam4.Animators = animators.ToArray();
        game.Gam4.Sprites = new[] { Sprite(game.Gam4.gameObject, "active", true), Sprite(game.Gam4.gameObject, "inside", false), Sprite(game.Gam4.gameObject, "mashroom", true) };
        game.Spider = Moa(scenery, "Spider", "spideridle1", "spideridle2", "spidergo", "spiderfrom");
        game.Spider.Animators[0].gameObject.SetActive(true);
        game.SpiderClickArea = Area<ClickArea>(scenery, "SpiderClickArea", new Vector3(24f, -25f, -1f), 2f);
        SceneData.OnClick(game.SpiderClickArea, typeof(ClickArea)).AddListener(game.TapSpider);

        var tap1 = SceneData.Child(scenery, "CS_loc7_game4_tap1").AddComponent<CS_loc7_game4_tap1>();
        var tap2 = SceneData.Child(scenery, "CS_loc7_game4_tap2").AddComponent<CS_loc7_game4_tap2>();
        game.Release = SceneData.Child(scenery, "CS_loc7_game4_release").AddComponent<CS_loc7_game4_release>();
        tap1.Gam4 = tap2.Gam4 = game.Release.Gam4 = game.Gam4;
        game.Release.Spider = game.Spider;
        tap2.GameCtrl = game;
        tap1.Tap2ClickArea = tap2.Tap2ClickArea = Area<ClickArea>(scenery, "Tap2ClickArea", new Vector3(26f, -25f, -2f), 2f);
        SceneData.OnClick(tap2.Tap2ClickArea, typeof(ClickArea)).AddListener(tap2.Play);
        tap2.Tap2ClickArea.gameObject.SetActive(false);
        tap2.PullArea = game.Release.PullArea = Area<DragArea>(scenery, "PullArea", new Vector3(26f, -25f, -1.5f), 4f);
        Listen(tap2.PullArea, game.OnDrag, game.OnDrop, game.OnDragUpdate);
        tap2.PullArea.gameObject.SetActive(false);
    }

    /// <summary>
    /// location7's sprout by (75, -30), where its script moves the fruit: the sprout's handler
    /// (at rest at local y -33.3 under a holder at the origin), the pull area on it (active), the
    /// branch with the fruit hanging from it (a body on a hinge, so the branch carries it), the
    /// shake area (shown once the sprout winds up), the fools, the eyed plant and the sprout's
    /// winding clip, and the bubble to take the fruit.
    /// </summary>
    private static void SproutPull()
    {
        SceneData.AddSceneStates("earthquake", "shield", "rostok");
        var sprout = new GameObject("Rostok").AddComponent<SO_loc7_RostokNamotka>();
        sprout.RostokHandler = SceneData.Child(sprout.gameObject, "RostokHandler").transform;
        sprout.RostokHandler.position = new Vector3(75f, -33.3f, 0f);
        sprout.RostokDragAreaPull = Area<DragArea>(sprout.RostokHandler.gameObject, "RostokDragAreaPull", new Vector3(75f, -31f, -1f), 3f);
        sprout.BranchHandler = SceneData.Child(sprout.gameObject, "BranchHandler").transform;
        sprout.BranchHandler.position = new Vector3(75f, 0f, 0f);
        GameObject fruit = SceneData.Child(sprout.BranchHandler.gameObject, "Fruit");
        fruit.transform.position = new Vector3(73f, -27f, 0f);
        sprout.Fruit = fruit.AddComponent<Rigidbody2D>();
        fruit.AddComponent<HingeJoint2D>();
        sprout.RostokDragAreaShake = Area<DragArea>(sprout.gameObject, "RostokDragAreaShake", new Vector3(75f, -27f, -1f), 4f);
        sprout.RostokDragAreaShake.gameObject.SetActive(false);
        sprout.TakeFruitClickBubble = SceneData.Child(sprout.gameObject, "TakeFruitClickBubble").AddComponent<ClickBubble>();
        sprout.Fools = Moa(sprout.gameObject, "Fools", "idle", "dead");
        sprout.EyesPlant = Moa(sprout.gameObject, "EyesPlant", "idle");
        sprout.RostokAnims = Moa(sprout.gameObject, "RostokAnims");
        sprout.RostokAnims.AddAnimators = new[] { Animator(sprout.RostokAnims.gameObject, "namotka", 75f, -30f) };
        sprout.RostokAnims.AddAnimators[0].gameObject.SetActive(false);
        sprout.RostokAnims.Sprites = new[] { Sprite(sprout.RostokAnims.gameObject, "namotka_end", false) };

        Listen(sprout.RostokDragAreaPull, sprout.OnDragPull, sprout.OnDropPull, sprout.OnDragUpdatePull);
        Listen(sprout.RostokDragAreaShake, sprout.OnDragShake, sprout.OnDropShake, sprout.OnDragUpdateShake);
    }

    /// <summary>
    /// location5's radio: two antennas, each turned a step by a tap on its click area, six target
    /// clips per antenna (ant_l_to1-6, ant_r_to1-6), a loop name per state, the aquarium's disco
    /// and colour-change clips, the antennas' bubbles, and the scene states it reads.
    /// </summary>
    private static void Radio()
    {
        CameraBorders(-20f, 20f, -6f, 6f);
        SceneData.AddSceneStates("disco", "fish", "head");
        var radio = new GameObject("Radio").AddComponent<SO_loc5_Radio>();
        radio.Radio = Moa(radio.gameObject, "RadioAnims");
        var antennas = new List<tk2dSpriteAnimator>();
        foreach (string side in new[] { "l", "r" })
        {
            for (int i = 1; i <= 6; i++)
            {
                tk2dSpriteAnimator target = Animator(radio.Radio.gameObject, "ant_" + side + "_to" + i, 0f, 0f);
                target.gameObject.SetActive(false);
                antennas.Add(target);
            }
        }
        radio.Radio.AddAnimators = antennas.ToArray();
        radio.Aqua = Moa(radio.gameObject, "Aqua", "disco", "change");
        radio.StateSounds = new[] { "radio_state1", "radio_state2", "radio_state3", "radio_state4", "radio_state5", "radio_state6" };
        radio.AntLeftClickBubble = SceneData.Child(radio.gameObject, "AntLeftClickBubble").AddComponent<ClickBubble>();
        radio.AntRightClickBubble = SceneData.Child(radio.gameObject, "AntRightClickBubble").AddComponent<ClickBubble>();
        radio.AntLClickArea = Area<ClickArea>(radio.gameObject, "AntLClickArea", new Vector3(-1.5f, 0f, -1f), 1.5f);
        radio.AntRClickArea = Area<ClickArea>(radio.gameObject, "AntRClickArea", new Vector3(1.5f, 0f, -1f), 1.5f);
        SceneData.OnClick(radio.AntLClickArea, typeof(ClickArea)).AddListener(radio.TurnLeft);
        SceneData.OnClick(radio.AntRClickArea, typeof(ClickArea)).AddListener(radio.TurnRight);
    }

    /// <summary>
    /// location1's tentacle, the ferry to the other side (its help tag and the dragon's second
    /// speech that wakes it are location1's), left of Pip's start: its animator (the states the
    /// AnimatorControllers table gives it), the wait, transition and two idle animators (the idle
    /// ones with the 140 frames the stretch runs through), the true and false movies, Pip's tease
    /// clip in its holder, the timer, the tease bubble wired to Pip going to tease it, and the
    /// jump bubbles (true and false) wired to the movie each plays; the scene states it reads.
    /// </summary>
    private static void Tentacle()
    {
        SceneData.AddSceneStates("walkhelp", "TintakleFalse", "TentakleFinished");
        var root = new GameObject("Tentakle");
        root.AddComponent<Animator>();
        var tentacle = root.AddComponent<TentakleController>();
        tentacle.HashIDs = root.AddComponent<HashIDs_Tentakle>();
        tentacle.AnimatorWaitBukash = SceneData.Hidden(Animator(root, "WaitBukash", -2f, 0f));
        tentacle.AnimatorWaitTentakle = SceneData.Hidden(Animator(root, "WaitTentakle", -2f, 0f));
        tentacle.AnimatorPerehod = SceneData.Hidden(Animator(root, "Perehod", -2f, 0f));
        tentacle.AnimatorIdleRed = SceneData.Hidden(Animator(root, "IdleRed", -2f, 0f, SceneData.Clip("idle", 140, 30f, tk2dSpriteAnimationClip.WrapMode.Once)));
        tentacle.AnimatorIdleBlack = SceneData.Hidden(Animator(root, "IdleBlack", -2f, 0f, SceneData.Clip("idle", 140, 30f, tk2dSpriteAnimationClip.WrapMode.Once)));
        tentacle.MovTrue = SceneData.Hidden(Animator(root, "MovTrue", -2f, 0f));
        tentacle.MovFalse = SceneData.Hidden(Animator(root, "MovFalse", -2f, 0f));
        GameObject tease = SceneData.Child(root, "PipTeaseHolder");
        tentacle.PipTease = Animator(tease, "PipTease", -4.94f, 0f, SceneData.Clip("tease", 24, 30f, tk2dSpriteAnimationClip.WrapMode.Once));
        tease.SetActive(false);
        tentacle.Timer = SceneData.Hidden(Animator(root, "Timer", -3f, 1f));
        tentacle.ClickBubbleTease = Bubble(root, "ClickBubbleTease", new Vector3(-4f, 1.5f, -1f));
        tentacle.ClickBubbleTease.Enabled = true;
        tentacle.ClickBubbleTrue = Bubble(root, "ClickBubbleTrue", new Vector3(-2f, 2f, -1f));
        tentacle.ClickBubbleFalse = Bubble(root, "ClickBubbleFalse", new Vector3(-2f, 2f, -1.1f));
        SceneData.OnClick(tentacle.ClickBubbleTease, typeof(ClickBubble)).AddListener(tentacle.PipGoTease);
        SceneData.OnClick(tentacle.ClickBubbleTrue, typeof(ClickBubble)).AddListener(() => tentacle.PlayMovie(true));
        SceneData.OnClick(tentacle.ClickBubbleFalse, typeof(ClickBubble)).AddListener(() => tentacle.PlayMovie(false));
    }

    /// <summary>
    /// The location's elevator at (-30, -3): the disks (the big one and, inside, the small one
    /// whose drags start on the mobile collider), DisksCtrl reading their turns, its sectors and
    /// lamps (the found ones lit), the prepare and cancel cutscenes of the four destinations (their
    /// camera on the elevator), and the start buttons (radio objects ca_party, ca_snow, ca_tech,
    /// ca_tree, ca_flash, ca_water): each destination's wired to the elevator's departure to the
    /// location whose arrival sets that pose (party location4, snow location5, tech location6,
    /// tree location7), the flash and water ones (poses with no destination) to the failed
    /// launch. The filler hands this elevator to every cutscene that points at one. The lampless
    /// prepare (CS_com_ElevatorPrepareError) and the departure to heaven (CS_com_ElevatorOutHaven)
    /// are in it, unstarted: no pose plays the one or raises a button for the other.
    /// </summary>
    private static void Elevator(params string[] found)
    {
        CameraBorders(-40f, 40f, -8f, 8f);
        ShaderSwitcher shaders = Object.FindObjectOfType<ShaderSwitcher>();
        var lift = new ShaderSwitcher.ShaderGroup();
        lift.Name = "liftphys";
        lift.Shaders = new[] { Shader.Find("liftphys"), Shader.Find("liftphys"), Shader.Find("liftprep") };
        lift.MaterialTag = new string[0];
        var groups = new List<ShaderSwitcher.ShaderGroup>(shaders.Groups);
        groups.Add(lift);
        shaders.Groups = groups.ToArray();

        var root = new GameObject("Elevator");
        root.transform.position = new Vector3(-30f, -3f, 0f);
        var elevator = root.AddComponent<ElevatorDisks>();
        elevator.Centre = root.transform;
        elevator.BigDisk = Box(root, "BigDisk", new Vector3(-30f, -3f, -1f), 5f);
        elevator.SmallDisk = SceneData.Child(root, "SmallDisk");
        elevator.MobileCollider = Box(root, "MobileCollider", new Vector3(-30f, -3f, -2f), 2f);
        elevator.BigDiskSpriteAstral = SceneData.Child(root, "BigDiskSpriteAstral").transform;
        elevator.BigDiskSpritePhys = SceneData.Child(root, "BigDiskSpritePhys").transform;
        elevator.SmallDiskSpriteAstral = SceneData.Child(root, "SmallDiskSpriteAstral").transform;
        elevator.SmallDiskSpritePhys = SceneData.Child(root, "SmallDiskSpritePhys").transform;
        elevator.Elevator = Moa(root, "ElevatorAnims", "out");
        elevator.Elevator.AddAnimators = new[] { SceneData.Hidden(Animator(elevator.Elevator.gameObject, "btnstartapp", -30f, -3f)), SceneData.Hidden(Animator(elevator.Elevator.gameObject, "btnstartdis", -30f, -3f)) };
        elevator.Elevator.Sprites = new[] { Sprite(elevator.Elevator.gameObject, "open", false) };
        GameObject cabin = SceneData.Child(elevator.Elevator.gameObject, "Elevator");
        cabin.AddComponent<Animator>();
        elevator.Elevator.Objects = new[] { cabin };
        elevator.MobileUI = Moa(root, "MobileUI");
        elevator.MobileUI.Sprites = new[] { Sprite(elevator.MobileUI.gameObject, "ui_big", false), Sprite(elevator.MobileUI.gameObject, "ui_small", false) };
        elevator.MobileUI.Objects = new[] { SceneData.Child(elevator.MobileUI.gameObject, "collider") };
        elevator.Eye1 = Moa(root, "Eye1", "up", "idle");

        var disks = SceneData.Child(root, "Disks").AddComponent<DisksCtrl>();
        elevator.DisksInterfaceHandler = disks.gameObject;
        disks.BigDiskHandler = elevator.BigDiskSpriteAstral;
        disks.SmallDiskHandler = elevator.SmallDiskSpriteAstral;
        disks.Sectors = Moa(disks.gameObject, "Sectors");
        var sectors = new List<GameObject>();
        foreach (string sector in new[] { "sector_blitz", "sector_tech", "sector_party", "sector_fish", "sector_snow", "sector_tree" })
        {
            sectors.Add(SceneData.Child(disks.Sectors.gameObject, sector));
        }
        disks.Sectors.Objects = sectors.ToArray();
        disks.Lamps = Moa(disks.gameObject, "Lamps");
        var lamps = new List<tk2dSprite>();
        foreach (string name in new[] { "fun1", "tech", "disco", "fish", "snow", "tree" })
        {
            lamps.Add(Sprite(disks.Lamps.gameObject, name, System.Array.IndexOf(found, name) >= 0));
        }
        foreach (string glow in new[] { "glow_fun1", "glow_tech", "glow_party", "glow_fish", "glow_snow", "glow_tree" })
        {
            lamps.Add(Sprite(disks.Lamps.gameObject, glow, false));
        }
        disks.Lamps.Sprites = lamps.ToArray();

        var buttons = SceneData.Child(root, "Buttons").AddComponent<RadioObjects>();
        elevator.Button = buttons;
        var error = SceneData.Child(root, "OutError").AddComponent<CS_com_ElevatorOutError>();
        error.Elevator = elevator.Elevator;
        error.Eye1 = elevator.Eye1;
        error.Button = buttons;
        var prepareError = SceneData.Child(root, "PrepareError").AddComponent<CS_com_ElevatorPrepareError>();
        prepareError.Button = buttons;
        prepareError.Elevator = elevator.Elevator;
        prepareError.Eye1 = elevator.Eye1;
        var outHaven = SceneData.Child(root, "OutHaven").AddComponent<CS_com_ElevatorOutHaven>();
        outHaven.Button = buttons;
        outHaven.Elevator = elevator.Elevator;
        outHaven.Eye1 = elevator.Eye1;
        string[,] destinations = { { "party", "location4" }, { "snow", "location5" }, { "tech", "location6" }, { "tree", "location7" }, { "flash", "" }, { "water", "" } };
        for (int i = 0; i < destinations.GetLength(0); i++)
        {
            string destination = destinations[i, 0];
            var button = Area<ClickArea>(buttons.gameObject, "ca_" + destination, new Vector3(-27f, -4.5f, -3f), 1f);
            buttons.Objects.Add(button.gameObject);
            if (destinations[i, 1] != "")
            {
                var departure = SceneData.Child(root, "Out_" + destination).AddComponent<CS_com_EleavtorOut>();
                departure.Elevator = elevator.Elevator;
                departure.Eye1 = elevator.Eye1;
                departure.Button = buttons;
                departure.NextLocation = destinations[i, 1];
                departure.CameraPosition = new Vector2(-30f, -3f);
                SceneData.OnClick(button, typeof(ClickArea)).AddListener(departure.Play);
                var prepare = SceneData.Child(root, destination + "On").AddComponent<CS_com_ElevatorPrepare>();
                prepare.Elevator = elevator.Elevator;
                prepare.Eye1 = elevator.Eye1;
                prepare.Button = buttons;
                prepare.ActivateButton = "ca_" + destination;
                prepare.CameraPosition = new Vector2(-30f, -3f);
                var cancel = SceneData.Child(root, destination + "Off").AddComponent<CS_com_ElevatorPrepareCancel>();
                cancel.Elevator = elevator.Elevator;
                cancel.Eye1 = elevator.Eye1;
                typeof(ElevatorDisks).GetField(char.ToUpper(destination[0]) + destination.Substring(1) + "On").SetValue(elevator, prepare.gameObject);
                typeof(ElevatorDisks).GetField(char.ToUpper(destination[0]) + destination.Substring(1) + "Off").SetValue(elevator, cancel.gameObject);
            }
            else
            {
                SceneData.OnClick(button, typeof(ClickArea)).AddListener(error.Play);
            }
            button.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// location7's pearl machine by (-3, 0), left of Pip's start: the input
    /// bubble (wired to putting the pearls in) and the quest bubble, the five slots' clips (and the quest's slots show) and
    /// seated pearls, the energon the last pearl releases (the energon-out cutscene, its leaf and
    /// clips, and the bubble to take it), and the five slots' scene states.
    /// </summary>
    private static void PearlMachine()
    {
        SceneData.AddSceneStates("pearl1", "pearl2", "pearl3", "pearl4", "pearl5");
        var machine = new GameObject("PearlMachine");
        var input = SceneData.Child(machine, "CS_loc7_InputPearls").AddComponent<CS_loc7_InputPearls>();
        input.InputAnims = Moa(machine, "InputAnims", "in1", "in2", "in3", "in4", "in5");
        var pearls = new List<tk2dSprite>();
        for (int i = 1; i <= 5; i++)
        {
            pearls.Add(Sprite(input.InputAnims.gameObject, "pearl" + i, false));
        }
        input.InputAnims.Sprites = pearls.ToArray();
        // The quest's "slots" show: its frame events pick the machine's sounds; its end brings the quest bubble back.
        tk2dSpriteAnimator slots = LocationScenes.Clip(input.InputAnims, "slots", 18, tk2dSpriteAnimationClip.WrapMode.Once, -1);
        for (int i = 0; i < 6; i++)
        {
            slots.DefaultClip.frames[i * 3].triggerEvent = true;
            slots.DefaultClip.frames[i * 3].eventInt = i;
        }
        input.InputAnims.AddAnimators = new[] { slots };
        input.InputCB = Bubble(machine, "InputCB", new Vector3(-3f, -1f, -1f));
        input.InputCB.Enabled = true;
        input.QuestCB = Bubble(machine, "QuestCB", new Vector3(-3f, 0.5f, -1f));
        input.TakeEnergonCB = Bubble(machine, "TakeEnergonCB", new Vector3(-3f, 2f, -1f));
        input.InputCtrl = machine.AddComponent<SO_loc7_InputCtrl>();
        input.InputCtrl.InputAnims = input.InputAnims;
        input.InputCtrl.InputCB = input.InputCB;
        input.InputCtrl.QuestCB = input.QuestCB;
        input.Misc = Moa(machine, "Misc");
        input.Misc.Objects = new[] { SceneData.Child(input.Misc.gameObject, "energhon") };
        SceneData.OnClick(input.InputCB, typeof(ClickBubble)).AddListener(input.Play);

        var energon = SceneData.Child(machine, "CS_loc7_EnergonOut").AddComponent<CS_loc7_EnergonOut>();
        energon.Take = Moa(machine, "Take");
        energon.Take.AddAnimators = new[] { SceneData.Hidden(Animator(energon.Take.gameObject, "energon", -3f, 3f)), SceneData.Hidden(Animator(energon.Take.gameObject, "edown", -3f, 3f)), SceneData.Hidden(Animator(energon.Take.gameObject, "edownloop", -3f, 3f)) };
        energon.Take.Sprites = new[] { Sprite(energon.Take.gameObject, "leaf", true) };
        energon.Misc = input.Misc;
        energon.TakeEnergonCB = input.TakeEnergonCB;
        energon.InputQuestCB = input.QuestCB;
        input.EnergonOutCS = energon;
    }

    /// <summary>A click bubble at that place, tapped from anywhere (its collider is its own).</summary>
    private static ClickBubble Bubble(GameObject parent, string name, Vector3 position)
    {
        GameObject go = Box(parent, name, position, 1.5f);
        var bubble = go.AddComponent<ClickBubble>();
        bubble.AnyDistance = true;
        return bubble;
    }

    /// <summary>Wires a drag area's drag, drop and update events.</summary>
    private static void Listen(DragArea area, UnityAction<DragGesture> drag, UnityAction<DragGesture> drop, UnityAction<DragGesture> update)
    {
        ((DragArea.DragEvent)Field<DragArea>("_onDrag").GetValue(area)).AddListener(drag);
        ((DragArea.DragEvent)Field<DragArea>("_onDrop").GetValue(area)).AddListener(drop);
        ((DragArea.DragEvent)Field<DragArea>("_onUpdate").GetValue(area)).AddListener(update);
    }

    /// <summary>A click or drag area: the component on an object at that place with a square collider.</summary>
    private static T Area<T>(GameObject parent, string name, Vector3 position, float size) where T : Component
    {
        return Box(parent, name, position, size).AddComponent<T>();
    }

    private static GameObject Box(GameObject parent, string name, Vector3 position, float size)
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go;
    }

    private static FieldInfo Field<T>(string name)
    {
        return typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    private static tk2dSprite Sprite(GameObject parent, string name, bool active)
    {
        GameObject go = SceneData.Child(parent, name);
        var sprite = go.AddComponent<tk2dSprite>();
        go.SetActive(active);
        return sprite;
    }

    /// <summary>
    /// location2's rock-button puzzle, its first part at (4 to 8, 1): three rocks in a chain, up
    /// from the start; the last rock's button also finishes the part. The
    /// first rope falls from the first platform (its clips and sprites) and its bubble, wired to
    /// using the rope, comes up. The puzzle's scene states.
    /// </summary>
    private static void RockPuzzle()
    {
        SceneData.AddSceneStates("RockPuzzlePart1", "RockPuzzlePart2", "RockPuzzlePart3", "RockPuzzlePart4", "TubesWork", "Rope1Used", "Rope4Used");
        var puzzle = new GameObject("PuzzleRocks").AddComponent<PuzzleRockController>();
        puzzle.Part1Holder = SceneData.Child(puzzle.gameObject, "Part1");
        puzzle.Part1 = Rocks(puzzle.Part1Holder, new Vector3(4f, 1f, 0f), 3, true, true);
        SceneData.OnClick(puzzle.Part1[2].transform.GetChild(0).GetComponent<ClickArea>(), typeof(ClickArea)).AddListener(puzzle.Part1Finish);

        var platform = Platform(puzzle.gameObject, "Platform1", "RopeIdle", "Plug", "Fruit");
        puzzle.RopeFall1 = SceneData.Child(puzzle.gameObject, "CS_RopeFall1").AddComponent<CS_RopeFall1>();
        puzzle.RopeFall1.Platform1 = platform;
        puzzle.RopeFall1.UseRope1ClickBubble = Bubble(puzzle.gameObject, "UseRope1ClickBubble", new Vector3(6f, -0.5f, -1f));
        var useRope = SceneData.Child(puzzle.gameObject, "CS_UseRope1").AddComponent<CS_UseRope1>();
        useRope.Platform1 = platform;
        useRope.UseRope1ClickBubble = puzzle.RopeFall1.UseRope1ClickBubble;
        SceneData.OnClick(useRope.UseRope1ClickBubble, typeof(ClickBubble)).AddListener(useRope.Play);
        RopeChain(puzzle, useRope);
    }

    /// <summary>
    /// The rest of location2's rock puzzle, as the ropes hand on to each other: using rope 1 drops
    /// rope 2, using rope 2 (the eye grows on the ridge) drops rope 4, jumping on rope 4 from a
    /// flying eye (Location2Play) brings up the third part's rocks at (2 to 6, -3), whose last
    /// button finishes the part:
    /// rope 3 falls and Pip leaves the eye on the rope, which brings up the big tube button. Each
    /// platform has its clips and sprites, each rope its bubble wired to using it; the cutscene
    /// finishing the rock puzzle points at rope 3, the eye and the pull bubble.
    /// </summary>
    private static void RopeChain(PuzzleRockController puzzle, CS_UseRope1 useRope1)
    {
        SceneData.AddSceneStates("Rope2Used", "Rope3Used");
        GameObject root = puzzle.gameObject;
        puzzle.Part3Holder = SceneData.Child(root, "Part3");
        puzzle.Part3 = Rocks(puzzle.Part3Holder, new Vector3(2f, -3f, 0f), 3, true, false);
        SceneData.OnClick(puzzle.Part3[2].transform.GetChild(0).GetComponent<ClickArea>(), typeof(ClickArea)).AddListener(puzzle.Part3Finish);
        puzzle.PartTubesHolder = SceneData.Child(root, "PartTubes");
        puzzle.PartTubes = Rocks(puzzle.PartTubesHolder, new Vector3(-4f, -3f, 0f), 2, false, false);

        var platform2 = Platform(root, "Platform2", "RopeIdle", "Plug");
        platform2.AddAnimators = new[] { Animator(platform2.gameObject, "Fruit", 3f, 1f) };
        var fall2 = SceneData.Child(root, "CS_RopeFall2").AddComponent<CS_RopeFall2>();
        useRope1.RopeFall2 = fall2;
        fall2.Platform2 = platform2;
        fall2.UseRope2ClickBubble = Bubble(root, "UseRope2ClickBubble", new Vector3(3f, -1.5f, -1f));
        var use2 = SceneData.Child(root, "CS_UseRope2").AddComponent<CS_UseRope2>();
        use2.Platform2 = platform2;
        use2.UseRope2ClickBubble = fall2.UseRope2ClickBubble;
        use2.EyeRidge = Moa(root, "EyeRidge");
        use2.EyeRidge.AddAnimators = new[] { SceneData.Hidden(Animator(use2.EyeRidge.gameObject, "OpenEyes", 3f, 3f)), SceneData.Hidden(Animator(use2.EyeRidge.gameObject, "EyesOpened", 3f, 3f)) };
        SceneData.OnClick(use2.UseRope2ClickBubble, typeof(ClickBubble)).AddListener(use2.Play);

        var platform4 = Platform(root, "Platform4", "RopeIdle", "Plug", "Fruit", "RopeIdle2");
        var fall4 = SceneData.Child(root, "CS_RopeFall4").AddComponent<CS_RopeFall4>();
        use2.RopeFall4 = fall4;
        fall4.Platform4 = platform4;
        var use4 = SceneData.Child(root, "CS_UseRope4").AddComponent<CS_UseRope4>();
        use4.Platform4 = platform4;
        use4.UseRope4ClickBubble = Bubble(root, "UseRope4ClickBubble", new Vector3(5.4f, -1.5f, -1f));
        use4.Totem = Moa(root, "Totem");
        use4.Totem.Sprites = new[] { Sprite(use4.Totem.gameObject, "BugForEat", false) };
        use4.PuzzleRock = puzzle;
        SceneData.OnClick(use4.UseRope4ClickBubble, typeof(ClickBubble)).AddListener(use4.Play);

        var platform3 = Platform(root, "Platform3", "RopeIdle", "Plug", "FruitRope");
        platform3.AddAnimators = new[] { Animator(platform3.gameObject, "Fruit", 7.5f, 1f) };
        puzzle.RopeFall3 = SceneData.Child(root, "CS_RopeFall3").AddComponent<CS_RopeFall3>();
        puzzle.RopeFall3.Platform3 = platform3;
        puzzle.RopeFall3.UseRope3ClickBubble = Bubble(root, "UseRope3ClickBubble", new Vector3(7.5f, -1.5f, -1f));
        var use3 = SceneData.Child(root, "CS_UseRope3").AddComponent<CS_UseRope3>();
        use3.Platform3 = platform3;
        use3.UseRope3ClickBubble = puzzle.RopeFall3.UseRope3ClickBubble;
        use3.Shroom = Moa(root, "Shroom", "shroom");
        SceneData.OnClick(use3.UseRope3ClickBubble, typeof(ClickBubble)).AddListener(use3.Play);

        puzzle.LeaveEye = SceneData.Child(root, "CS_LeaveEye").AddComponent<CS_LeaveEye>();
        puzzle.LeaveEye.PuzzleRock = puzzle;
        puzzle.LeaveEye.EyeOnTheRope = Moa(root, "EyeOnTheRope", "Leave", "Swirlback");
        var finish = SceneData.Child(root, "CS_Loc2_FinishRockPuzzle").AddComponent<CS_Loc2_FinishRockPuzzle>();
        finish.LeaveEye = puzzle.LeaveEye;
        finish.RopeFall3 = puzzle.RopeFall3;
        puzzle.PullEyeClickBubble = puzzle.LeaveEye.PullClickBubble = finish.PullEyeClickBubble = Bubble(root, "PullEyeClickBubble", new Vector3(-1f, -1.5f, -1f));
    }

    /// <summary>A platform a rope falls from: its fall and use clips and the sprites named.</summary>
    private static MultiObjectAnimation Platform(GameObject parent, string name, params string[] sprites)
    {
        MultiObjectAnimation platform = Moa(parent, name, "RopeFall", "RopeUse");
        var list = new List<tk2dSprite>();
        foreach (string sprite in sprites)
        {
            list.Add(Sprite(platform.gameObject, sprite, sprite == "Fruit" || sprite == "FruitRope"));
        }
        platform.Sprites = list.ToArray();
        return platform;
    }

    /// <summary>
    /// Rocks two units apart from the given place, each with its animator (the rock states), its
    /// clips and its button as first child wired to the press; chained, each is linked to the
    /// next and waits four seconds for it; enabled, they come up by themselves.
    /// </summary>
    private static ButtonRockController[] Rocks(GameObject holder, Vector3 first, int count, bool chained, bool enabled)
    {
        var rocks = new ButtonRockController[count];
        for (int i = 0; i < count; i++)
        {
            Vector3 position = first + new Vector3(i * 2f, 0f, 0f);
            GameObject go = SceneData.Child(holder, "Rock" + (i + 1));
            go.transform.position = position;
            go.AddComponent<Animator>();
            SceneFiller.AddWithRequired(go, typeof(tk2dSpriteAnimator));
            Area<ClickArea>(go, "Button", position + new Vector3(0f, 0f, -1f), 1.5f);
            var rock = go.AddComponent<ButtonRockController>();
            rock.Id = i + 1;
            rock.WaitTime = 4f;
            rock.Enabled = enabled;
            rocks[i] = rock;
        }
        for (int i = 0; i < count; i++)
        {
            ButtonRockController rock = rocks[i];
            rock.Links = chained && i < count - 1 ? new[] { Link(rocks[i + 1]) } : new ButtonRockController.RockLink[0];
            rock.PrevLinks = chained && i > 0 ? new[] { Link(rocks[i - 1]) } : new ButtonRockController.RockLink[0];
            SceneData.OnClick(rock.transform.GetChild(0).GetComponent<ClickArea>(), typeof(ClickArea)).AddListener(rock.Press);
        }
        return rocks;
    }

    private static ButtonRockController.RockLink Link(ButtonRockController rock)
    {
        var link = new ButtonRockController.RockLink();
        link.LinkedRock = rock;
        link.SetActive = true;
        return link;
    }

    /// <summary>
    /// location5's crystal in the ice: its holder at x 4.8 (two pushes of 2.4 from its place at
    /// 0), the crystal's extra clips (the yellow glow, off; the sparkle, a loop), the horn, the
    /// lick clips (a slow and a fast one, each with the frame that pushes), and the pull bubble
    /// by Pip's standing place left of it, wired to the pull. The fire's melting clips, water and
    /// sprites (the base in three stages, the astral one in two).
    /// </summary>
    private static CS_loc5_PullCristal IceCrystal()
    {
        var pull = new GameObject("CS_loc5_PullCristal").AddComponent<CS_loc5_PullCristal>();
        pull.CristalHolder = SceneData.Child(pull.gameObject, "CristalHolder").transform;
        pull.CristalHolder.position = new Vector3(4.8f, 0f, 0f);
        pull.Cristal = Moa(pull.gameObject, "Cristal", "melt1", "melt2", "melt3");
        pull.Cristal.AddAnimators = new[]
        {
            SceneData.Hidden(Animator(pull.Cristal.gameObject, "yellow", 60f, 1f)),
            SceneData.Hidden(Animator(pull.Cristal.gameObject, "bliks", 60f, 1f, SceneData.Clip("bliks", 10, 30f, tk2dSpriteAnimationClip.WrapMode.Loop))),
            SceneData.Hidden(Animator(pull.Cristal.gameObject, "birdidle", 60f, 3f)),
            SceneData.Hidden(Animator(pull.Cristal.gameObject, "birdfly", 60f, 3f)),
            SceneData.Hidden(Animator(pull.Cristal.gameObject, "water1", 60f, 0f)),
            SceneData.Hidden(Animator(pull.Cristal.gameObject, "water2", 60f, 0f)),
            SceneData.Hidden(Animator(pull.Cristal.gameObject, "water3", 60f, 0f))
        };
        pull.Cristal.Sprites = new[]
        {
            Sprite(pull.Cristal.gameObject, "horn", false), Sprite(pull.Cristal.gameObject, "base1", true), Sprite(pull.Cristal.gameObject, "base2", true),
            Sprite(pull.Cristal.gameObject, "base3", false), Sprite(pull.Cristal.gameObject, "astral", true), Sprite(pull.Cristal.gameObject, "astral2", false)
        };
        pull.Lick = Moa(pull.gameObject, "Lick");
        var licks = new List<tk2dSpriteAnimator>();
        foreach (string lick in new[] { "lickslow", "lickfast" })
        {
            tk2dSpriteAnimationClip clip = SceneData.Clip(lick, 12, 30f, tk2dSpriteAnimationClip.WrapMode.Once);
            clip.frames[6].triggerEvent = true;
            licks.Add(SceneData.Hidden(Animator(pull.Lick.gameObject, lick, 58f, 0f, clip)));
        }
        pull.Lick.Animators = licks.ToArray();
        pull.PullClickBubble = Bubble(pull.gameObject, "PullClickBubble", new Vector3(59f, 1.5f, -1f));
        pull.PullClickBubble.Enabled = true;
        SceneData.OnClick(pull.PullClickBubble, typeof(ClickBubble)).AddListener(pull.Play);
        return pull;
    }

    /// <summary>
    /// location5's drum fire game by the drum at (53.3, 0), before the crystal (its holder and
    /// clips are the ice crystal's): the fire (its flame, the two fire clips, the first a one
    /// second loop whose first frame beats, opening a 0.4 s tap window once the second plays; the
    /// drum clip and glows), Pip at the drum, the release of the crystal's creature in four
    /// stages, the three shamans, the cave light, the drum's click area wired to the game's tap,
    /// the leave areas on both sides wired to leaving the drum, and the drum bubble (the drum is
    /// installed in the story) wired to using it. Both cutscenes move the camera's soft borders.
    /// The location's sound bank holds the shamans' long sounds (their hands' loops, which the
    /// arrival gives channels of their own, and their drum tune).
    /// </summary>
    private static void FireGame(CS_loc5_PullCristal crystal)
    {
        SceneData.AddSceneStates("choo3", "cave");
        SoundBank bank = Object.FindObjectOfType<SoundBank>();
        foreach (string sound in new[] { "l05_s8a_right_shaman_potiraet ruki", "l05_s8b_left_shaman_potiraet ruki", "5loc_sham_play" })
        {
            bank.LocationSounds.Add(AudioClip.Create(sound, 441000, 1, 44100, false));
        }
        var root = new GameObject("FireGame");
        var game = SceneData.Child(root, "SO_loc5_FireGame").AddComponent<SO_loc5_FireGame>();
        game.TapTime = 0.4f;
        game.Fire = Moa(root, "Fire");
        tk2dSpriteAnimationClip beat = SceneData.Clip("fx1", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Loop);
        beat.frames[0].triggerEvent = true;
        game.Fire.AddAnimators = new[]
        {
            Animator(game.Fire.gameObject, "fire", 53.3f, -4.6f),
            SceneData.Hidden(Animator(game.Fire.gameObject, "fx1", 53.3f, 0f, beat)),
            SceneData.Hidden(Animator(game.Fire.gameObject, "fx2", 53.3f, 0f, SceneData.Clip("fx2", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Loop))),
            SceneData.Hidden(Animator(game.Fire.gameObject, "drum", 53.3f, 0f))
        };
        game.Fire.Sprites = new[] { Sprite(game.Fire.gameObject, "glow", false), Sprite(game.Fire.gameObject, "glow2", false) };
        game.StayFace = Moa(root, "StayFace", "stayface", "sfloop", "sfhead", "sfhit1", "sfhit2", "sfhide");
        game.Cristal = crystal.Cristal;
        game.CristalHolder = crystal.CristalHolder;
        game.Release = Moa(root, "Release", "rel2", "rel2loop", "rel3", "rel3loop", "rel4");
        game.Release.Sprites = new[] { Sprite(game.Release.gameObject, "rel1", true) };
        game.Choo1 = Moa(root, "Choo1", "idle1", "up", "play", "down");
        game.Choo2 = Moa(root, "Choo2", "idle1", "up", "play", "down");
        game.Choo3 = Moa(root, "Choo3", "idle1", "incave2", "warm", "warmloop", "warmback");
        game.CaveLight = SceneData.Child(root, "CaveLight").AddComponent<SO_loc5_CaveLight>();
        game.CaveLight.Freq = new Vector2(0.1f, 0.3f);
        game.CaveLight.Ampl = new Vector2(0.02f, 0.08f);
        game.Choo1ClickBubble = Bubble(root, "Choo1ClickBubble", new Vector3(50f, 1.5f, -1f));
        game.Choo2ClickBubble = Bubble(root, "Choo2ClickBubble", new Vector3(56f, 1.5f, -1f));
        game.Choo3iceClickArea = Area<ClickArea>(root, "Choo3iceClickArea", new Vector3(62f, 0f, -1f), 1.5f);
        game.LeaveDrumLeft = Area<ClickArea>(root, "LeaveDrumLeft", new Vector3(43f, 0f, -1f), 2f);
        game.LeaveDrumRight = Area<ClickArea>(root, "LeaveDrumRight", new Vector3(64f, 0f, -1f), 2f);
        game.LeaveDrumLeft.gameObject.SetActive(false);
        game.LeaveDrumRight.gameObject.SetActive(false);
        game.DrumCA = Area<ClickArea>(root, "DrumCA", new Vector3(53.3f, 0f, -1f), 2f);
        SceneData.OnClick(game.DrumCA, typeof(ClickArea)).AddListener(game.TapDrum);
        game.FireSfxArea = SceneData.Child(root, "FireSfxArea").AddComponent<CircleArea>();
        game.FireSfxArea.transform.position = new Vector3(53.3f, 0f, 0f);
        game.FireSfxArea.Radius = 20f;
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        game.BorderLeft = camera.LeftBorder;
        game.BorderRight = camera.RightBorder;

        var leave = SceneData.Child(root, "CS_loc5_LeaveDrum").AddComponent<CS_loc5_LeaveDrum>();
        game.LeaveDrum = leave;
        var use = SceneData.Child(root, "CS_loc5_UseDrum").AddComponent<CS_loc5_UseDrum>();
        use.UseDrumClickBubble = leave.UseDrumClickBubble = Bubble(root, "UseDrumClickBubble", new Vector3(53.3f, 1.5f, -1f));
        use.CristalClickBubble = leave.CristalClickBubble = crystal.PullClickBubble;
        use.Fire = leave.Fire = game.Fire;
        use.StayFace = leave.StayFace = game.StayFace;
        use.Choo1 = leave.Choo1 = game.Choo1;
        use.Choo2 = leave.Choo2 = game.Choo2;
        leave.Choo3 = game.Choo3;
        leave.Cristall = game.Cristal;
        leave.CristalHolder = game.CristalHolder;
        use.BorderLeft = leave.BorderLeft = game.BorderLeft;
        use.BorderRight = leave.BorderRight = game.BorderRight;
        use.Choo1ClickBubble = leave.Choo1ClickBubble = game.Choo1ClickBubble;
        use.Choo2ClickBubble = leave.Choo2ClickBubble = game.Choo2ClickBubble;
        use.LeaveDrumLeft = leave.LeaveDrumLeft = game.LeaveDrumLeft;
        use.LeaveDrumRight = leave.LeaveDrumRight = game.LeaveDrumRight;
        leave.Choo3iceCA = game.Choo3iceClickArea;
        use.FireGame = leave.FireGame = game.gameObject;
        leave.FireSfxArea = game.FireSfxArea;
        use.FireGameMusicArea = game.FireSfxArea;
        use.CaveLight = game.CaveLight;
        SceneData.OnClick(use.UseDrumClickBubble, typeof(ClickBubble)).AddListener(use.Play);
        SceneData.OnClick(game.LeaveDrumLeft, typeof(ClickArea)).AddListener(leave.Play);
        SceneData.OnClick(game.LeaveDrumRight, typeof(ClickArea)).AddListener(leave.Play);
    }

    /// <summary>
    /// location8's judging queue on the floor (y -31.34), hidden until the guard lets Pip through
    /// (Location8Play): ten places (x 62 down to 35) with their floor zones, hidden until the
    /// queue waits for Pip, the verdict (65.5) and result (72) points, the aura's and the portal's
    /// clips, and the nine whom Pip can kill, each with its kill event, its idle and walk clips and
    /// its last clip: the shaman, the shipastik, the chukcha and the guard go to the portal (to
    /// x 69), the others up the ray. The floor zone after the queue, up to the aura, and the
    /// aura's bubble.
    /// </summary>
    private static void JudgingQueue()
    {
        var line = new GameObject("Line").AddComponent<SO_loc8_Line>();
        line.transform.position = new Vector3(0f, Location8Play.FloorY, 0f);
        var aura = new List<tk2dSpriteAnimator>();
        foreach (string part in new[] { "idle", "turn", "turn_{0}_loop", "hell_{0}_in", "hell_{0}_loop", "hell_{0}_out", "turn_{0}_back", "haven_{0}_in", "haven_{0}_loop", "haven_{0}_out" })
        {
            foreach (string half in new[] { "up", "down" })
            {
                string name = part == "idle" ? "idle" + half : part == "turn" ? "turn_" + half : string.Format(part, half);
                aura.Add(SceneData.Hidden(Animator(line.gameObject, name, 72f, -28f)));
            }
        }
        line.Aura = Moa(line.gameObject, "Aura");
        line.Aura.transform.localPosition = new Vector3(72f, 3f, 0f);
        line.Aura.AddAnimators = aura.ToArray();
        line.Aura.Sprites = new[] { Sprite(line.Aura.gameObject, "ray", false) };
        line.Portal = Moa(line.gameObject, "Portal", "portalshow", "out", "loop", "portalhide");
        line.Portal.transform.localPosition = new Vector3(69f, 0f, 0f);
        line.LinePivots = new Transform[10];
        line.LineTapZones = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            line.LinePivots[i] = SceneData.Child(line.gameObject, "LinePivot" + (i + 1)).transform;
            line.LinePivots[i].position = new Vector3(62f - i * 3f, Location8Play.FloorY, 0f);
            line.LineTapZones[i] = Location8Play.Floor(line.gameObject, "LineTapZone" + (i + 1), 60.5f - i * 3f, 63.5f - i * 3f);
            line.LineTapZones[i].SetActive(false);
        }
        line.VerdictPoint = SceneData.Child(line.gameObject, "VerdictPoint").transform;
        line.VerdictPoint.position = new Vector3(65.5f, Location8Play.FloorY, 0f);
        line.ResultPoint = SceneData.Child(line.gameObject, "ResultPoint").transform;
        line.ResultPoint.position = new Vector3(72f, Location8Play.FloorY, 0f);
        line.EndLineTapZone = Location8Play.Floor(line.gameObject, "EndLineTapZone", 60.5f, 66f);
        line.EndLineTapZone.SetActive(false);
        line.AuraCB = Location8Play.Bubble(line.gameObject, "AuraCB", 71f);

        string[] names = { "Shaman", "Gop", "Shipastik", "Chukcha", "Gomer", "MrCap", "King", "Outsider", "Guard" };
        line.AnimAndEvents = new SO_loc8_Line.PairMultiAnimationName[names.Length];
        line.AnimList = new SO_loc8_Line.PairAnimList[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            bool toHell = i == 0 || i == 2 || i == 3 || i == 8;
            string last = toHell ? "tohell" : "fly";
            MultiObjectAnimation killed = Moa(line.gameObject, names[i], "idle", "walk");
            var animators = new List<tk2dSpriteAnimator>(killed.Animators);
            animators.Add(SceneData.Hidden(Animator(killed.gameObject, last, 0f, 0f, SceneData.Clip(last, 10, 30f, tk2dSpriteAnimationClip.WrapMode.Once))));
            killed.Animators = animators.ToArray();
            line.AnimAndEvents[i].Anim = killed;
            line.AnimAndEvents[i].EventName = WorldEventsList.KILL_SHAMAN + i;
            line.AnimList[i].Anim = killed;
            line.AnimList[i].AnimName = new[] { last };
            line.AnimList[i].ToHell = toHell;
            line.AnimList[i].Speed = 2f;
            line.AnimList[i].ToHellPos = 69f;
            line.AnimList[i].Sfx = "l08d_" + names[i].ToLower();
        }
    }

    /// <summary>
    /// location4's house, whose door opens while Pip stands between its borders.
    /// </summary>
    private static void House()
    {
        var door = new GameObject("Door").AddComponent<DoorController>();
        door.House = Moa(door.gameObject, "House", "open", "close");
    }

    /// <summary>
    /// location4's palm at (10, 0): its clips (the bend clip with its 59 frames), the pivot the
    /// bend is measured to (3 units below the top), the drag area on its top wired to the bend's
    /// start, update and end and to the tap, its bubbles, and the fly cutscene that throws Pip
    /// onto the shaman's house (its black cover, borders and floor zones). The "hurt" state.
    /// </summary>
    private static void PalmCatapult()
    {
        SceneData.AddSceneStates("hurt");
        var palm = new GameObject("Palm").AddComponent<PalmCtrlSM>();
        palm.Palm = Moa(palm.gameObject, "PalmAnims", "idle", "idle2", "idle2loop", "idle2to1", "hurt", "hurtidle", "onpalmidle", "tap", "release", "fly");
        var animators = new List<tk2dSpriteAnimator>(palm.Palm.Animators);
        animators.Add(SceneData.Hidden(Animator(palm.Palm.gameObject, "indahouse", 10f, 0f, SceneData.Clip("indahouse", 59, 30f, tk2dSpriteAnimationClip.WrapMode.Once))));
        palm.Palm.Animators = animators.ToArray();
        palm.Palm.AddAnimators = new[] { SceneData.Hidden(Animator(palm.Palm.gameObject, "onpalm", 10f, 0f)) };
        palm.BendPivot = SceneData.Child(palm.gameObject, "BendPivot").transform;
        palm.BendPivot.position = new Vector3(10f, -3f, 0f);
        palm.BubblesCollider = SceneData.Child(palm.gameObject, "BubblesCollider");
        palm.BubblesCollider.SetActive(false);
        palm.JumpCB = SceneData.Child(palm.gameObject, "JumpCB").AddComponent<ClickBubble>();
        palm.RoarBubblemanCB = SceneData.Child(palm.gameObject, "RoarBubblemanCB").AddComponent<ClickBubble>();
        palm.JumpFailCB = SceneData.Child(palm.gameObject, "JumpFailCB").AddComponent<ClickBubble>();
        var top = Area<DragArea>(palm.gameObject, "PalmTop", new Vector3(10f, 0f, -1f), 2f);
        Listen(top, palm.DragStart, palm.DragEnd, palm.DragUpdate);
        ((DragArea.TapEvent)Field<DragArea>("_onClick").GetValue(top)).AddListener(palm.Tap);

        var fly = SceneData.Child(palm.gameObject, "CS_loc4_PalmFly").AddComponent<CS_loc4_PalmFly>();
        palm.PalmFlyCS = fly;
        fly.Palm = palm.Palm;
        fly.ShamanHouse = Moa(fly.gameObject, "ShamanHouse");
        fly.ShamanHouse.Sprites = new[] { Sprite(fly.ShamanHouse.gameObject, "black", true) };
        fly.JumpClickBubble = palm.JumpCB;
        fly.FloorTapZones = SceneData.Child(fly.gameObject, "FloorTapZones").AddComponent<RadioObjects>();
        fly.FloorTapZones.Objects.Add(SceneData.Child(fly.FloorTapZones.gameObject, "HouseOut"));
    }

    /// <summary>
    /// The camera's soft borders (the tough ones 2 units outside), where the location's data has
    /// none yet: the free view keeps the camera inside them.
    /// </summary>
    private static void CameraBorders(float left, float right, float bottom, float top)
    {
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        if (camera.LeftBorder != null)
        {
            return;
        }
        camera.LeftBorder = SceneData.Border("CameraLeftBorder", left, 0f);
        camera.RightBorder = SceneData.Border("CameraRightBorder", right, 0f);
        camera.BottomBorder = SceneData.Border("CameraBottomBorder", 0f, bottom);
        camera.TopBorder = SceneData.Border("CameraTopBorder", 0f, top);
        camera.ToughLeftBorder = SceneData.Border("CameraToughLeftBorder", left - 2f, 0f);
        camera.ToughRightBorder = SceneData.Border("CameraToughRightBorder", right + 2f, 0f);
        camera.ToughBottomBorder = SceneData.Border("CameraToughBottomBorder", 0f, bottom - 2f);
        camera.ToughTopBorder = SceneData.Border("CameraToughTopBorder", 0f, top + 2f);
        camera.LevelBorders = new Vector4(left - 2f, bottom - 2f, right + 2f, top + 2f);
    }

    /// <summary>A MultiObjectAnimation with one inactive child animator per name (blank clips).</summary>
    private static MultiObjectAnimation Moa(GameObject parent, string name, params string[] animations)
    {
        GameObject go = SceneData.Child(parent, name);
        var moa = go.AddComponent<MultiObjectAnimation>();
        var animators = new tk2dSpriteAnimator[animations.Length];
        for (int i = 0; i < animations.Length; i++)
        {
            animators[i] = Animator(go, animations[i], 0f, 0f);
            animators[i].gameObject.SetActive(false);
        }
        moa.Animators = animators;
        return moa;
    }

    /// <summary>A sprite animator at (x, y) with the given clips (none: every clip it plays is blank).</summary>
    private static tk2dSpriteAnimator Animator(GameObject parent, string name, float x, float y, params tk2dSpriteAnimationClip[] clips)
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = new Vector3(x, y, 0f);
        var animator = (tk2dSpriteAnimator)SceneFiller.AddWithRequired(go, typeof(tk2dSpriteAnimator));
        if (clips.Length > 0)
        {
            var library = go.AddComponent<tk2dSpriteAnimation>();
            library.clips = clips;
            animator.Library = library;
        }
        return animator;
    }
}
