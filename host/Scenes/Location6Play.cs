using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// location6 and location6_2 (the same place, the second in the rain) played by taps, as their
/// scene files hold them. The elevator's cab between x 40.5 and 58.5 (the arrival's camera at
/// (49.5, -1.5); the start buttons at (51, -3), in the view the camera keeps inside), Pip in it
/// where the arrival leaves him, the floor from x -65 to 64 (taps up to
/// y 0 walk him), the camera's outside borders (its top at y 4), the cab's exit (Pip walks out right) and entry (CS_loc6_EleEnter and
/// CS_loc6_EleExit serve both scenes; the enter area is turned on at the start when Pip stands
/// left of x 40), and the scene states their scripts read. location6: the hermit at x -59 whose talk gives the forest lamp, the lamp's plug
/// in the cab (the tree lamp lit), whose tree pose launches to location7 (in the public demo, the
/// forest pose's own prepare and cancel cutscenes instead, whose start button ca_arctic ends the
/// demo: CS_loc6_Pax, back to scene 0 on a key), and the second arrival. The elevator's lamps are those the story has found on the way here (fun1, location3's disco, the snow
/// lamp of location4 and the tech lamp plugged in location5; location6_2, reached after
/// location7, the tree lamp too). Call it after the location's puzzles
/// and intro are built.
/// </summary>
public static class Location6Play
{
    /// <summary>Where the arrival leaves Pip: in the cab, facing right.</summary>
    public static readonly Vector3 PipPlace = new Vector3(49.5f, -3.9f, 0f);

    public static void Build(string name, GameObject enter)
    {
        SceneEventsManager events = Object.FindObjectOfType<SceneEventsManager>();
        foreach (string state in new[] { "fruit", "nerd1shock", "nerd2shock", "energon", "afraid", "hit", "kill" })
        {
            if (!events.Events.Contains(state))
            {
                events.Events.Add(state);
                events.EventStates.Add(false);
            }
        }
        Pip pip = Object.FindObjectOfType<Pip>();
        pip.transform.position = PipPlace;
        pip.Direction = Directions.RIGHT;
        Location5Play.AddClip(pip.SpriteAnimator, "Speak2", 24);
        Location5Play.AddClip(pip.SpriteAnimator, "Speak", 24);
        var floor = new GameObject("Floor");
        floor.tag = "Floor";
        floor.transform.position = new Vector3(-0.5f, -3f, 0f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(134f, 6f);
        floor.AddComponent<FloorArea>().Clamp = new Vector2(-65f, 64f);
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { floor };

        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        camera.transform.position = new Vector3(49.5f, -1.5f, -500f);
        camera.ComebackSpeed = 1f;
        camera.TopBorder.position = new Vector3(0f, 4f, 0f);
        camera.LeftBorder.position = new Vector3(40.5f, 0f, 0f);
        camera.RightBorder.position = new Vector3(58.5f, 0f, 0f);
        camera.ToughLeftBorder.position = new Vector3(-68.7f, 0f, 0f);
        camera.ToughRightBorder.position = new Vector3(67.1f, 0f, 0f);
        camera.LevelBorders = new Vector4(-68.7f, -10f, 67.1f, 10f);

        ElevatorDisks elevator = Object.FindObjectOfType<ElevatorDisks>();
        elevator.transform.position = new Vector3(49.5f, -2.5f, 0f);
        elevator.Button.transform.position += new Vector3(-1.5f, 1f, 0f);
        foreach (CutsceneBase cutscene in elevator.gameObject.GetComponentsInChildren<CutsceneBase>(true))
        {
            cutscene.CameraPosition = new Vector2(49.5f, -1.5f);
        }
        System.Array.Find(elevator.Elevator.Objects, o => o.name == "ElevatorAstral").AddComponent<Animator>();
        DisksCtrl disks = elevator.DisksInterfaceHandler.GetComponent<DisksCtrl>();
        disks.LampsAstral = SceneData.Child(disks.gameObject, "LampsAstral").AddComponent<MultiObjectAnimation>();
        disks.LampsAstral.Sprites = System.Array.ConvertAll(new[] { "fun1", "tech", "snow", "tree" }, lamp => Location5Play.Sprite(disks.LampsAstral.gameObject, lamp));
        disks.LampsAstral.Objects = new GameObject[0];
        disks.Lamps.AddAnimators = disks.LampsAstral.AddAnimators = new tk2dSpriteAnimator[0];
        disks.Lamps.Objects = new GameObject[0];
        SceneData.Light(disks, "fun1", "disco", "tech", "snow");
        var story = disks.gameObject.AddComponent<StoryLamps>();
        story.Lamps = disks.Lamps;
        story.AstralLamps = disks.LampsAstral;

        LevelsGraph(elevator);
        GameObject block = SceneData.Child(elevator.gameObject, "EleBlock");
        block.SetActive(false);
        ClickBubble plugForest = Location5Play.Bubble(elevator.gameObject, "PlugForestClickBubble", new Vector3(46f, -1f, -1f));
        ClickBubble plugSpace = Location5Play.Bubble(elevator.gameObject, "PlugSpaceLamp", new Vector3(53f, -1f, -1f));
        Cab(enter, elevator, camera, block, plugForest, plugSpace);
        // The second arrival (both scenes' entries play it on a return) reads the elevator's
        // "sleep" animation.
        var animators = new List<tk2dSpriteAnimator>(elevator.Elevator.Animators);
        animators.Add(Clip(elevator.Elevator, "sleep", true));
        elevator.Elevator.Animators = animators.ToArray();
        var second = SceneData.Child(enter, "ArriveSecond").AddComponent<CS_loc6_ArriveSecond>();
        second.Elevator = elevator.Elevator;
        second.Eye1 = elevator.Eye1;
        second.DisksController = elevator;
        second.EleBlock = block;
        second.ColliderSmall = elevator.MobileCollider;
        second.ColliderBig = elevator.BigDisk;
        second.PlugSpaceLamp = plugSpace;
        second.CameraPosition = new Vector2(49.5f, -1.5f);
        if (name == "location6")
        {
            CS_loc6_Arrive arrive = enter.GetComponent<Enter_Location6>().Arrive;
            arrive.EleBlock = block;
            arrive.ColliderSmall = elevator.MobileCollider;
            arrive.ColliderBig = elevator.BigDisk;
            enter.GetComponent<Enter_Location6>().ArriveSecond = second;
            second.Misc = arrive.Misc;
            arrive.Outs = Hermit(disks, elevator, plugForest);
            // The full game's tree pose launches to location7 (the elevator's own tree cutscenes);
            // only the public demo ends here.
            if (Resources.Load<Settings>("Settings").PublicDemo)
            {
                DemoEnd(elevator);
            }
            second.Worm = arrive.Worm = Ambience(arrive.Outs, second);
        }
        else
        {
            CS_loc6_2_Arrive arrive = enter.GetComponent<Enter_Location6_2>().Arrive;
            arrive.EleBlock = block;
            arrive.ColliderSmall = elevator.MobileCollider;
            arrive.ColliderBig = elevator.BigDisk;
            arrive.PlugSpaceLamp = plugSpace;
            enter.GetComponent<Enter_Location6_2>().ArriveSecond = second;
            second.Misc = arrive.Misc;
            arrive.Outs = Rain(enter);
        }
    }

    /// <summary>
    /// location6_2's story, in the rain: the hermit at (-59.25, 3) and his bubbles (a radio set of
    /// them, the kill's right of the others; those the items held allow are on): the energon given for his hand
    /// (CS_loc6_GiveEnergon, which sets the "energon" state his controller reads), the wrench that
    /// opens his energon box, the hit, the kill and the hand taken; the nerd on the roof at x -7.5
    /// (his talk, then the roar that scares him off and leaves the wrench's bubble, which no cutscene
    /// of the code answers, nor the hermit's quest bubble), the guru who appears once Pip, with the
    /// hand, passes x 38 (or on a tap on his bubble), the thunder, and the rick at x 20 who waves at
    /// a Pip close by (or shies from one with seven spikes).
    /// </summary>
    private static MultiObjectAnimation Rain(GameObject enter)
    {
        var root = new GameObject("Rain");
        var outs = SceneData.Child(root, "Outs").AddComponent<MultiObjectAnimation>();
        outs.transform.position = new Vector3(-59.25f, 3f, 0f);
        outs.Animators = new[] { Clip(outs, "idle", true), Clip(outs, "laugh", true), Clip(outs, "hited", false), Clip(outs, "energon", false), Clip(outs, "loop", true), Clip(outs, "change", false), Clip(outs, "dead", false) };
        tk2dSpriteAnimator take = Clip(outs, "takehand", false);
        take.GetComponent<tk2dSpriteAnimation>().clips[0].frames[12].triggerEvent = true;
        outs.AddAnimators = new[] { Clip(outs, "stakan", true), Clip(outs, "stars", true), Clip(outs, "key", false), Clip(outs, "wait", true), Clip(outs, "hit", false), Clip(outs, "ghost1", false), Clip(outs, "ghost2", false), Clip(outs, "pipgun", false), Clip(outs, "kill", false), take };
        outs.Sprites = new[] { Location5Play.Sprite(outs.gameObject, "ash"), Location5Play.Sprite(outs.gameObject, "hitedspr"), Location5Play.Sprite(outs.gameObject, "hand", true) };
        outs.Objects = new GameObject[0];
        var bubbles = root.AddComponent<RadioBubbles>();
        var ctrl = root.AddComponent<SO_loc6_2_OutsCtrl>();
        ctrl.Outs = outs;
        ctrl.Bubbles = bubbles;
        var give = SceneData.Child(root, "CS_loc6_2_OutsGiveEnergon").AddComponent<CS_loc6_2_OutsGiveEnergon>();
        give.OutsCtrl = ctrl;
        var wrench = SceneData.Child(root, "CS_loc6_2_OutsWrech").AddComponent<CS_loc6_2_OutsWrech>();
        var hit = SceneData.Child(root, "CS_loc6_2_OutsHit").AddComponent<CS_loc6_2_OutsHit>();
        var kill = SceneData.Child(root, "CS_loc6_2_OutsKill").AddComponent<CS_loc6_2_OutsKill>();
        var hand = SceneData.Child(root, "CS_loc6_2_TakeHand").AddComponent<CS_loc6_2_TakeHand>();
        give.Outs = wrench.Outs = hit.Outs = kill.Outs = hand.Outs = outs;
        give.Bubbles = wrench.Bubbles = hit.Bubbles = kill.Bubbles = hand.Bubbles = bubbles;
        // The exchange that sets the "energon" state the hermit's controller and kill read;
        // CS_loc6_2_OutsGiveEnergon, its copy without that state, stands unstarted.
        var energon = SceneData.Child(root, "CS_loc6_GiveEnergon").AddComponent<CS_loc6_GiveEnergon>();
        energon.Outs = outs;
        energon.Bubbels = bubbles;
        Triggers(outs.Animators[5], 4);
        string[] names = { "CB_Quest", "CB_Energon", "CB_Energon2", "CB_Kill2", "CB_Wrench", "CB_Kill", "CB_Hit", "CB_TakeHand" };
        UnityEngine.Events.UnityAction[] plays = { null, energon.MoveToPlay, energon.MoveToPlay, kill.MoveToPlay, wrench.MoveToPlay, kill.MoveToPlay, hit.MoveToPlay, hand.MoveToPlay };
        foreach (CutsceneBase cutscene in new CutsceneBase[] { give, energon, wrench, hit, kill, hand })
        {
            cutscene.PlayPosition = -56f;
            cutscene.PlayDirection = Directions.LEFT;
            cutscene.CameraPosition = new Vector2(-57f, 1.5f);
        }
        for (int i = 0; i < names.Length; i++)
        {
            ClickBubble bubble = Location5Play.Bubble(root, names[i], new Vector3(names[i].StartsWith("CB_Kill") ? -56.5f : -58f, 2.5f, -1f - 0.01f * i));
            bubbles.Bubbles.Add(bubble);
            // The wrench's choices come while the scene stays in action mode (CS_loc6_2_OutsWrech).
            bubble.ShowInCutscene = names[i] == "CB_Kill" || names[i] == "CB_Hit";
            if (plays[i] != null)
            {
                SceneData.OnClick(bubble, typeof(ClickBubble)).AddListener(plays[i]);
            }
        }

        var nerd = SceneData.Child(root, "Nerd").AddComponent<MultiObjectAnimation>();
        nerd.transform.position = new Vector3(-7.5f, 1f, 0f);
        nerd.Animators = new[] { Clip(nerd, "idle", true), Clip(nerd, "hit", false), Clip(nerd, "afraid", false), Clip(nerd, "run", true) };
        nerd.Animators[1].GetComponent<tk2dSpriteAnimation>().clips[0].frames[6].triggerEvent = true;
        nerd.AddAnimators = new[] { Clip(nerd, "fire", true), Clip(nerd, "react", false), Clip(nerd, "worm", true) };
        nerd.Sprites = new[] { Location5Play.Sprite(nerd.gameObject, "key") };
        nerd.Objects = new GameObject[0];
        root.AddComponent<SO_loc6_2_NerdCtrl>().Nerd = nerd;
        var speak = SceneData.Child(root, "CS_loc6_2_NerdSpeak").AddComponent<CS_loc6_2_NerdSpeak>();
        var roar = SceneData.Child(root, "CS_loc6_2_NerdRoar").AddComponent<CS_loc6_2_NerdRoar>();
        speak.Nerd = roar.Nerd = nerd;
        speak.PlayPosition = roar.PlayPosition = -5f;
        speak.PlayDirection = roar.PlayDirection = Directions.LEFT;
        speak.CameraPosition = roar.CameraPosition = new Vector2(-7.5f, 0f);
        speak.NerdSpeakCB = Location5Play.Bubble(root, "NerdSpeakCB", new Vector3(-7.5f, 2.5f, -1f));
        speak.NerdSpeakCB.Enabled = true;
        speak.NerdRoarCB = roar.NerdRoarCB = Location5Play.Bubble(root, "NerdRoarCB", new Vector3(-7.5f, 2.5f, -1.1f));
        roar.GetWrenchCB = Location5Play.Bubble(root, "GetWrenchCB", new Vector3(-8.5f, 0.5f, -1f));
        // The wrench the roared-off nerd leaves: its bubble starts Pip's pick-up, whose end has the
        // hermit's controller offer the wrench (its bubbles follow the inventory only when called).
        tk2dSprite wrenchSprite = Location5Play.Sprite(root, "wrench", true);
        wrenchSprite.transform.position = new Vector3(-8.5f, -3.5f, 0f);
        Location7Play.TakeEnd(Location7Play.Take(root, wrenchSprite, InventoryController.InventoryItem.ItemTypes.Wrench, roar.GetWrenchCB)).AddListener(ctrl.UpdateBubbles);
        SceneData.OnClick(speak.NerdSpeakCB, typeof(ClickBubble)).AddListener(speak.MoveToPlay);
        SceneData.OnClick(roar.NerdRoarCB, typeof(ClickBubble)).AddListener(roar.MoveToPlay);

        var guru = SceneData.Child(root, "CS_loc6_2_GuruSpeak").AddComponent<CS_loc6_2_GuruSpeak>();
        guru.CameraPosition = new Vector2(42f, 0f);
        guru.Guru = SceneData.Child(root, "Guru").AddComponent<MultiObjectAnimation>();
        guru.Guru.transform.position = new Vector3(42f, 1f, 0f);
        guru.Guru.Animators = new[] { Clip(guru.Guru, "GuruAppear", false), Clip(guru.Guru, "GuruWave", true), Clip(guru.Guru, "GuruSpeak", false), Clip(guru.Guru, "GuruDisappear", false) };
        guru.Guru.Animators[2].GetComponent<tk2dSpriteAnimation>().clips[0].frames[6].triggerEvent = true;
        guru.Guru.AddAnimators = new[] { Clip(guru.Guru, "Bubble", false) };
        guru.Guru.Sprites = new tk2dSprite[0];
        guru.Guru.Objects = new GameObject[0];
        guru.GuruSpeakCB = Location5Play.Bubble(root, "GuruSpeakCB", new Vector3(42f, 2.5f, -1f));
        guru.GuruSpeakCB.Enabled = true;
        SceneData.OnClick(guru.GuruSpeakCB, typeof(ClickBubble)).AddListener(guru.Play);
        var wait = root.AddComponent<SO_loc6_2_GuruWait>();
        wait.GuruSpeakCB = guru.GuruSpeakCB;
        wait.GuruSpeakCS = guru;

        var thunder = root.AddComponent<SO_loc6_2_ThunderCtrl>();
        thunder.Thunder = SceneData.Child(root, "Thunder").AddComponent<MultiObjectAnimation>();
        thunder.Thunder.Animators = new tk2dSpriteAnimator[0];
        thunder.Thunder.AddAnimators = new[] { Clip(thunder.Thunder, "thunder1", false), Clip(thunder.Thunder, "thunder2", false) };
        thunder.Thunder.Sprites = new[] { Location5Play.Sprite(thunder.Thunder.gameObject, "flash") };
        thunder.Thunder.Objects = new GameObject[0];
        thunder.WaitRange = new Vector2(8f, 16f);
        thunder.Anims = new[] { "thunder1", "thunder2" };
        thunder.Sfx = new[] { "thunder" };
        var rick = root.AddComponent<SO_loc6_2_RickCtrl>();
        rick.Rick = SceneData.Child(root, "Rick").AddComponent<MultiObjectAnimation>();
        rick.Rick.transform.position = new Vector3(20f, -2f, 0f);
        rick.Rick.Animators = System.Array.ConvertAll(new[] { "idle", "wave_in", "wave_loop", "wave_toidle", "scared_in", "scared_loop", "scared_toidle" }, clip => Clip(rick.Rick, clip, clip == "idle" || clip.EndsWith("_loop")));
        rick.Rick.AddAnimators = new tk2dSpriteAnimator[0];
        rick.Rick.Sprites = new tk2dSprite[0];
        rick.Rick.Objects = new GameObject[0];
        root.AddComponent<SO_loc6_RainCtrl>();
        root.AddComponent<SO_loc6_2_optimisation>();
        return outs;
    }

    /// <summary>
    /// The cab's exit and entry: the exit area by the door walks Pip out to x 60 and plays the
    /// exit; the enter area (off while Pip is inside) plays the entry, which walks him in. The
    /// disks' colliders are the ones turned on inside.
    /// </summary>
    private static void Cab(GameObject enter, ElevatorDisks elevator, FollowingCamera camera, GameObject block, ClickBubble plugForest, ClickBubble plugSpace)
    {
        var exit = SceneData.Child(enter, "CS_loc6_EleExit").AddComponent<CS_loc6_EleExit>();
        var entry = SceneData.Child(enter, "CS_loc6_EleEnter").AddComponent<CS_loc6_EleEnter>();
        exit.PlayPosition = 60f;
        exit.PlayDirection = Directions.RIGHT;
        entry.PlayPosition = PipPlace.x;
        entry.PlayDirection = Directions.RIGHT;
        ClickArea enterArea = Location5Play.Area(elevator.gameObject, "EnterElevatorClickArea", new Vector3(53.5f, -3.5f, -1f), 1f);
        enterArea.gameObject.SetActive(false);
        ClickArea exitArea = Location5Play.Area(elevator.gameObject, "ExitElevatorClickArea", new Vector3(54.5f, -3.5f, -1f), 1f);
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
        exit.PlugForestClickBubble = entry.PlugForestClickBubble = plugForest;
        exit.PlugSpaceLamp = entry.PlugSpaceLamp = plugSpace;
        new GameObject("PipGroundCtrl").AddComponent<SO_loc6_PipGroundCtrl>().ElevatorEnterCA = enterArea.gameObject;
    }

    /// <summary>
    /// The hermit at (-59.25, 3): his talk's clips (speak, the lamp's give-out, his idle loop; Pip's
    /// and his bubbles, the bubble's pivot), the talk bubble (Pip walks to x -56), and the forest
    /// lamp's plug in the cab, wired to CS_loc6_PlugToForest (the lamp put in by the toforest clip,
    /// whose start hides Pip).
    /// </summary>
    private static MultiObjectAnimation Hermit(DisksCtrl disks, ElevatorDisks elevator, ClickBubble plugForest)
    {
        var root = new GameObject("Hermit");
        var outs = SceneData.Child(root, "Outs").AddComponent<MultiObjectAnimation>();
        outs.transform.position = new Vector3(-59.25f, 3f, 0f);
        outs.Animators = new[] { Clip(outs, "speak", false), Clip(outs, "getlamp", false), Clip(outs, "idle", true) };
        outs.AddAnimators = new[] { Clip(outs, "bubpip", false), Clip(outs, "bub1", false) };
        outs.Sprites = new tk2dSprite[0];
        outs.Objects = new[] { SceneData.Child(outs.gameObject, "bubpivot") };
        var speak = SceneData.Child(root, "CS_loc6_OutSpeak").AddComponent<CS_loc6_OutSpeak>();
        speak.PlayPosition = -56f;
        speak.PlayDirection = Directions.LEFT;
        speak.Outs = outs;
        speak.Speak1ClickBubble = Location5Play.Bubble(root, "Speak1ClickBubble", new Vector3(-58f, 2.5f, -1f));
        speak.Speak1ClickBubble.Enabled = true;
        SceneData.OnClick(speak.Speak1ClickBubble, typeof(ClickBubble)).AddListener(speak.MoveToPlay);

        var plug = SceneData.Child(root, "CS_loc6_PlugToForest").AddComponent<CS_loc6_PlugToForest>();
        plug.LampsPhiz = disks.Lamps;
        plug.LampsAstral = disks.LampsAstral;
        plug.Elevator = elevator.Elevator;
        var additional = new List<tk2dSpriteAnimator>(elevator.Elevator.AddAnimators);
        additional.Add(Clip(elevator.Elevator, "toforest", false));
        elevator.Elevator.AddAnimators = additional.ToArray();
        plug.PlugForestClickBubble = plugForest;
        SceneData.OnClick(plugForest, typeof(ClickBubble)).AddListener(plug.Play);
        return outs;
    }

    /// <summary>
    /// location6's life: the hermit's idle and his glass, the worm at x 29 (its idles, its talk
    /// bubble wired to CS_loc6_WormSpeak, Pip at x 26), the crow digging at x -40 (a tap on it, or
    /// Pip close by, makes it fly off), the nerds between x -15 and 3 (their quest bubble, which no
    /// cutscene of the code answers), the rick, the rolling stones' and the background's sounds.
    /// The second visit's: the fruit's bubble, which the second arrival turns on by the worm (moved
    /// to x 37), gives it the fruit (CS_loc6_GiveFruit, Pip at x 34); the electric plug it drops
    /// (CS_loc6_GetElectrug, its bubble at x 24); the first nerd shocked (CS_loc6_ShockNerd1, his
    /// bubble where the quest bubble was) and the second where he fell, at x 16 (CS_loc6_ShockNerd2).
    /// </summary>
    private static Transform Ambience(MultiObjectAnimation outs, CS_loc6_ArriveSecond second)
    {
        var root = new GameObject("Life");
        var additional = new List<tk2dSpriteAnimator>(outs.AddAnimators);
        additional.Add(Clip(outs, "stakan", true));
        outs.AddAnimators = additional.ToArray();
        root.AddComponent<SO_loc6_OutsCtrl>().Outs = outs;

        var worm = SceneData.Child(root, "Worm").AddComponent<MultiObjectAnimation>();
        worm.transform.position = new Vector3(29f, -2f, 0f);
        worm.Animators = new[] { Clip(worm, "idle", true), Clip(worm, "idle2", true), Clip(worm, "fruit", false) };
        Triggers(worm.Animators[0], 1);
        Triggers(worm.Animators[2], 5);
        worm.AddAnimators = new[] { Clip(worm, "bubble1", false), Clip(worm, "electrug", true), Clip(worm, "getelectrug", false) };
        worm.Sprites = new[] { Location5Play.Sprite(worm.gameObject, "thing1"), Location5Play.Sprite(worm.gameObject, "thing2"), Location5Play.Sprite(worm.gameObject, "thing3") };
        worm.Objects = new GameObject[0];
        root.AddComponent<SO_loc6_WormCtrl>().Worm = worm;
        var speak = SceneData.Child(root, "CS_loc6_WormSpeak").AddComponent<CS_loc6_WormSpeak>();
        speak.Worm = worm;
        speak.PlayPosition = 26f;
        speak.PlayDirection = Directions.RIGHT;
        second.WormSpeak1ClickBubble = Location5Play.Bubble(root, "WormSpeak1ClickBubble", new Vector3(29f, 0.5f, -1f));
        second.WormSpeak1ClickBubble.Enabled = true;
        second.WormGiveFruitClickBubble = Location5Play.Bubble(worm.gameObject, "WormGiveFruitClickBubble", new Vector3(29f, 0.5f, -1.1f));
        SceneData.OnClick(second.WormSpeak1ClickBubble, typeof(ClickBubble)).AddListener(speak.MoveToPlay);
        var fruit = SceneData.Child(root, "CS_loc6_GiveFruit").AddComponent<CS_loc6_GiveFruit>();
        fruit.Worm = worm;
        fruit.WormGiveFruitClickBubble = second.WormGiveFruitClickBubble;
        fruit.PlayPosition = 34f;
        fruit.PlayDirection = Directions.RIGHT;
        SceneData.OnClick(fruit.WormGiveFruitClickBubble, typeof(ClickBubble)).AddListener(fruit.MoveToPlay);
        var electrug = SceneData.Child(root, "CS_loc6_GetElectrug").AddComponent<CS_loc6_GetElectrug>();
        electrug.Worm = worm;
        electrug.GetElectrugClickBubble = fruit.GetElectrugClickBubble = Location5Play.Bubble(root, "GetElectrugClickBubble", new Vector3(24f, -1.5f, -1f));
        electrug.PlayPosition = 26f;
        electrug.PlayDirection = Directions.LEFT;
        SceneData.OnClick(electrug.GetElectrugClickBubble, typeof(ClickBubble)).AddListener(electrug.MoveToPlay);

        var crow = root.AddComponent<SO_loc6_CrowCtrl>();
        crow.Crow = SceneData.Child(root, "Crow").AddComponent<MultiObjectAnimation>();
        crow.Crow.transform.position = new Vector3(-40f, -3f, -2f);
        crow.Crow.Animators = new[] { Clip(crow.Crow, "idle", true), Clip(crow.Crow, "tofly", false), Clip(crow.Crow, "fly", true), Clip(crow.Crow, "toidle", false) };
        crow.Crow.AddAnimators = new tk2dSpriteAnimator[0];
        crow.Crow.Sprites = new tk2dSprite[0];
        crow.Crow.Objects = new GameObject[0];
        crow.CrowClickArea = Location5Play.Area(root, "CrowClickArea", new Vector3(-40f, -2.5f, -1f), 1.5f);
        crow.CrowClickArea.gameObject.SetActive(false);
        SceneData.OnClick(crow.CrowClickArea, typeof(ClickArea)).AddListener(crow.FlyOut);

        var nerds = root.AddComponent<SO_loc6_NerdsCtrl>();
        nerds.Nerds = SceneData.Child(root, "Nerds").AddComponent<MultiObjectAnimation>();
        nerds.Nerds.transform.position = new Vector3(-7.5f, -2f, 0f);
        nerds.Nerds.Animators = new[] { Clip(nerds.Nerds, "idle1", true), Clip(nerds.Nerds, "toidle2", false), Clip(nerds.Nerds, "idle2", true), Clip(nerds.Nerds, "toidle1", false), Clip(nerds.Nerds, "win", false), Clip(nerds.Nerds, "winloop", true), Clip(nerds.Nerds, "nerdsshock", false) };
        Triggers(nerds.Nerds.Animators[6], 1);
        nerds.Nerds.AddAnimators = new[] { Clip(nerds.Nerds, "nerd2fall", false), Clip(nerds.Nerds, "nerd1shoked", false), Clip(nerds.Nerds, "nerd2shock", false) };
        Triggers(nerds.Nerds.AddAnimators[1], 2);
        nerds.Nerds.Sprites = new[] { Location5Play.Sprite(nerds.Nerds.gameObject, "hat") };
        nerds.Nerds.Objects = new GameObject[0];
        nerds.NerdsQuestClickBubble = electrug.NerdsQuestClickBubble = Location5Play.Bubble(root, "NerdsQuestClickBubble", new Vector3(-7.5f, 0.5f, -1f));
        var shock1 = SceneData.Child(root, "CS_loc6_ShockNerd1").AddComponent<CS_loc6_ShockNerd1>();
        var shock2 = SceneData.Child(root, "CS_loc6_ShockNerd2").AddComponent<CS_loc6_ShockNerd2>();
        shock1.Nerds = shock2.Nerds = nerds.Nerds;
        shock1.NerdsCtrl = nerds;
        shock1.ShockNerd1ClickBubble = electrug.ShockNerd1ClickBubble = Location5Play.Bubble(root, "ShockNerd1ClickBubble", new Vector3(-7.5f, 0.5f, -1.1f));
        shock1.Nerd2ShockClickBubble = shock2.Nerd2ShockClickBubble = Location5Play.Bubble(root, "Nerd2ShockClickBubble", new Vector3(16f, 0.5f, -1f));
        shock1.PlayPosition = -4f;
        shock1.PlayDirection = Directions.LEFT;
        shock2.PlayPosition = 13f;
        shock2.PlayDirection = Directions.RIGHT;
        SceneData.OnClick(shock1.ShockNerd1ClickBubble, typeof(ClickBubble)).AddListener(shock1.MoveToPlay);
        SceneData.OnClick(shock2.Nerd2ShockClickBubble, typeof(ClickBubble)).AddListener(shock2.MoveToPlay);

        var rick = root.AddComponent<SO_loc6_RickCtrl>();
        rick.Rick = SceneData.Child(root, "Rick").AddComponent<MultiObjectAnimation>();
        rick.Rick.Animators = new tk2dSpriteAnimator[0];
        rick.Rick.AddAnimators = new[] { Clip(rick.Rick, "rick", true) };
        rick.Rick.Sprites = new tk2dSprite[0];
        rick.Rick.Objects = new GameObject[0];
        root.AddComponent<SO_loc6_RollCtrl>().WaitRange = new Vector2(5f, 10f);
        root.AddComponent<SO_loc6_BackSfx>();
        root.AddComponent<SO_loc6_optimisation>();
        return worm.transform;
    }

    /// <summary>
    /// The forest pose's prepare and cancel cutscenes of location6 (in place of the elevator's
    /// common tree ones) and their start button ca_arctic, wired to the end of the public demo:
    /// its fade and its "october" clip.
    /// </summary>
    private static void DemoEnd(ElevatorDisks elevator)
    {
        var on = SceneData.Child(elevator.gameObject, "ForestOn").AddComponent<CS_loc6_ForestOn>();
        var off = SceneData.Child(elevator.gameObject, "ForestOff").AddComponent<CS_loc6_ForestOff>();
        on.Elevator = off.Elevator = elevator.Elevator;
        on.Eye1 = off.Eye1 = elevator.Eye1;
        on.Button = off.Button = elevator.Button;
        on.ElevatorSprites = off.ElevatorSprites = new tk2dSprite[0];
        elevator.TreeOn = on.gameObject;
        elevator.TreeOff = off.gameObject;
        ClickArea arctic = Location5Play.Area(elevator.Button.gameObject, "ca_arctic", new Vector3(51f, -3f, -3f), 1f);
        arctic.gameObject.SetActive(false);
        elevator.Button.Objects.Add(arctic.gameObject);
        var pax = SceneData.Child(elevator.gameObject, "CS_loc6_Pax").AddComponent<CS_loc6_Pax>();
        pax.Misc = SceneData.Child(pax.gameObject, "Misc").AddComponent<MultiObjectAnimation>();
        pax.Misc.AddAnimators = new[] { Clip(pax.Misc, "october", false) };
        pax.Misc.Sprites = new[] { Location5Play.Sprite(pax.Misc.gameObject, "fade") };
        pax.Misc.Objects = new GameObject[0];
        SceneData.OnClick(arctic, typeof(ClickArea)).AddListener(pax.Play);
    }

    /// <summary>
    /// The elevator's levels graph (location5's, location6's and location6_2's): once the energon
    /// is stolen (world event 10) the tech pose leads to location6_2 and the tree pose to
    /// location7_2, through their own prepare cutscenes, start buttons (ca_tech2, ca_tree2, where
    /// ca_tech and ca_tree stand) and departures.
    /// </summary>
    public static void LevelsGraph(ElevatorDisks elevator)
    {
        var graph = SceneData.Child(elevator.gameObject, "LevelsGraph").AddComponent<SO_Com_ElevatorLevelsGraph>();
        graph.ElevatorCtrl = elevator;
        graph.Disks = elevator.DisksInterfaceHandler.GetComponent<DisksCtrl>();
        graph.TechOn1 = elevator.TechOn;
        graph.TreeOn1 = elevator.TreeOn;
        graph.TechOn2 = SecondWay(elevator, elevator.TechOn, "tech2", "location6_2");
        graph.TreeOn2 = SecondWay(elevator, elevator.TreeOn, "tree2", "location7_2");
    }

    public static GameObject SecondWay(ElevatorDisks elevator, GameObject first, string name, string location)
    {
        var prepare = SceneData.Child(elevator.gameObject, name + "On").AddComponent<CS_com_ElevatorPrepare>();
        CS_com_ElevatorPrepare firstPrepare = first.GetComponent<CS_com_ElevatorPrepare>();
        prepare.Elevator = firstPrepare.Elevator;
        prepare.Eye1 = firstPrepare.Eye1;
        prepare.Button = firstPrepare.Button;
        prepare.CameraPosition = firstPrepare.CameraPosition;
        prepare.ActivateButton = "ca_" + name;
        GameObject firstButton = prepare.Button.Objects.Find(o => o.name == firstPrepare.ActivateButton);
        ClickArea button = Location5Play.Area(prepare.Button.gameObject, "ca_" + name, firstButton.transform.position, 1f);
        button.gameObject.SetActive(false);
        prepare.Button.Objects.Add(button.gameObject);
        var departure = SceneData.Child(elevator.gameObject, "Out_" + name).AddComponent<CS_com_EleavtorOut>();
        departure.Elevator = prepare.Elevator;
        departure.Eye1 = prepare.Eye1;
        departure.Button = prepare.Button;
        departure.NextLocation = location;
        departure.CameraPosition = prepare.CameraPosition;
        SceneData.OnClick(button, typeof(ClickArea)).AddListener(departure.Play);
        return prepare.gameObject;
    }

    /// <summary>Trigger frames on an animator's clip, every fourth frame from the second, numbered from 0.</summary>
    private static void Triggers(tk2dSpriteAnimator animator, int count)
    {
        for (int i = 0; i < count; i++)
        {
            tk2dSpriteAnimationFrame frame = animator.GetComponent<tk2dSpriteAnimation>().clips[0].frames[1 + 4 * i];
            frame.triggerEvent = true;
            frame.eventInt = i;
        }
    }

    /// <summary>A hidden animator named after its one clip of 24 blank frames.</summary>
    private static tk2dSpriteAnimator Clip(MultiObjectAnimation owner, string name, bool loop)
    {
        return SceneData.Hidden(SceneData.Animator(owner.gameObject, name, SceneData.Clip(name, 24, 24f, loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once)));
    }
}
