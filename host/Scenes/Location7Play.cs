using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// location7 and location7_2 as a player plays them, as their scene files hold them. location7 has
/// two levels: the ground (Pip at y LowY), with the elevator at its left end, the fly's pearl game,
/// the spider's, the eyed holes' and, at its right end, the sprout and the spiky plant; and the
/// upper level (Pip at y UpY, where the leaf lets him out), with the bug's pearl game and the pearl
/// machine. A leaf takes Pip up (CS_loc7_LeafExit) and down (CS_Loc7_LeafEnter). Pip arrives in the
/// elevator; its door starts the exit, which frees the view and the ground. Call it last, after the
/// puzzles, the karma and the intros.
/// </summary>
public static class Location7Play
{
    public const float LowY = -29.4f;
    public const float UpY = -0.58f;
    public const float ElevatorX = -36.5f;

    /// <summary>Where the leaf takes Pip up from, on the ground.</summary>
    public const float LeafX = -20f;

    /// <summary>The six eyed holes of the third pearl game: the first one's x, then one every HoleStep.</summary>
    public const float HoleX = 36f;
    public const float HoleStep = 2f;

    public static void Add(string name, GameObject enter)
    {
        if (name == "location7")
        {
            Location7(enter);
        }
        if (name == "location7_2")
        {
            Location7_2(enter);
        }
    }

    private static void Location7(GameObject enter)
    {
        _take = null;
        SceneData.AddSceneStates("gam1", "gam3", "gam5", "gusyadown", "guardeat", "guardspeak", "shock", "savecap", "underleaf");
        GameObject low = Ground(enter.GetComponent<Enter_Location7>().Arrive);
        GameObject up = Floor("FloorUp", -8f, 14f, UpY, new Vector2(-7f, 13f));
        up.SetActive(false);
        Object.FindObjectOfType<WasdController>().FloorTapZones = new[] { low, up };

        Leaf(low, up);
        BugGame();
        FlyGame();
        SpiderGame();
        HolesGame(low);
        Machine();
        SproutAndPlant();
        SO_loc7_SpiderCtrl spider = SpiderTrade();
        SO_loc7_Misc misc = BugEyes(spider.GetComponentInChildren<CS_loc7_SpeakWithSpider>(true));
        Earthquake(spider, misc, low, up);
    }

    /// <summary>
    /// What location7 and location7_2 share: Pip in the elevator at the ground's left end, the
    /// camera's borders and start, the ground (off until the elevator's exit) and its keyboard
    /// walker, and the elevator's way out and back in.
    /// </summary>
    private static GameObject Ground(CS_loc7_Arrive arrive)
    {
        SceneData.AddSceneStates("outside");
        Pip pip = Object.FindObjectOfType<Pip>();
        pip.transform.position = new Vector3(ElevatorX, LowY, 0f);
        pip.gameObject.AddComponent<PolygonCollider2D>();
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        camera.transform.position = new Vector3(3f, 1f, -500f);
        camera.ComebackSpeed = 1f;
        // Pip's first idea comes after the arrival's glide down to the elevator, which runs in Game mode.
        foreach (HelpManager.HelpItem item in Object.FindObjectOfType<HelpManager>().HelpItems)
        {
            if (item.Tag == "na")
            {
                item.EnableTime = 20f;
            }
        }
        Borders(camera, -46f, 84f, LowY - 1.6f, 6f);

        GameObject low = Floor("TapZoneWhole", -46f, 84f, LowY, new Vector2(-44f, 80f));
        low.SetActive(false);
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { low };
        ElevatorWay(arrive, camera, low);
        return low;
    }

    /// <summary>
    /// The elevator at the ground's left end, Pip's arrival in it (the view held on it), its door:
    /// the exit (moving the view's borders to the whole level, the ground on) and the way back in,
    /// and its space lamp's bubble.
    /// </summary>
    private static void ElevatorWay(CS_loc7_Arrive arrive, FollowingCamera camera, GameObject low)
    {
        ElevatorDisks disks = Object.FindObjectOfType<ElevatorDisks>();
        disks.transform.position += new Vector3(ElevatorX + 30f, -27.5f + 3f, 0f);
        foreach (CS_com_EleavtorOut departure in disks.gameObject.GetComponentsInChildren<CS_com_EleavtorOut>(true))
        {
            departure.CameraPosition = new Vector2(ElevatorX, -27.5f);
        }
        foreach (CS_com_ElevatorPrepare prepare in disks.gameObject.GetComponentsInChildren<CS_com_ElevatorPrepare>(true))
        {
            prepare.CameraPosition = new Vector2(ElevatorX, -27.5f);
        }
        GameObject astral = disks.Elevator.transform.Find("ElevatorAstral").gameObject;
        if (astral.GetComponent<Animator>() == null)
        {
            astral.AddComponent<Animator>();
        }

        var lamp = Bubble(disks.gameObject, "PlugSpaceLamp", new Vector3(ElevatorX - 4f, LowY + 2.5f, -2f));
        arrive.BorderLeft = camera.LeftBorder;
        arrive.BorderRight = camera.RightBorder;
        arrive.BorderLeftX = -46f;
        arrive.BorderRightX = -27.1f;
        arrive.PlugSpaceLamp = lamp;
        arrive.CameraPosition = new Vector2(3f, 1f);
        // The space lamp plugged in (its bubble comes on once Pip has it) launches the elevator to location8.
        var launch = SceneData.Child(disks.gameObject, "CS_com_PlugSpaceLamp").AddComponent<CS_com_PlugSpaceLamp>();
        launch.Elevator = disks.Elevator;
        launch.Eye1 = disks.Eye1;
        launch.PlayPosition = ElevatorX;
        launch.PlayDirection = Directions.RIGHT;
        launch.CameraPosition = new Vector2(ElevatorX, -27.5f);
        launch.CameraZoom = 1.5f;
        launch.Anim = Moa(disks.gameObject, "PlugAnim", new string[0], new[] { "pluglamp" }, new string[0]);
        launch.Jet = Moa(disks.gameObject, "Jet", new string[0], new[] { "start", "jetleft", "jetright", "body" }, new string[0]);
        tk2dSpriteAnimationFrame[] frames = launch.Jet.AddAnimators[0].DefaultClip.frames;
        frames[4].triggerEvent = true;
        frames[8].triggerEvent = true;
        frames[8].eventInt = 1;
        launch.JetHeight = 30f;
        launch.CameraHeight = new Vector2(ElevatorX, 0f);
        launch.CamFlyTime = 2f;
        launch.EleFlyTime = 2f;
        SceneData.OnClick(lamp).AddListener(launch.Play);

        var exit = SceneData.Child(arrive.gameObject, "EleExit").AddComponent<CS_loc7_EleExit>();
        var enterElevator = SceneData.Child(arrive.gameObject, "EleEnter").AddComponent<CS_loc7_EleEnter>();
        exit.Elevator = enterElevator.Elevator = disks.Elevator;
        exit.DisksController = enterElevator.DisksController = disks;
        exit.BorderLeft = enterElevator.BorderLeft = camera.LeftBorder;
        exit.BorderRight = enterElevator.BorderRight = camera.RightBorder;
        exit.BorderLeftX = -46f;
        exit.BorderRightX = 84f;
        exit.TapZoneWhole = enterElevator.TapZoneWhole = low;
        exit.PlugSpaceLamp = enterElevator.PlugSpaceLamp = lamp;
        exit.EleBlock = enterElevator.EleBlock = SceneData.Child(disks.gameObject, "EleBlock");
        exit.EleBlock.SetActive(false);
        exit.EleBlockOut = enterElevator.EleBlockOut = Area<ClickArea>(disks.gameObject, "EleBlockOut", new Vector3(ElevatorX + 4f, LowY + 1.5f, -1f), 2f).gameObject;
        SceneData.OnClick(exit.EleBlockOut.GetComponent<ClickArea>()).AddListener(exit.Play);
        exit.EnterElevatorClickArea = enterElevator.EnterElevatorClickArea = Area<ClickArea>(disks.gameObject, "EnterElevatorClickArea", new Vector3(ElevatorX, LowY + 1.5f, -1f), 2f);
        SceneData.OnClick(exit.EnterElevatorClickArea).AddListener(enterElevator.Play);
        exit.EnterElevatorClickArea.gameObject.SetActive(false);
        enterElevator.PlayPosition = ElevatorX;
        enterElevator.PlayDirection = Directions.RIGHT;
        enterElevator.CameraZoom = 1.5f;
    }

    /// <summary>
    /// The leaf: its bubble on the ground takes Pip up (he comes out at x 12.86 on the upper
    /// level), its bubble at the upper level's right end takes him down beside it.
    /// </summary>
    private static void Leaf(GameObject low, GameObject up)
    {
        var root = new GameObject("Leaf");
        MultiObjectAnimation leaf = Moa(root, "LeafAnims", new string[0], new[] { "in1", "in2", "out1", "out2", "omnom" }, new string[0], "InHolder", "OutHolder");
        var exit = SceneData.Child(root, "CS_loc7_LeafExit").AddComponent<CS_loc7_LeafExit>();
        exit.Leaf = leaf;
        exit.HoleIn = SceneData.Child(root, "HoleIn").transform;
        exit.HoleIn.position = new Vector3(LeafX, LowY, 0f);
        exit.DisableObjects = new[] { low };
        exit.ActivateObjects = new[] { up };
        ClickBubble upBubble = Bubble(root, "LeafUpCB", new Vector3(LeafX, LowY + 1.8f, -1f));
        upBubble.Enabled = true;
        SceneData.OnClick(upBubble).AddListener(exit.Play);

        var enter = SceneData.Child(root, "CS_Loc7_LeafEnter").AddComponent<CS_Loc7_LeafEnter>();
        enter.Leaf = leaf;
        enter.HoleOut = SceneData.Child(root, "HoleOut").transform;
        enter.HoleOut.position = new Vector3(LeafX + 2f, LowY - 1.5f, 0f);
        enter.NewPositionDir = Directions.RIGHT;
        enter.DisableObjects = new[] { up };
        enter.ActivateObjects = new[] { low };
        ClickBubble downBubble = Bubble(root, "LeafDownCB", new Vector3(12f, UpY + 1.8f, -1f));
        downBubble.Enabled = true;
        SceneData.OnClick(downBubble).AddListener(enter.Play);
    }

    /// <summary>The bug's game on the upper level; its pearl's bubble takes the pearl (the gusya gives it).</summary>
    private static void BugGame()
    {
        GameCtrl1 game = Object.FindObjectOfType<GameCtrl1>();
        var take = SceneData.Child(game.gameObject, "CS_loc7_TakeGusyaPearl").AddComponent<CS_loc7_TakeGusyaPearl>();
        take.Gusya = Moa(game.gameObject, "Gusya", new[] { "gameless" }, new[] { "takepearl" }, new[] { "fin" });
        take.Gusya.transform.position = new Vector3(15f, -11f, 0f);
        game.Gam1ClickArea.transform.position = new Vector3(2f, UpY + 1.5f, -1f);
        take.TakePearlClickBubble = Place(game.Gam1TakePearl, new Vector3(2f, UpY + 2.8f, -1f));
        SceneData.OnClick(game.Gam1TakePearl).AddListener(take.Play);
    }

    /// <summary>The fly's game over the ground, right of the leaf: it flies above, falls on the ground; the bubble over its pearl takes the pearl.</summary>
    private static void FlyGame()
    {
        GameCtrl2 game = Object.FindObjectOfType<GameCtrl2>();
        game.Borders = new Rect(-12f, LowY + 6f, 18f, -4f);
        game.Gam2.Animators[0].transform.position = new Vector3(-3f, LowY + 4f, 0f);
        game.FlyClickArea.transform.position = new Vector3(-3f, LowY + 3f, -1f);
        game.FlyClickArea.GetComponent<BoxCollider2D>().size = new Vector2(18f, 4f);
        game.transform.Find("Gam2Ground").position = new Vector3(-3f, LowY - 1.5f, 0f);

        // The pearl's bubble hangs over the pearl, wherever the fly drops it.
        tk2dSprite pearl = game.Gam2.Sprites[0];
        game.Gam2TakePearl.transform.SetParent(pearl.transform);
        Take(game.gameObject, pearl, InventoryController.InventoryItem.ItemTypes.Pearl, Place(game.Gam2TakePearl, pearl.transform.position + new Vector3(0f, 1.5f, -1f)));
    }

    private static MultiObjectAnimation _take;

    /// <summary>
    /// Pip's tongue taking a small thing (the pick-up cutscene on a bubble): the tongue's clip
    /// (its events snap the thing to the tongue, then into the mouth), shared by every pick-up.
    /// </summary>
    private static CS_loc7_TakeSmall Take(GameObject parent, tk2dSprite thing, InventoryController.InventoryItem.ItemTypes item, ClickBubble bubble)
    {
        if (_take == null)
        {
            _take = Moa(new GameObject("PipTake"), "Take", new[] { "take" }, new string[0], new string[0], "pivotl", "pivotr");
            tk2dSpriteAnimationFrame[] frames = _take.Animators[0].DefaultClip.frames;
            frames[4].triggerEvent = true;
            frames[8].triggerEvent = true;
            frames[8].eventInt = 1;
        }
        var take = SceneData.Child(parent, "CS_loc7_TakeSmall").AddComponent<CS_loc7_TakeSmall>();
        take.Take = _take;
        take.TakeSpr = thing;
        take.TakeObj = thing.transform;
        take.Item = item;
        take.TakeClickBubble = bubble;
        SceneData.OnClick(bubble).AddListener(take.Play);
        return take;
    }

    /// <summary>
    /// The spider on the upper level that trades five bug eyes for a pearl: its talk bubble, and
    /// the give bubble that a fifth bug eye taken turns on instead.
    /// </summary>
    private static SO_loc7_SpiderCtrl SpiderTrade()
    {
        SceneData.AddSceneStates("bugeye4", "bugeye5");
        var root = new GameObject("Spider");
        var ctrl = root.AddComponent<SO_loc7_SpiderCtrl>();
        ctrl.Spider = Moa(root, "SpiderAnims", new[] { "idle1", "idle2", "idle3", "throw1", "throw2", "swap", "angryidle", "ready", "attack" }, new[] { "bubble1" }, new string[0]);
        var speak = SceneData.Child(root, "CS_loc7_SpeakWithSpider").AddComponent<CS_loc7_SpeakWithSpider>();
        var give = SceneData.Child(root, "CS_loc7_GiveBugs").AddComponent<CS_loc7_GiveBugs>();
        speak.Spider = give.Spider = ctrl.Spider;
        speak.SpiderSpeakCB = Bubble(root, "SpiderSpeakCB", new Vector3(6.5f, UpY + 1.8f, -1f));
        speak.SpiderSpeakCB.Enabled = true;
        SceneData.OnClick(speak.SpiderSpeakCB).AddListener(speak.Play);
        speak.GiveBugsCB = give.GiveBugsCB = Bubble(root, "GiveBugsCB", new Vector3(8f, UpY + 1.8f, -1f));
        SceneData.OnClick(give.GiveBugsCB).AddListener(give.Play);
        return ctrl;
    }

    /// <summary>
    /// The five bug eyes on the ground between the leaf and the spider's game, each freed by its
    /// taps (the fifth peeps out by itself while Pip is near x 18.5) and taken by its bubble; each
    /// one taken checks the count for the spider's trade.
    /// </summary>
    private static SO_loc7_Misc BugEyes(CS_loc7_SpeakWithSpider spider)
    {
        var takes = new List<CS_loc7_TakeSmall>();
        var root1 = Holder("Bugeye1", 8f);
        var eye1 = root1.AddComponent<BugEye1Ctrl>();
        eye1.Bugeye1 = Moa(root1, "Anims", new[] { "open", "close" }, new string[0], new[] { "idle", "eye" });
        eye1.Bugeye1.Sprites[0].gameObject.SetActive(true);
        eye1.Bugeye1ClickArea = Area<ClickArea>(root1, "Bugeye1ClickArea", new Vector3(8f, LowY + 1.25f, -1f), 1.5f);
        SceneData.OnClick(eye1.Bugeye1ClickArea).AddListener(eye1.ThrowEye);
        eye1.Bugeye1EyeClickArea = Area<ClickArea>(root1, "Bugeye1EyeClickArea", new Vector3(8f, LowY + 2.25f, -1.5f), 1.5f);
        SceneData.OnClick(eye1.Bugeye1EyeClickArea).AddListener(eye1.GetEye);
        eye1.Bugeye1EyeClickArea.gameObject.SetActive(false);
        eye1.Bugeye1TakeEye = Bubble(root1, "Bugeye1TakeEye", new Vector3(9f, LowY + 2.5f, -1f));
        takes.Add(Take(root1, Eye(eye1.Bugeye1.Sprites[1]), InventoryController.InventoryItem.ItemTypes.Bugeye, eye1.Bugeye1TakeEye));

        var root2 = Holder("Bugeye2", 11f);
        var eye2 = root2.AddComponent<BugEye2Ctrl>();
        eye2.Bugeye2 = Moa(root2, "Anims", new[] { "open1", "open2" }, new string[0], new[] { "idle1", "idle2", "eye2" });
        eye2.Bugeye2.Sprites[0].gameObject.SetActive(true);
        eye2.Bugeye2ClickArea1 = Area<ClickArea>(root2, "Bugeye2ClickArea1", new Vector3(11f, LowY + 1.25f, -1f), 1.5f);
        SceneData.OnClick(eye2.Bugeye2ClickArea1).AddListener(eye2.Tap1);
        eye2.Bugeye2ClickArea2 = Area<ClickArea>(root2, "Bugeye2ClickArea2", new Vector3(11f, LowY + 1.25f, -1.5f), 1.5f);
        SceneData.OnClick(eye2.Bugeye2ClickArea2).AddListener(eye2.Tap2);
        eye2.Bugeye2ClickArea2.gameObject.SetActive(false);
        eye2.TakeBugeye2 = Bubble(root2, "TakeBugeye2", new Vector3(11f, LowY + 2.5f, -1f));
        takes.Add(Take(root2, Eye(eye2.Bugeye2.Sprites[2]), InventoryController.InventoryItem.ItemTypes.Bugeye, eye2.TakeBugeye2));

        var root3 = Holder("Bugeye3", 14f);
        var eye3 = root3.AddComponent<BugEye3Ctrl>();
        eye3.Bugeye3 = Moa(root3, "Anims", new[] { "step1", "step2", "step3" }, new string[0], new[] { "wait", "eye1", "eye2", "eye3" });
        eye3.Bugeye3.Sprites[0].gameObject.SetActive(true);
        eye3.Bugeye3ClickArea1 = Area<ClickArea>(root3, "Bugeye3ClickArea1", new Vector3(14f, LowY + 1.25f, -1f), 1.5f);
        SceneData.OnClick(eye3.Bugeye3ClickArea1).AddListener(eye3.Tap1);
        eye3.Bugeye3ClickArea2 = Area<ClickArea>(root3, "Bugeye3ClickArea2", new Vector3(14f, LowY + 1.25f, -1.5f), 1.5f);
        SceneData.OnClick(eye3.Bugeye3ClickArea2).AddListener(eye3.Tap2);
        eye3.Bugeye3ClickArea2.gameObject.SetActive(false);
        eye3.Bugeye3ClickArea3 = Area<ClickArea>(root3, "Bugeye3ClickArea3", new Vector3(14f, LowY + 1.25f, -2f), 1.5f);
        SceneData.OnClick(eye3.Bugeye3ClickArea3).AddListener(eye3.Tap3);
        eye3.Bugeye3ClickArea3.gameObject.SetActive(false);
        eye3.Bugeye3TakeEye = Bubble(root3, "Bugeye3TakeEye", new Vector3(14f, LowY + 2.5f, -1f));
        takes.Add(Take(root3, Eye(eye3.Bugeye3.Sprites[3]), InventoryController.InventoryItem.ItemTypes.Bugeye, eye3.Bugeye3TakeEye));

        var root5 = Holder("Bugeye5", 18.5f);
        var eye5 = root5.AddComponent<BugEye5Ctrl>();
        eye5.Bugeye5 = Moa(root5, "Anims", new[] { "step1", "step2", "step3" }, new string[0], new[] { "eye5" });
        eye5.Bugeye5TakeEye = Bubble(root5, "Bugeye5TakeEye", new Vector3(18.5f, LowY + 2.5f, -1f));
        takes.Add(Take(root5, eye5.Bugeye5.Sprites[0], InventoryController.InventoryItem.ItemTypes.Bugeye, eye5.Bugeye5TakeEye));

        var root4 = Holder("Bugeye4", 31f);
        var eye4 = root4.AddComponent<BugEye4Ctrl>();
        string[] steps = { "step1", "step2", "step3", "step4", "step5", "step6", "step7" };
        eye4.Bugeye4 = Moa(root4, "Anims", steps, new string[0], new[] { "eye4" });
        eye4.Bugeye4.Animators[0].gameObject.SetActive(true);
        eye4.Bugeye4ClickArea = Area<ClickArea>(root4, "Bugeye4ClickArea", new Vector3(31f, LowY + 1.25f, -1f), 1.5f);
        SceneData.OnClick(eye4.Bugeye4ClickArea).AddListener(eye4.Tap);
        eye4.Bugeye4TakeEye = Bubble(root4, "Bugeye4TakeEye", new Vector3(31f, LowY + 2.5f, -1f));
        takes.Add(Take(root4, Eye(eye4.Bugeye4.Sprites[0]), InventoryController.InventoryItem.ItemTypes.Bugeye, eye4.Bugeye4TakeEye));

        var misc = new GameObject("Misc").AddComponent<SO_loc7_Misc>();
        misc.BugeyesClickAreas = new[] { eye1.Bugeye1ClickArea.gameObject, eye2.Bugeye2ClickArea1.gameObject, eye3.Bugeye3ClickArea1.gameObject, eye4.Bugeye4ClickArea.gameObject };
        foreach (CS_loc7_TakeSmall take in takes)
        {
            UnityEvent taken = (UnityEvent)typeof(CS_loc7_TakeSmall).GetField("_onTakeEnd", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(take);
            taken.AddListener(spider.CheckBugsCount);
            taken.AddListener(misc.CheckBugeyes);
        }
        return misc;
    }

    /// <summary>
    /// Taking the energon: the earthquake (the energon's clips: its rise, the three spikes it
    /// gives, its fall that drops Pip to the ground), the upper level's floor off and the ground's
    /// on, and the elevator's local control that it refreshes: the elevator's poses as built, and a
    /// second tree pose, to location7_2, which the control offers once the energon is taken and Pip
    /// holds the hand (or has the space lamp).
    /// </summary>
    private static void Earthquake(SO_loc7_SpiderCtrl spider, SO_loc7_Misc misc, GameObject low, GameObject up)
    {
        SceneData.AddSceneStates("tentacle");
        CS_loc7_InputPearls input = Object.FindObjectOfType<CS_loc7_InputPearls>();
        MultiObjectAnimation take = ((CS_loc7_EnergonOut)input.EnergonOutCS).Take;
        var clips = new List<tk2dSpriteAnimator>(take.AddAnimators);
        foreach (string clip in new[] { "up1", "up2", "down", "Spike01", "Spike02", "Spike03", "Spike04", "Spike05" })
        {
            clips.Add(LocationScenes.Clip(take, clip, 15, tk2dSpriteAnimationClip.WrapMode.Once, clip.StartsWith("up") ? 7 : -1));
        }
        take.AddAnimators = clips.ToArray();
        take.Sprites = new[] { take.Sprites[0], Moa(take.gameObject, "Stop", new string[0], new string[0], new[] { "stop" }).Sprites[0] };

        var quake = new GameObject("CS_loc7_Earthquake").AddComponent<CS_loc7_Earthquake>();
        quake.Take = take;
        quake.CameraPosition = new Vector2(-2.9f, 3.4f);
        quake.CameraZoom = 1.5f;
        quake.Spider = spider.Spider;
        quake.SpiderCtrl = spider;
        quake.MiscCtrl = misc;
        quake.DisableObjects = new[] { up };
        quake.ActivateObjects = new[] { low };
        SceneData.OnClick(input.TakeEnergonCB).AddListener(quake.Play);

        ElevatorDisks disks = Object.FindObjectOfType<ElevatorDisks>();
        var local = quake.gameObject.AddComponent<ElevatorLocalCtrl>();
        quake.ElevatorLocCtrl = local;
        local.ElevatorCtrl = disks;
        local.Disks = disks.DisksInterfaceHandler.GetComponent<DisksCtrl>();
        local.TechOnLocal = local.TechOnGlobal = local.TechOn1 = local.TechOn2 = disks.TechOn;
        local.TreeOn1 = disks.TreeOn;
        RadioObjects buttons = disks.Button;
        var button = Area<ClickArea>(buttons.gameObject, "ca_tree2", buttons.Objects[0].transform.position, 1f);
        buttons.Objects.Add(button.gameObject);
        button.gameObject.SetActive(false);
        var departure = SceneData.Child(disks.gameObject, "Out_tree2").AddComponent<CS_com_EleavtorOut>();
        departure.Elevator = disks.Elevator;
        departure.Eye1 = disks.Eye1;
        departure.Button = buttons;
        departure.NextLocation = "location7_2";
        departure.CameraPosition = new Vector2(ElevatorX, -27.5f);
        SceneData.OnClick(button).AddListener(departure.Play);
        var prepare = SceneData.Child(disks.gameObject, "tree2On").AddComponent<CS_com_ElevatorPrepare>();
        prepare.Elevator = disks.Elevator;
        prepare.Eye1 = disks.Eye1;
        prepare.Button = buttons;
        prepare.ActivateButton = "ca_tree2";
        prepare.CameraPosition = new Vector2(ElevatorX, -27.5f);
        local.TreeOn2 = prepare.gameObject;
    }

    private static GameObject Holder(string name, float x)
    {
        var root = new GameObject(name);
        root.transform.position = new Vector3(x, LowY + 0.5f, 0f);
        return root;
    }

    /// <summary>A thrown eye: a body the throw pushes.</summary>
    private static tk2dSprite Eye(tk2dSprite eye)
    {
        eye.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        return eye;
    }

    /// <summary>The spider's game on the ground; its bubble starts the first tap.</summary>
    private static void SpiderGame()
    {
        GameObject scenery = GameObject.Find("Game4");
        scenery.transform.position += new Vector3(0f, -3f, 0f);
        var tap1 = scenery.GetComponentInChildren<CS_loc7_game4_tap1>();
        tap1.Tap1CB = Bubble(scenery, "Tap1CB", new Vector3(27.5f, LowY + 2f, -1f));
        tap1.Tap1CB.Enabled = true;
        SceneData.OnClick(tap1.Tap1CB).AddListener(tap1.Play);
    }

    /// <summary>
    /// The third pearl game on the ground: six holes with plungers, the eye that looks in from one
    /// (the fly seen inside moves on to its next idle), and the third hole, which catches the fly
    /// once it idles in "idle4". A look-in locks Pip; a plunger's bubble then lets the eye out.
    /// </summary>
    private static void HolesGame(GameObject low)
    {
        var root = new GameObject("Game3");
        var game = root.AddComponent<GameCtrl3>();
        string[] eyes = { "eyes1", "eyes2", "eyes3", "eyes4", "eyes5", "eyes6" };
        game.Gam3 = Moa(root, "Gam3", eyes, new[] { "face", "face2", "faceuse", "in", "outpearl", "tree", "outempty" }, new[] { "vantus3" });
        game.Gam3.Sprites[0].gameObject.SetActive(true);
        string[] looks = { "see2in1", "see2loop1", "see1in2", "see1loop2", "see2in4", "see2loop4", "see1in5", "see1loop5", "see2in6", "see2loop6", "see1_out_2", "see1_out_5", "see2_out_1", "see2_out_4", "see2_out_6" };
        game.See = Moa(root, "See", looks, new string[0], new string[0]);
        game.Fly = Moa(root, "Fly", new[] { "idle1", "idle2", "idle3", "idle4", "flygo", "getfly" }, new string[0], new string[0]);
        game.Fly.transform.position = new Vector3(HoleX + 5f, LowY + 4f, 0f);
        GameObject floorGame = SceneData.Child(root, "FloorGame3");
        floorGame.SetActive(false);

        var seeOut = SceneData.Child(root, "CS_loc7_game3_SeeOut").AddComponent<CS_loc7_game3_SeeOut>();
        seeOut.Gam3 = game.Gam3;
        seeOut.See = game.See;
        seeOut.Fly = game.Fly;
        seeOut.FloorGame3 = floorGame;
        seeOut.FloorWhole = low;
        var seeIn3 = SceneData.Child(root, "CS_loc7_game3_SeeIn3").AddComponent<CS_loc7_game3_SeeIn3>();
        seeIn3.Gam3 = game.Gam3;
        seeIn3.See = game.See;
        seeIn3.Fly = game.Fly;
        seeIn3.SeeOut = seeOut;
        seeIn3.PlayPosition = HoleX + 2f * HoleStep - 1.5f;
        seeIn3.PlayDirection = Directions.RIGHT;

        // Per hole: the look it plays and the fly's idle it moves on (idle3 to idle4 from the second).
        string[] ifIdle = { "idle1", "idle3", "", "idle4", "idle2", "idle3" };
        string[] toIdle = { "idle2", "idle4", "", "idle3", "idle3", "idle1" };
        var bubbles = new ClickBubble[6];
        var seeIns = new List<CS_loc7_game3_SeeIn>();
        for (int i = 0; i < 6; i++)
        {
            float x = HoleX + i * HoleStep;
            bubbles[i] = Bubble(root, "Vantus" + (i + 1), new Vector3(x, LowY + 1.7f, -1f));
            bubbles[i].Enabled = true;
            SceneData.OnClick(bubbles[i]).AddListener((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), game, "TapVantus" + (i + 1)));
            if (i == 2)
            {
                SceneData.OnClick(bubbles[i]).AddListener(seeIn3.Play);
                continue;
            }
            var seeIn = SceneData.Child(root, "CS_loc7_game3_SeeIn" + (i + 1)).AddComponent<CS_loc7_game3_SeeIn>();
            seeIn.Gam3 = game.Gam3;
            seeIn.See = game.See;
            seeIn.Fly = game.Fly;
            seeIn.FloorGame3 = floorGame;
            seeIn.FloorWhole = low;
            seeIn.SeeOut = seeOut;
            string look = (i % 3 == 1 ? "see1" : "see2");
            seeIn.SeeInAnim = look + "in" + (i + 1);
            seeIn.SeeInLoopAnim = look + "loop" + (i + 1);
            seeIn.EyesAnim = eyes[i];
            seeIn.IfIdle = ifIdle[i];
            seeIn.ToIdle = toIdle[i];
            seeIn.StartIdlePos = new Vector2(i, 0f);
            seeIn.NextIdlePos = new Vector2(i + 1, 0.5f);
            seeIn.VantusClickBubble = bubbles[i];
            seeIn.PlayPosition = x - 1.5f;
            seeIn.PlayDirection = Directions.RIGHT;
            SceneData.OnClick(bubbles[i]).AddListener(seeIn.Play);
            seeIns.Add(seeIn);
        }
        game.Gam3Vantus = bubbles;
        game.SeeIn = seeIns.ToArray();
        seeIn3.Gam3Vantus = bubbles;
        seeOut.Gam3ClickBubbles = bubbles;
    }

    /// <summary>The pearl machine on the upper level: its bubbles above Pip's head, the quest bubble wired to the slots' show.</summary>
    private static void Machine()
    {
        CS_loc7_InputPearls input = Object.FindObjectOfType<CS_loc7_InputPearls>();
        Place(input.InputCB, new Vector3(-3f, UpY + 1.8f, -1f));
        Place(input.QuestCB, new Vector3(-1f, UpY + 1.8f, -1f));
        Place(input.TakeEnergonCB, new Vector3(-5f, UpY + 2.5f, -1f));
        SceneData.OnClick(input.QuestCB).AddListener(input.InputCtrl.Quest);
    }

    /// <summary>The sprout's fruit bubble wired to taking it, and the spiky plant's bubble over the ground by it.</summary>
    private static void SproutAndPlant()
    {
        SO_loc7_RostokNamotka sprout = Object.FindObjectOfType<SO_loc7_RostokNamotka>();
        var take = SceneData.Child(sprout.gameObject, "CS_loc7_TakeFruit").AddComponent<CS_loc7_TakeFruit>();
        take.RostokAnims = sprout.RostokAnims;
        take.RostokAnims.AddAnimators = Add(take.RostokAnims.AddAnimators, LocationScenes.Clip(take.RostokAnims, "eatfruit", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1));
        take.RostokAnims.Objects = new[] { SceneData.Child(take.RostokAnims.gameObject, "fruit") };
        take.TakeFruitClickBubble = Place(sprout.TakeFruitClickBubble, new Vector3(76f, LowY + 1.8f, -1f));
        SceneData.OnClick(sprout.TakeFruitClickBubble).AddListener(take.Play);

        CS_loc7_EatShipastik eat = Object.FindObjectOfType<CS_loc7_EatShipastik>();
        eat.EatClickBubble.transform.position = new Vector3(71f, LowY + 2.5f, -1f);
    }

    /// <summary>
    /// location7_2: the ground with the elevator (its lamps lit as the story leaves them), and the
    /// king by the box right of it (his give's clips with their events): his
    /// bubbles (offered by his control: the quest, or giving the energon, or with a weapon killing
    /// him; eating him once he is scared), each walking Pip to him and playing its cutscene; his
    /// fright at a Pip of seven spikes; the world's tint kept after the astral view.
    /// </summary>
    private static void Location7_2(GameObject enter)
    {
        SceneData.AddSceneStates("give", "kill", "scared");
        CS_loc7_Arrive arrive = enter.GetComponent<Enter_Location7_2>().Arrive;
        Ground(arrive);
        // No glide here: the view starts on the elevator.
        arrive.CameraPosition = new Vector2(ElevatorX, -27.5f);
        Object.FindObjectOfType<FollowingCamera>().transform.position = new Vector3(ElevatorX, -27.5f, -500f);
        new GameObject("FadingCtrl").AddComponent<SO_loc7_2_FadingCtrl>();
        // The elevator's lamps: the levels graph's tree pose brings Pip here only once the energon
        // is stolen, so the story has lit fun1, snow (location4), tech (location5) and tree
        // (location6); disco, lit in location3, is one nothing in the code puts out, and it takes
        // the party pose back to location4.
        DisksCtrl lamps = Object.FindObjectOfType<ElevatorDisks>().DisksInterfaceHandler.GetComponent<DisksCtrl>();
        foreach (string lamp in new[] { "fun1", "disco", "snow", "tech", "tree" })
        {
            System.Array.Find(lamps.Lamps.Sprites, l => l.name == lamp).gameObject.SetActive(true);
        }

        var root = new GameObject("King");
        var king = root.AddComponent<SO_loc7_2_KingCtrl>();
        king.King = Moa(root, "KingAnims", new[] { "idle", "up", "bad_idle", "get", "getloop", "pip_bad", "pip_shot1", "pip_shot2", "pip_eat" }, new[] { "give", "energonin", "blacked", "rotaway", "firein", "fire" }, new string[0]);
        // The give's two clips are preloaded atlas movies.
        king.King.Animators[3].gameObject.AddComponent<AtlasMoviePreloaded>();
        king.King.AddAnimators[0].gameObject.AddComponent<AtlasMoviePreloaded>();
        // The give's events: on "give" the king has the energon and Pip is free again; on "get" the
        // rope shows (event 1), then the box slides into his hands.
        king.King.AddAnimators[0].DefaultClip.frames[10].triggerEvent = true;
        tk2dSpriteAnimationFrame[] get = king.King.Animators[3].DefaultClip.frames;
        get[5].triggerEvent = true;
        get[5].eventInt = 1;
        get[10].triggerEvent = true;
        king.Misc = Moa(root, "Misc", new string[0], new[] { "energon" }, new[] { "box", "rope", "boxinside" });
        king.Misc.Sprites[0].gameObject.SetActive(true);
        king.Misc.Sprites[0].transform.localPosition = new Vector3(-0.55f, -25.6f, 0f);
        king.Bubbles = root.AddComponent<RadioBubbles>();
        string[] names = { "CB_Quest", "CB_GiveSingle", "CB_Give", "CB_Kill", "CB_KillAfraid", "CB_Eat", "CB_EatSingle" };
        for (int i = 0; i < names.Length; i++)
        {
            king.Bubbles.Bubbles.Add(Bubble(root, names[i], new Vector3(-2f + (i % 2) * 1.6f, LowY + 2f, -1f)));
        }
        king.KingScared = SceneData.Child(root, "CS_loc7_2_KingScared").AddComponent<CS_loc7_2_KingScared>();
        king.KingScared.King = king.King;
        king.KingScared.Misc = king.Misc;
        king.KingScared.Bubbles = king.Bubbles;
        king.KingScared.KingCtrl = king;
        var give = SceneData.Child(root, "CS_loc7_2_GiveEnergon").AddComponent<CS_loc7_2_GiveEnergon>();
        give.King = king.King;
        give.Misc = king.Misc;
        give.Bubbles = king.Bubbles;
        give.KingCtrl = king;
        var kill = SceneData.Child(root, "CS_loc7_2_KingKill").AddComponent<CS_loc7_2_KingKill>();
        kill.King = king.King;
        kill.Misc = king.Misc;
        kill.Bubbles = king.Bubbles;
        var killAfraid = SceneData.Child(root, "CS_loc7_2_KingKillAfraid").AddComponent<CS_loc7_2_KingKillAfraid>();
        killAfraid.King = king.King;
        killAfraid.Misc = king.Misc;
        killAfraid.Bubbles = king.Bubbles;
        var eat = SceneData.Child(root, "CS_loc7_2_EatKing").AddComponent<CS_loc7_2_EatKing>();
        eat.King = king.King;
        eat.Bubbles = king.Bubbles;
        CutsceneBase[] plays = { null, give, give, kill, killAfraid, eat, eat };
        for (int i = 0; i < plays.Length; i++)
        {
            CutsceneBase cutscene = plays[i];
            if (cutscene == null)
            {
                continue;
            }
            cutscene.PlayPosition = -3f;
            cutscene.PlayDirection = Directions.RIGHT;
            cutscene.CameraPosition = new Vector2(0f, LowY + 2.5f);
            cutscene.CameraZoom = 1.5f;
            SceneData.OnClick(king.Bubbles.Bubbles[i]).AddListener(cutscene.MoveToPlay);
        }
        king.KingScared.CameraPosition = new Vector2(0f, LowY + 2.5f);
        king.KingScared.CameraZoom = 1.5f;
    }

    /// <summary>A floor: a tap zone tagged Floor about Pip's feet from left to right, its walk range.</summary>
    private static GameObject Floor(string name, float left, float right, float pipY, Vector2 clamp)
    {
        var floor = new GameObject(name);
        floor.tag = "Floor";
        floor.transform.position = new Vector3((left + right) / 2f, pipY - 0.5f, -0.5f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(right - left, 3f);
        floor.AddComponent<FloorArea>().Clamp = clamp;
        return floor;
    }

    /// <summary>Moves the camera's view borders (made by the puzzles' data) to the level's.</summary>
    private static void Borders(FollowingCamera camera, float left, float right, float bottom, float top)
    {
        camera.LeftBorder.position = new Vector3(left, 0f, 0f);
        camera.RightBorder.position = new Vector3(right, 0f, 0f);
        camera.BottomBorder.position = new Vector3(0f, bottom, 0f);
        camera.TopBorder.position = new Vector3(0f, top, 0f);
        camera.ToughLeftBorder.position = new Vector3(left - 2f, 0f, 0f);
        camera.ToughRightBorder.position = new Vector3(right + 2f, 0f, 0f);
        camera.ToughBottomBorder.position = new Vector3(0f, bottom - 2f, 0f);
        camera.ToughTopBorder.position = new Vector3(0f, top + 2f, 0f);
        camera.LevelBorders = new Vector4(left - 2f, bottom - 2f, right + 2f, top + 2f);
    }

    /// <summary>A click bubble at that place with its collider, tapped from anywhere.</summary>
    private static ClickBubble Bubble(GameObject parent, string name, Vector3 position)
    {
        GameObject go = SceneData.Child(parent, name);
        return Place(go.AddComponent<ClickBubble>(), position);
    }

    private static ClickBubble Place(ClickBubble bubble, Vector3 position)
    {
        bubble.transform.position = position;
        if (bubble.GetComponent<BoxCollider2D>() == null)
        {
            bubble.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        }
        bubble.AnyDistance = true;
        return bubble;
    }

    private static T Area<T>(GameObject parent, string name, Vector3 position, float size) where T : Component
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go.AddComponent<T>();
    }

    /// <summary>A MultiObjectAnimation with its main and additional animators (blank clips, half a second; idles and loops loop), sprites and objects, all hidden.</summary>
    private static MultiObjectAnimation Moa(GameObject parent, string name, string[] main, string[] additional, string[] sprites, params string[] objects)
    {
        var moa = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        moa.Animators = System.Array.ConvertAll(main, clip => LocationScenes.Clip(moa, clip, 15, Wrap(clip), -1));
        moa.AddAnimators = System.Array.ConvertAll(additional, clip => LocationScenes.Clip(moa, clip, 15, Wrap(clip), -1));
        moa.Sprites = System.Array.ConvertAll(sprites, sprite =>
        {
            GameObject go = SceneData.Child(moa.gameObject, sprite);
            go.SetActive(false);
            return go.AddComponent<tk2dSprite>();
        });
        moa.Objects = System.Array.ConvertAll(objects, obj => SceneData.Child(moa.gameObject, obj));
        foreach (Transform part in moa.gameObject.GetComponentsInChildren<Transform>(true))
        {
            part.localPosition = Vector3.zero;
        }
        return moa;
    }

    private static tk2dSpriteAnimationClip.WrapMode Wrap(string clip)
    {
        return clip.StartsWith("idle") || clip.Contains("loop") || clip.StartsWith("face") && clip != "faceuse" ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
    }

    private static tk2dSpriteAnimator[] Add(tk2dSpriteAnimator[] first, tk2dSpriteAnimator more)
    {
        return Location1Cutscenes.Add(first, new[] { more });
    }
}
