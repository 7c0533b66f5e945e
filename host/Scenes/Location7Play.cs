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
        // The lamps the story has lit by now: fun1, location3's disco, location4's snow, location5's
        // tech, location6's tree.
        SceneData.Light(Object.FindObjectOfType<DisksCtrl>(), "fun1", "disco", "snow", "tech", "tree");

        Leaf(low, up);
        BugGame();
        FlyGame();
        SpiderGame();
        HolesGame(low);
        Machine();
        SproutAndPlant();
        SO_loc7_SpiderCtrl spider = SpiderTrade();
        SO_loc7_Misc misc = BugEyes(spider.GetComponentInChildren<CS_loc7_SpeakWithSpider>(true));
        CS_loc7_Earthquake quake = Earthquake(spider, misc, low, up);
        Guard(enter.GetComponent<Enter_Location7>().Arrive.Guard, misc, up);
        MrCap(quake, misc, low, up);
        Seed(misc);
        Teleports(misc, low, up);
        Toys();
        Rest(enter.GetComponent<Enter_Location7>(), quake);
    }

    /// <summary>
    /// The guard on the upper level at x 4 (the arrival's view starts on him): his control's radio
    /// bubbles over him (the quest or, with the electric plug, the shock; the talk or the roar; the
    /// eat, open while he is confused, or once he is shocked), their cutscenes, and what his end
    /// opens: the under-leaf's bubble and floor right of the upper level.
    /// </summary>
    private static void Guard(MultiObjectAnimation guard, SO_loc7_Misc misc, GameObject up)
    {
        guard.transform.position = new Vector3(4f, UpY, 0f);
        guard.Animators = Location1Cutscenes.Add(guard.Animators, System.Array.ConvertAll(new[] { "angry", "nope", "piproar", "shock", "shockloop", "eat", "eatconfuse" }, clip => LocationScenes.Clip(guard, clip, 15, tk2dSpriteAnimationClip.WrapMode.Once, clip.StartsWith("shock") ? 7 : -1)));
        // The confusion lasts long enough for a tap on the eat bubble.
        guard.Animators = Add(guard.Animators, LocationScenes.Clip(guard, "confuse", 150, tk2dSpriteAnimationClip.WrapMode.Once, -1));
        guard.AddAnimators = new[] { LocationScenes.Clip(guard, "timer", 150, tk2dSpriteAnimationClip.WrapMode.Once, -1) };
        var root = new GameObject("Guard");
        var ctrl = root.AddComponent<SO_loc7_GuardCtrl>();
        ctrl.Bubbles = root.AddComponent<RadioBubbles>();
        string[] names = { "CB_Quest", "CB_Shock", "CB_Speak", "CB_Roar", "CB_Eat", "CB_EatShoked" };
        var bubbles = new Dictionary<string, ClickBubble>();
        for (int i = 0; i < names.Length; i++)
        {
            bubbles[names[i]] = Bubble(root, names[i], new Vector3(4f + (i / 2) * 1.6f, UpY + 3.5f, -1f - 0.1f * (i % 2)));
            ctrl.Bubbles.Bubbles.Add(bubbles[names[i]]);
        }
        misc.EnterUnderleafCB = Bubble(root, "LeafEnterClickBubble", new Vector3(13.8f, UpY + 1.8f, -1f));
        misc.UnderleafTapZone = Floor("TapZoneUnderLeaf", 14f, 18f, UpY, new Vector2(14.5f, 17f));
        misc.UnderleafTapZone.SetActive(false);

        var speak = SceneData.Child(root, "CS_loc7_GuardSpeak").AddComponent<CS_loc7_GuardSpeak>();
        speak.Guard = guard;
        speak.GuardSpeakClickBubble = bubbles["CB_Speak"];
        speak.GuardRoarClickBubble = bubbles["CB_Roar"];
        var roar = SceneData.Child(root, "CS_loc7_GuardRoar").AddComponent<CS_loc7_GuardRoar>();
        roar.Guard = guard;
        roar.RoarClickBubble = bubbles["CB_Roar"];
        roar.EatClickBubble = bubbles["CB_Eat"];
        var shock = SceneData.Child(root, "CS_loc7_GuardShock").AddComponent<CS_loc7_GuardShock>();
        shock.Guard = guard;
        shock.Bubbles = ctrl.Bubbles;
        shock.LeafEnterClickBubble = misc.EnterUnderleafCB;
        shock.TapZoneUnderLeaf = misc.UnderleafTapZone;
        var eatShocked = SceneData.Child(root, "CS_loc7_GuardEatAfterShock").AddComponent<CS_loc7_GuardEatAfterShock>();
        eatShocked.Guard = guard;
        eatShocked.EatClickBubble = bubbles["CB_EatShoked"];
        eatShocked.GuardClickBubbles = ctrl.Bubbles;
        var eatConfused = SceneData.Child(root, "CS_loc7_GuardEatAfterConfuse").AddComponent<CS_loc7_GuardEatAfterConfuse>();
        eatConfused.Guard = guard;
        eatConfused.GuardClickBubbles = ctrl.Bubbles;
        eatConfused.LeafEnterClickBubble = misc.EnterUnderleafCB;
        eatConfused.TapZoneUnderLeaf = misc.UnderleafTapZone;
        SceneData.OnClick(bubbles["CB_Speak"]).AddListener(speak.Play);
        SceneData.OnClick(bubbles["CB_Roar"]).AddListener(roar.Play);
        SceneData.OnClick(bubbles["CB_Shock"]).AddListener(shock.Play);
        SceneData.OnClick(bubbles["CB_EatShoked"]).AddListener(eatShocked.Play);
        SceneData.OnClick(bubbles["CB_Eat"]).AddListener(eatConfused.Play);
    }

    /// <summary>
    /// Mr Cap on his log below the under-leaf (x 16), who falls to the ground in the earthquake:
    /// the leaf under the guard (its bubble, opened by the guard's end) drops Pip onto his cap past
    /// the Gusya (which then offers its pearl if it is down), the cap's click area slides him down
    /// to the ground; once fallen, his help and eat bubbles (the earthquake's). The Gusya, high at
    /// x 15, comes down on a tap. Pip's walker (SO_loc7_PipNonPhysCtrl) holds him upright on the
    /// levels' ground, off while he rides the cap.
    /// </summary>
    private static void MrCap(CS_loc7_Earthquake quake, SO_loc7_Misc misc, GameObject low, GameObject up)
    {
        var root = new GameObject("MrCap");
        MultiObjectAnimation cap = Moa(root, "MrCapAnims", new[] { "idle", "drink", "falling", "loop", "help", "scared", "scaredloop", "suck" }, new[] { "slidedown" }, new[] { "brevno1", "brevno2" });
        cap.transform.position = new Vector3(16f, -17f, 0f);
        cap.Sprites[0].gameObject.SetActive(true);
        misc.MrCap = quake.MrCap = cap;
        quake.MrCapHelpCB = Bubble(root, "MrCapHelpCB", new Vector3(16f, LowY + 4f, -1f));
        quake.MrCapEatCB = Bubble(root, "MrCapEatCB", new Vector3(17.6f, LowY + 4f, -1f));
        var help = SceneData.Child(root, "CS_loc7_MrCapHelp").AddComponent<CS_loc7_MrCapHelp>();
        var eat = SceneData.Child(root, "CS_loc7_MrCapEat").AddComponent<CS_loc7_MrCapEat>();
        help.MrCap = eat.MrCap = cap;
        help.MrCapHelpCB = eat.MrCapHelpCB = quake.MrCapHelpCB;
        help.MrCapEatCB = eat.MrCapEatCB = quake.MrCapEatCB;
        help.CameraPosition = eat.CameraPosition = new Vector2(16f, LowY + 2.5f);
        help.CameraZoom = eat.CameraZoom = 1.5f;
        SceneData.OnClick(quake.MrCapHelpCB).AddListener(help.Play);
        SceneData.OnClick(quake.MrCapEatCB).AddListener(eat.Play);

        CS_loc7_TakeGusyaPearl take = Object.FindObjectOfType<CS_loc7_TakeGusyaPearl>();
        MultiObjectAnimation gusya = take.Gusya;
        gusya.Animators = Location1Cutscenes.Add(gusya.Animators, System.Array.ConvertAll(new[] { "down1", "down2", "downloop" }, clip => LocationScenes.Clip(gusya, clip, 15, Wrap(clip), -1)));
        gusya.AddAnimators = Add(gusya.AddAnimators, LocationScenes.Clip(gusya, "fall", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1));
        var down = SceneData.Child(root, "CS_loc7_GusyaGoDown").AddComponent<CS_loc7_GusyaGoDown>();
        down.Gusya = gusya;
        SceneData.OnClick(Area<ClickArea>(root, "GusyaClickArea", new Vector3(15f, 3f, -1f), 2f)).AddListener(down.Play);

        var slide = Area<ClickArea>(root, "MrCapSlideClickArea", new Vector3(16.2f, -15f, -1f), 2f);
        slide.gameObject.SetActive(false);
        var jump = SceneData.Child(root, "CS_loc7_PipJumpGusya").AddComponent<CS_loc7_PipJumpGusya>();
        jump.Gusya = gusya;
        jump.Leaf = Object.FindObjectOfType<CS_loc7_LeafExit>().Leaf;
        jump.TakePearlClickBubble = take.TakePearlClickBubble;
        jump.HoleIn = SceneData.Child(root, "HoleIn").transform;
        jump.HoleIn.position = new Vector3(15.15f, UpY, 0f);
        jump.Misc = misc;
        // Pip's walker keeps him upright on the levels' ground lines (the ground's layer 9), off while he rides the cap.
        var walker = new GameObject("PipNonPhysCtrl").AddComponent<SO_loc7_PipNonPhysCtrl>();
        walker.Mask = 1 << 9;
        walker.Shift = 1f;
        GroundLine(walker.gameObject, -46f, 84f, LowY);
        GroundLine(walker.gameObject, -8f, 18f, UpY);
        jump.DeactivateObj = new[] { up, misc.UnderleafTapZone, walker.gameObject };
        jump.ActivateObj = new[] { slide.gameObject };
        jump.DisableBubbles = new[] { misc.EnterUnderleafCB };
        SceneData.OnClick(misc.EnterUnderleafCB).AddListener(jump.Play);
        var fromCap = SceneData.Child(root, "CS_loc7_JumpFromMrCap").AddComponent<CS_loc7_JumpFromMrCap>();
        fromCap.MrCap = cap;
        fromCap.CameraPosition = new Vector2(16f, -17f);
        fromCap.DisableObjects = new[] { slide.gameObject };
        fromCap.ActivateObjects = new[] { low, walker.gameObject };
        SceneData.OnClick(slide).AddListener(fromCap.Play);
    }

    /// <summary>The ground under a level, its top a unit below Pip's feet, on layer 9 and behind the floors.</summary>
    private static void GroundLine(GameObject parent, float left, float right, float pipY)
    {
        GameObject line = SceneData.Child(parent, "GroundLine");
        line.transform.position = new Vector3((left + right) / 2f, pipY - 4f, 5f);
        line.AddComponent<BoxCollider2D>().size = new Vector2(right - left, 6f);
        Physics2D.SetLayer(line, 9);
    }

    /// <summary>
    /// The seed and the spiky plant's talk by the sprout: the pod at x 66 (two taps open it, its
    /// bubble takes the seed, which checks the seed's bubbles), the plant's talk bubble (on from the
    /// start), its roar (the eyed plant shields itself, the eat bubble comes on), the seed's quest
    /// and plant bubbles; the seed planted raises the sprout and turns its pull on. Planting the
    /// eaten plant back restarts its talk.
    /// </summary>
    private static void Seed(SO_loc7_Misc misc)
    {
        var root = new GameObject("SeedThing");
        var pod = root.AddComponent<SO_loc7_fun_SeedThing>();
        pod.Seed = Moa(root, "SeedAnims", new string[0], new[] { "tap1", "tap2" }, new[] { "seed" });
        pod.Seed.transform.position = new Vector3(66f, LowY + 0.5f, 0f);
        pod.Tap1CA = Area<ClickArea>(root, "Tap1CA", new Vector3(66f, LowY + 1.25f, -1f), 1.5f);
        pod.Tap2CA = Area<ClickArea>(root, "Tap2CA", new Vector3(66f, LowY + 1.25f, -1.5f), 1.5f);
        pod.Tap2CA.gameObject.SetActive(false);
        SceneData.OnClick(pod.Tap1CA).AddListener(pod.Tap1);
        SceneData.OnClick(pod.Tap2CA).AddListener(pod.Tap2);
        pod.TakeSeedCB = Bubble(root, "TakeSeedCB", new Vector3(66f, LowY + 2.5f, -1f));
        CS_loc7_TakeSmall take = Take(root, pod.Seed.Sprites[0], InventoryController.InventoryItem.ItemTypes.Seed, pod.TakeSeedCB);
        TakeEnd(take).AddListener(misc.CheckSeed);

        SO_loc7_RostokNamotka sprout = Object.FindObjectOfType<SO_loc7_RostokNamotka>();
        sprout.RostokDragAreaPull.gameObject.SetActive(false);
        sprout.EyesPlant.Animators = Add(sprout.EyesPlant.Animators, LocationScenes.Clip(sprout.EyesPlant, "shield", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1));
        sprout.EyesPlant.AddAnimators = new[] { LocationScenes.Clip(sprout.EyesPlant, "growseed", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1) };
        misc.PlantSeedCB = Bubble(sprout.gameObject, "PlantSeedCB", new Vector3(69f, LowY + 2.5f, -1f));
        misc.QuestSeedCB = Bubble(sprout.gameObject, "QuestSeedCB", new Vector3(69f, LowY + 2.5f, -1.1f));
        var plantSeed = SceneData.Child(sprout.gameObject, "CS_loc7_PlantSeed").AddComponent<CS_loc7_PlantSeed>();
        plantSeed.EyesPlant = sprout.EyesPlant;
        plantSeed.PlantSeedCB = misc.PlantSeedCB;
        plantSeed.RostokBendCA = sprout.RostokDragAreaPull;
        plantSeed.Rostok = sprout.RostokHandler.gameObject;
        SceneData.OnClick(misc.PlantSeedCB).AddListener(plantSeed.Play);

        CS_loc7_EatShipastik eat = Object.FindObjectOfType<CS_loc7_EatShipastik>();
        MultiObjectAnimation plant = eat.Shipastik;
        plant.transform.position = new Vector3(73f, LowY, 0f);
        plant.Animators = Location1Cutscenes.Add(plant.Animators, System.Array.ConvertAll(new[] { "ShipastikIdle", "ShipastikNo1", "ShipastikNo2", "ShipastikRoar", "ShipastikIdle2", "ToPlantShipastik" }, clip => LocationScenes.Clip(plant, clip, 15, clip.Contains("Idle") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once, -1)));
        // The plant is eaten after its roar, which turns the eat bubble on.
        eat.EatClickBubble.Enabled = false;
        var speak1 = SceneData.Child(plant.gameObject, "CS_loc7_ShipastikSpeak1").AddComponent<CS_loc7_ShipastikSpeak1>();
        var speak2 = SceneData.Child(plant.gameObject, "CS_loc7_ShipastikSpeak2").AddComponent<CS_loc7_ShipastikSpeak2>();
        var speak3 = SceneData.Child(plant.gameObject, "CS_loc7_ShipastikSpeak3").AddComponent<CS_loc7_ShipastikSpeak3>();
        var roar = SceneData.Child(plant.gameObject, "CS_loc7_ShipastikRoar").AddComponent<CS_loc7_ShipastikRoar>();
        var replant = SceneData.Child(plant.gameObject, "CS_loc7_PlantShipastik").AddComponent<CS_loc7_PlantShipastik>();
        speak1.Shipastik = speak2.Shipastik = speak3.Shipastik = roar.Shipastik = replant.Shipastik = plant;
        roar.EyesPlant = sprout.EyesPlant;
        speak1.FirstSpeakClickBubble = replant.FirstSpeakCB = Bubble(plant.gameObject, "FirstSpeakCB", new Vector3(73.5f, LowY + 3f, -1f));
        speak1.FirstSpeakClickBubble.Enabled = true;
        roar.SecondSpeakClickBubble = Bubble(plant.gameObject, "SecondSpeakCB", new Vector3(73.5f, LowY + 3f, -1.1f));
        ClickBubble third = Bubble(plant.gameObject, "ThirdSpeakCB", new Vector3(73.5f, LowY + 3f, -1.2f));
        speak1.RoarClickBubble = roar.RoarClickBubble = Bubble(plant.gameObject, "RoarCB", new Vector3(75f, LowY + 3f, -1f));
        roar.EatClickBubble = eat.EatClickBubble;
        roar.PlantSeedCB = misc.PlantSeedCB;
        roar.QuestSeedCB = misc.QuestSeedCB;
        replant.ToPlantClickBubble = eat.ToPlantClickBubble = Bubble(plant.gameObject, "ToPlantClickBubble", new Vector3(71f, LowY + 2.5f, -1.1f));
        foreach (CutsceneBase cutscene in new CutsceneBase[] { speak1, speak2, speak3, roar, replant, plantSeed })
        {
            cutscene.CameraPosition = new Vector2(72f, LowY + 2.5f);
            cutscene.CameraZoom = 1.5f;
        }
        SceneData.OnClick(speak1.FirstSpeakClickBubble).AddListener(speak1.Play);
        SceneData.OnClick(roar.SecondSpeakClickBubble).AddListener(speak2.Play);
        SceneData.OnClick(third).AddListener(speak3.Play);
        SceneData.OnClick(speak1.RoarClickBubble).AddListener(roar.Play);
        SceneData.OnClick(replant.ToPlantClickBubble).AddListener(replant.Play);
    }

    /// <summary>
    /// The teleports: the tree at the upper level's left end takes Pip down to the ground left of
    /// the leaf (arriving, it checks hole 15), and hole 15 on the ground at x -28 (its bubble on
    /// once the Gusya is down) takes him up beside the pearl machine, whose bubbles then follow his
    /// pearls, as the under-leaf follows its state.
    /// </summary>
    private static void Teleports(SO_loc7_Misc misc, GameObject low, GameObject up)
    {
        var root = new GameObject("Teleports");
        MultiObjectAnimation leaf = Object.FindObjectOfType<CS_loc7_LeafExit>().Leaf;
        var tree = SceneData.Child(root, "CS_loc7_TreeTeleport").AddComponent<CS_loc7_TreeTeleport>();
        tree.Leaf = leaf;
        tree.AnimEnter = tree.AnimExit = true;
        tree.PlayPosition = -6f;
        tree.PlayDirection = Directions.LEFT;
        tree.CamStartPosition = new Vector2(-6f, 1f);
        tree.CamFinishPosition = new Vector2(-25f, LowY + 2f);
        tree.EnterPivot = tree.EnterTarget = Point(root, "EnterTarget", -7.5f, UpY);
        tree.ExitTarget = tree.ExitPivot = tree.ExitPivot2 = Point(root, "ExitTarget", -25f, LowY);
        tree.NewPositionDir = Directions.RIGHT;
        tree.DisableObjects = new[] { up };
        tree.ActivateObjects = new[] { low };
        TeleportEvent(tree, "_onArrive").AddListener(misc.EnableHole15);
        ClickBubble treeBubble = Bubble(root, "TreeTeleportCB", new Vector3(-7f, UpY + 1.8f, -1f));
        treeBubble.Enabled = true;
        SceneData.OnClick(treeBubble).AddListener(tree.Play);

        var hole = SceneData.Child(root, "CS_loc7_LeafTeleport").AddComponent<CS_loc7_LeafTeleport>();
        hole.Leaf = leaf;
        hole.HoleIn = Point(root, "HoleIn15", -28f, LowY);
        hole.HoleOut = Point(root, "HoleOut15", -6f, UpY);
        hole.NewPositionDir = Directions.RIGHT;
        hole.DisableObjects = new[] { low };
        hole.ActivateObjects = new[] { up };
        hole.Holes = new GameObject[0];
        // The hole Pip makes: its sprite fades away as the leaf eats it, the first time through.
        hole.MakeHole = SceneData.Child(root, "MakeHole15");
        SceneData.Child(hole.MakeHole, "hole").AddComponent<tk2dSprite>();
        misc.Hole15ClickBubble = Bubble(root, "Hole15ClickBubble", new Vector3(-28f, LowY + 1.8f, -1f));
        hole.EnableBubbles = new[] { misc.Hole15ClickBubble };
        hole.DisableBubbles = new ClickBubble[0];
        TeleportEvent(hole, "_onArrive").AddListener(Object.FindObjectOfType<SO_loc7_InputCtrl>().CheckPerlsCount);
        TeleportEvent(hole, "_onArrive").AddListener(misc.CheckUnderleaf);
        SceneData.OnClick(misc.Hole15ClickBubble).AddListener(hole.Play);
    }

    /// <summary>A serialized event of a cutscene (a teleport's arrival, a pick-up's end).</summary>
    private static UnityEvent TeleportEvent(Component teleport, string name)
    {
        return (UnityEvent)teleport.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(teleport);
    }

    public static UnityEvent TakeEnd(CS_loc7_TakeSmall take)
    {
        return TeleportEvent(take, "_onTakeEnd");
    }

    private static Transform Point(GameObject parent, string name, float x, float y)
    {
        Transform point = SceneData.Child(parent, name).transform;
        point.position = new Vector3(x, y, 0f);
        return point;
    }

    /// <summary>
    /// The toys on the ground between the holes and the pod, each on its click area: two burrow
    /// creatures at x 49 and 51 (a tapped one hides, another comes out), the three-step one at
    /// 54, a tap's clip at 57, a clip played once at 60 and a sequence of two at 63.
    /// </summary>
    private static void Toys()
    {
        var root = new GameObject("Toys");
        var fun3 = root.AddComponent<SO_loc7_Fun3>();
        fun3.Fun3anim = new MultiObjectAnimation[2];
        fun3.Fun3touch = new ClickArea[2];
        for (int i = 0; i < 2; i++)
        {
            int id = i;
            fun3.Fun3anim[i] = Moa(root, "Fun3_" + i, new[] { "idle", "action", "release" }, new string[0], new string[0]);
            fun3.Fun3touch[i] = Area<ClickArea>(root, "Fun3touch" + i, new Vector3(49f + 2f * i, LowY + 1.25f, -1f), 1.5f);
            fun3.Fun3touch[i].gameObject.SetActive(i == 0);
            SceneData.OnClick(fun3.Fun3touch[i]).AddListener(() => fun3.Tap(id));
        }

        var fun4 = root.AddComponent<SO_loc7_Fun4>();
        fun4.Fun4 = Moa(root, "Fun4", new[] { "idle1", "idle2", "tap1", "tap2", "tap3" }, new string[0], new string[0]);
        fun4.Tap1CA = Area<ClickArea>(root, "Fun4Tap1CA", new Vector3(54f, LowY + 1.25f, -1f), 1.5f);
        fun4.Tap2CA = Area<ClickArea>(root, "Fun4Tap2CA", new Vector3(54f, LowY + 1.25f, -1.1f), 1.5f);
        fun4.Tap3CA = Area<ClickArea>(root, "Fun4Tap3CA", new Vector3(54f, LowY + 1.25f, -1.2f), 1.5f);
        fun4.Tap2CA.gameObject.SetActive(false);
        fun4.Tap3CA.gameObject.SetActive(false);
        SceneData.OnClick(fun4.Tap1CA).AddListener(fun4.Tap1);
        SceneData.OnClick(fun4.Tap2CA).AddListener(fun4.Tap2);
        SceneData.OnClick(fun4.Tap3CA).AddListener(fun4.Tap3);

        var tap = root.AddComponent<SO_loc7_FunTap>();
        tap.Fun = Moa(root, "FunTap", new string[0], new[] { "tap" }, new string[0]);
        var data = new SO_loc7_FunTap.TapData();
        data.AnimName = "tap";
        data.SoundData = new SfxData();
        data.SoundData.SoundName = "l7.1b_i21.1";
        data.ActivateObjects = data.DisableObjects = data.DisableOnStart = new GameObject[0];
        tap.Taps = new[] { data };
        SceneData.OnClick(Area<ClickArea>(root, "FunTapCA", new Vector3(57f, LowY + 1.25f, -1f), 1.5f)).AddListener(() => tap.Tap(0));

        var once = root.AddComponent<SO_loc7_FunTapOnce>();
        once.Fun = Moa(root, "FunTapOnce", new string[0], new[] { "once", "onceloop" }, new string[0]);
        once.AnimName = "once";
        once.EndLoopAnim = "onceloop";
        once.SoundData = new SfxData();
        once.SoundData.SoundName = "l7.1b_i3.1";
        once.ClickObj = Area<ClickArea>(root, "FunTapOnceCA", new Vector3(60f, LowY + 1.25f, -1f), 1.5f).gameObject;
        SceneData.OnClick(once.ClickObj.GetComponent<ClickArea>()).AddListener(once.Tap);

        var sequence = root.AddComponent<SO_loc7_TapSeqence>();
        sequence.Fun = Moa(root, "TapSeqence", new string[0], new[] { "seq1", "seq2" }, new string[0]);
        sequence.AnimNames = new[] { "seq1", "seq2" };
        sequence.ClickObj = Area<ClickArea>(root, "TapSeqenceCA", new Vector3(63f, LowY + 1.25f, -1f), 1.5f).gameObject;
        SceneData.OnClick(sequence.ClickObj.GetComponent<ClickArea>()).AddListener(sequence.Tap);
    }

    /// <summary>
    /// The rest: the king by the machine's foot on the ground (his peeps out, his panic after the
    /// earthquake, which points at him), the second arrival (the entry plays it on a return), the
    /// optimisation, and the bug eye eaten in place, which nothing starts (it stands off and
    /// unwired).
    /// </summary>
    private static void Rest(Enter_Location7 enter, CS_loc7_Earthquake quake)
    {
        var root = new GameObject("Rest");
        var king = root.AddComponent<SO_loc7_KingCtrl>();
        king.King = quake.King = Moa(root, "King", new[] { "loop", "out", "in", "panic" }, new string[0], new string[0]);
        king.King.transform.localPosition = new Vector3(0.074f, -28.479f, 1f);

        CS_loc7_Arrive arrive = enter.Arrive;
        var second = SceneData.Child(enter.gameObject, "ArriveSecond").AddComponent<CS_loc7_ArriveSecond>();
        enter.ArriveSecond = second;
        second.Elevator = arrive.Elevator;
        second.Eye1 = arrive.Eye1;
        // Both arrivals show the same elevator parts.
        second.ElePhiz = arrive.ElePhiz = SceneData.Child(arrive.gameObject, "ElePhiz");
        second.EleAstral = arrive.EleAstral = SceneData.Child(arrive.gameObject, "EleAstral");
        second.EleFx = arrive.EleFx = SceneData.Child(arrive.gameObject, "EleFx");
        second.ElevatorMask = arrive.ElevatorMask = SceneData.Child(arrive.gameObject, "ElevatorMask");
        second.ElevatorCtrl = arrive.ElevatorCtrl;
        second.PlugSpaceLamp = arrive.PlugSpaceLamp;

        root.AddComponent<SO_loc7_optimisation>().DisableObjects = new GameObject[0];
        GameObject idle = SceneData.Child(root, "Unstarted");
        idle.SetActive(false);
        var eatEye = SceneData.Child(idle, "CS_loc7_EatBugeye1").AddComponent<CS_loc7_EatBugeye1>();
        eatEye.Take = Moa(eatEye.gameObject, "Take", new[] { "plechi" }, new string[0], new string[0]);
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
        // Outside, the disks' colliders are off, so the door's click area is the one a tap finds.
        exit.ColliderSmall = enterElevator.ColliderSmall = disks.MobileCollider;
        exit.ColliderBig = enterElevator.ColliderBig = disks.BigDisk;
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
        // The pick-up puts the machine's input bubble back (a pearl held) in place of its quest.
        TakeEnd(Take(game.gameObject, pearl, InventoryController.InventoryItem.ItemTypes.Pearl, Place(game.Gam2TakePearl, pearl.transform.position + new Vector3(0f, 1.5f, -1f)))).AddListener(Object.FindObjectOfType<SO_loc7_InputCtrl>().CheckPerlsCount);
    }

    private static MultiObjectAnimation _take;

    /// <summary>
    /// Pip's tongue taking a small thing (the pick-up cutscene on a bubble): the tongue's clip
    /// (its events snap the thing to the tongue, then into the mouth), shared by every pick-up.
    /// </summary>
    public static CS_loc7_TakeSmall Take(GameObject parent, tk2dSprite thing, InventoryController.InventoryItem.ItemTypes item, ClickBubble bubble)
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
            UnityEvent taken = TakeEnd(take);
            taken.AddListener(spider.CheckBugsCount);
            taken.AddListener(misc.CheckBugeyes);
        }
        return misc;
    }

    /// <summary>
    /// Taking the energon: the earthquake (the energon's clips: its rise, the three spikes it
    /// gives, its fall that drops Pip to the ground), the upper level's floor off and the ground's
    /// on, and the elevator's local control that it refreshes: the elevator's poses as built; once
    /// the energon is taken, the tech pose to location6_2 and, when Pip holds the hand (or has the
    /// space lamp), a second tree pose, to location7_2.
    /// </summary>
    private static CS_loc7_Earthquake Earthquake(SO_loc7_SpiderCtrl spider, SO_loc7_Misc misc, GameObject low, GameObject up)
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
        local.TechOnLocal = local.TechOnGlobal = local.TechOn1 = disks.TechOn;
        local.TreeOn1 = disks.TreeOn;
        // Once the energon is stolen, the tech pose leads to location6_2, the second tree pose to location7_2 (the levels graph's ways).
        local.TechOn2 = Location6Play.SecondWay(disks, disks.TechOn, "tech2", "location6_2");
        local.TreeOn2 = Location6Play.SecondWay(disks, disks.TreeOn, "tree2", "location7_2");
        return quake;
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
        SceneData.Light(Object.FindObjectOfType<ElevatorDisks>().DisksInterfaceHandler.GetComponent<DisksCtrl>(), "fun1", "disco", "snow", "tech", "tree");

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
