/*
 * Builds location4's playable wiring on top of objects the scene already holds, which are found
 * with FindObjectOfType. Build places the elevator, Pip and the camera borders, then calls one
 * builder per feature in a fixed order. The RadioObjects of floor tap zones, made first, goes to
 * every cutscene that switches floors, and the ShamanHouse record carries the house's animation
 * and enter area into the fall and the shaman. Order matters: Party and SpaceLamp look up
 * cutscenes that Snow and Elevator create. BubbleFlight and Location4Ground move the bubbleman's
 * bubbles and Pip each frame with plain transform math.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// location4 as a player plays it, as its scene file holds it: the elevator at (-37, -4.5), where
/// the arrival leaves Pip on its floor (y -6.5) and the code's cameras point; the floor tap zones
/// (Right, the elevator's floor; Demo, from it to the ticket seller; Whole, from it to X 25;
/// HouseOut and HouseIn on the shaman's house at y 13.4); Pip's call for help that shows the
/// elevator's exit, its boarding, its location4 cutscenes (party, snow, the fly-out to each
/// destination, the fish and flowers, the snow lamp's fitting, the space lamp's flight); the
/// seller's bubbles and atlases and the ticket's hand-over; the rapper's trade and the party's
/// panic; the palm's jump, failed jump and the bubbleman whose bubbles hurt it; the house's door,
/// its way in, out and down, and the shaman's cutscenes; the snail's smoke and the astral figure
/// of the achievements; the detail swap by zoom. LocationScenes.Build calls it last, before the
/// scene is filled.
/// </summary>
public static class Location4Play
{
    /// <summary>
    /// Used as the elevator's position, as the camera target of every elevator cutscene, as the
    /// base for the elevator bubbles' offsets, and its x as the elevator cutscenes' play position.
    /// </summary>
    public static readonly Vector3 ElevatorPlace = new Vector3(-37f, -4.5f, 0f);
    /// <summary>
    /// Equals Location4Ground.Height at x -30 and less, so Pip's arrival height lines up with the
    /// left end of the sloping ground.
    /// </summary>
    public const float FloorY = -6.5f;
    /// <summary>
    /// The floor height of the shaman's house; the house floors, the shaman, his bubbles and the
    /// house click areas are all offset from it.
    /// </summary>
    public const float HouseY = 13.4f;

    /// <summary>
    /// enter must carry Enter_Location4; several builders read its ElevatorArrive and other fields.
    /// The builder order below is required: later steps find components that earlier ones add.
    /// </summary>
    public static void Build(GameObject enter)
    {
        // Assumes exactly the elevator the scene holds; if none is found, the next line throws
        // NullReferenceException.
        ElevatorDisks elevator = Object.FindObjectOfType<ElevatorDisks>();
        elevator.transform.position = ElevatorPlace;
        // The true argument includes inactive children, so cutscenes disabled at load also get the
        // elevator as their camera target.
        foreach (CutsceneBase cutscene in elevator.gameObject.GetComponentsInChildren<CutsceneBase>(true))
        {
            cutscene.CameraPosition = ElevatorPlace;
        }
        // Pip starts at (-37, -6.5), inside the elevator and on the Right floor zone that Floors
        // activates.
        Object.FindObjectOfType<Pip>().transform.position = new Vector3(ElevatorPlace.x, FloorY, 0f);
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        // The soft borders -44 to -29 keep the camera near the elevator; CS_loc4_EleEnter gets
        // these same values back, while CS_loc4_EleExit widens them to -48 and 26.
        camera.LeftBorder.position = new Vector3(-44f, 0f, 0f);
        camera.RightBorder.position = new Vector3(-29f, 0f, 0f);
        camera.TopBorder.position = new Vector3(0f, 18f, 0f);
        camera.BottomBorder.position = new Vector3(0f, -14f, 0f);
        camera.ToughLeftBorder.position = new Vector3(-50f, 0f, 0f);
        camera.ToughRightBorder.position = new Vector3(50f, 0f, 0f);
        camera.ToughTopBorder.position = new Vector3(0f, 20f, 0f);
        camera.ToughBottomBorder.position = new Vector3(0f, -16f, 0f);
        // Packed as (left, bottom, right, top), matching the tough borders -50, -16, 50, 20.
        camera.LevelBorders = new Vector4(-50f, -16f, 50f, 20f);

        // Built first because Elevator, Seller, House, Palm and Fall all hand these zones to their
        // cutscenes.
        RadioObjects floors = Floors();
        Elevator(enter, elevator, floors);
        Seller(floors);
        // The returned record shares the house's animation and enter area with Fall and Shaman.
        ShamanHouse house = House(floors);
        Palm(house, floors);
        // Smoke runs before Fall as an argument, so the fall cutscene gets the snail's animation.
        Fall(house, floors, Smoke());
        Achievement();
        Lod();
        // Snow must precede Party: Party finds CS_loc4_RaperSpeakFirst and
        // CS_loc4_RaperGiveFlowers, which Snow adds, and extends the rapper animators Snow set.
        Snow(enter, elevator);
        Shaman(house);
        // SpaceLamp must follow Elevator, which creates the CS_loc4_EleEnter it looks up and the
        // plug bubble on it.
        SpaceLamp(enter, elevator);
        Party(enter);
    }

    /// <summary>
    /// The space lamp's place in the elevator (its bubble, which boarding enables once the lamp is
    /// got): fitting it plays the plug clip, the jet's start (its events lift the jet and the
    /// camera) and flies the elevator to location8.
    /// </summary>
    private static void SpaceLamp(GameObject enter, ElevatorDisks elevator)
    {
        // This is the boarding cutscene Elevator created; its PlugSpaceLamp is the PlugSpaceLampCB
        // bubble placed in the cabin.
        CS_loc4_EleEnter board = Object.FindObjectOfType<CS_loc4_EleEnter>();
        var fly = SceneData.Child(elevator.gameObject, "CS_com_PlugSpaceLamp").AddComponent<CS_com_PlugSpaceLamp>();
        fly.Elevator = elevator.Elevator;
        fly.Eye1 = elevator.Eye1;
        fly.Anim = SceneData.Child(fly.gameObject, "Anim").AddComponent<MultiObjectAnimation>();
        // The last argument of LocationScenes.Clip is an event frame, -1 meaning none; the palm's
        // 60-frame jumps use 30, which their summary calls the half-way event.
        fly.Anim.AddAnimators = new[] { Hidden(LocationScenes.Clip(fly.Anim, "pluglamp", 45, tk2dSpriteAnimationClip.WrapMode.Once, 15)) };
        fly.Jet = SceneData.Child(fly.gameObject, "Jet").AddComponent<MultiObjectAnimation>();
        tk2dSpriteAnimator start = Hidden(LocationScenes.Clip(fly.Jet, "start", 60, tk2dSpriteAnimationClip.WrapMode.Once, 20));
        // A second event on the start clip, told apart from the one at frame 20 by eventInt 1;
        // frames[40] needs at least 41 frames, and the clip is built with 60.
        start.DefaultClip.frames[40].triggerEvent = true;
        start.DefaultClip.frames[40].eventInt = 1;
        fly.Jet.AddAnimators = new[]
        {
            start,
            Hidden(LocationScenes.Clip(fly.Jet, "jetleft", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(fly.Jet, "jetright", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(fly.Jet, "body", 30, tk2dSpriteAnimationClip.WrapMode.Once, 10))
        };
        fly.ElevatorHolder = SceneData.Child(fly.gameObject, "ElevatorHolder");
        // Empty arrays rather than null leave the cutscene nothing to light or hide when it
        // iterates them.
        fly.InsideSprites = new tk2dSprite[0];
        fly.LampsGlow = new GameObject[0];
        // The jet rises 30 units; the camera moves to (-37, 20) over CamFlyTime 2 s while the
        // elevator takes EleFlyTime 2 s.
        fly.JetHeight = 30f;
        fly.CameraHeight = new Vector2(ElevatorPlace.x, 20f);
        fly.CamFlyTime = 2f;
        fly.EleFlyTime = 2f;
        fly.CameraPosition = ElevatorPlace;
        fly.CameraZoom = 1.5f;
        fly.PlayPosition = ElevatorPlace.x;
        fly.PlayDirection = Directions.RIGHT;
        // Wired to Play, not MoveToPlay as the house and shaman bubbles are.
        SceneData.OnClick(board.PlugSpaceLamp, typeof(ClickBubble)).AddListener(fly.Play);
    }

    /// <summary>
    /// The party by the rapper and its panic: the band, the rapper, two dancers (their groups) and
    /// the UFO with its ten rays, and the ground's controller, which sets the party or the panic by
    /// Pip's spikes, starts the panic when a spiky Pip passes X -22.5, and makes the hookah's
    /// smoke heavy between X 15 and 20. The low-end setting's object, with nothing to hide.
    /// </summary>
    private static void Party(GameObject enter)
    {
        // The arrival cutscene's musicians and rapper are reused, so the panic animates the same
        // objects the party started.
        CS_loc4_PartyStartElevatorArrive arrive = enter.GetComponent<Enter_Location4>().ElevatorArrive;
        var panic = SceneData.Child(enter, "CS_loc4_Panic").AddComponent<CS_loc4_Panic>();
        panic.Musicants = arrive.Musicants;
        // Location1Cutscenes.Add joins the existing animators with the two new panic clips,
        // leaving the originals in place.
        panic.Musicants.Animators = Location1Cutscenes.Add(panic.Musicants.Animators, new[]
        {
            Hidden(LocationScenes.Clip(panic.Musicants, "idle3", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1)),
            Hidden(LocationScenes.Clip(panic.Musicants, "scared", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1))
        });
        panic.Raper = arrive.Raper;
        panic.Raper.Animators = Location1Cutscenes.Add(panic.Raper.Animators, new[]
        {
            Hidden(LocationScenes.Clip(panic.Raper, "scared", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1)),
            Hidden(LocationScenes.Clip(panic.Raper, "scaredloop", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1))
        });
        // PipGroundCtrl is the ground controller from the summary: it holds the panic, the dancer
        // groups and Pip's body and transform.
        var ground = new GameObject("PipGroundCtrl").AddComponent<PipGroundCtrl>();
        ground.DancersFront = SceneData.Child(ground.gameObject, "DancersFront").AddComponent<MultiObjectGroup>();
        ground.DancersBack = SceneData.Child(ground.gameObject, "DancersBack").AddComponent<MultiObjectGroup>();
        // Each dancer stands on the slope: x -4 gives Height 0.65 of the way, y -8.2875; x 1 gives
        // 0.775, y -8.63125.
        panic.Dancers = new[] { Dancer(ground.DancersFront, "DancerFront", -4f), Dancer(ground.DancersBack, "DancerBack", 1f) };
        panic.Ufo = SceneData.Child(panic.gameObject, "Ufo").AddComponent<MultiObjectAnimation>();
        // At the rapper's x, so the UFO hovers over the party.
        panic.Ufo.transform.position = new Vector3(-1.5f, 0f, 0f);
        var rays = new List<tk2dSprite>();
        // Runs for i 0 to 10: eleven sprites, "idle" then ray1 to ray10, the ten rays of the
        // summary.
        for (int i = 0; i <= 10; i++)
        {
            rays.Add(SceneData.Child(panic.Ufo.gameObject, i == 0 ? "idle" : "ray" + i).AddComponent<tk2dSprite>());
        }
        panic.Ufo.Sprites = rays.ToArray();
        panic.Ufo.AddAnimators = new[]
        {
            Hidden(LocationScenes.Clip(panic.Ufo, "roots", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(panic.Ufo, "lights", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1))
        };
        CS_loc4_RaperGiveFlowers give = Object.FindObjectOfType<CS_loc4_RaperGiveFlowers>();
        // Both bubbles come from Snow; if it had not run, FindObjectOfType would return null and
        // this line would throw.
        panic.DisableCB = new[] { Object.FindObjectOfType<CS_loc4_RaperSpeakFirst>().SpeakFirstClickBubble, give.GiveFlowersClickBubble };
        panic.MusicSoundArea = enter.GetComponent<Enter_Location4>().MusicSoundArea;
        // The panic's camera centres on the rapper, who stands at (-1.5, -8.5).
        panic.CameraPosition = new Vector2(-1.5f, -8f);
        ground.Panic = panic;
        // Pip is looked up twice, once for his Rigidbody2D and once for his transform; both must
        // exist.
        ground.PipRig = Object.FindObjectOfType<Pip>().GetComponent<Rigidbody2D>();
        ground.PipT = Object.FindObjectOfType<Pip>().transform;

        // Empty arrays give the low-end setting no sea materials to swap and no objects to
        // disable.
        var low = new GameObject("SO_loc4_optimisation").AddComponent<SO_loc4_optimisation>();
        low.SeaMaterials = new Material[0];
        low.DisableObjects = new GameObject[0];
    }

    /// <summary>
    /// Creates one dancer under its group, places it on the ground at x, and registers it in the
    /// group's MultiObjects, which must already be a list.
    /// </summary>
    private static MultiObjectAnimation Dancer(MultiObjectGroup group, string name, float x)
    {
        var dancer = SceneData.Child(group.gameObject, name).AddComponent<MultiObjectAnimation>();
        dancer.transform.position = new Vector3(x, Location4Ground.Height(x), 0f);
        // Only idle loops at rest; scared plays once and loop then repeats, all hidden until
        // played.
        dancer.Animators = new[]
        {
            Hidden(LocationScenes.Clip(dancer, "idle", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(dancer, "scared", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1)),
            Hidden(LocationScenes.Clip(dancer, "loop", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1))
        };
        group.MultiObjects.Add(dancer);
        return dancer;
    }

    /// <summary>
    /// The shaman in his house at X 40: the animations and speech bubbles his cutscenes play, the
    /// bubbles he offers (over him, from X 38) wired to those cutscenes (the good talks, the hand
    /// for the lamp, the angry talks, the kill; their camera on him), and the space lamp's bubble
    /// the kill enables.
    /// </summary>
    private static void Shaman(ShamanHouse house)
    {
        ShamanController shaman = Object.FindObjectOfType<ShamanController>();
        // The shaman stands at (40, 13.4), on the HouseIn zone that spans X 33 to 46.
        shaman.transform.position = new Vector3(40f, HouseY, 0f);
        MultiObjectAnimation anim = shaman.Shaman;
        // The existing animators are copied into a list so the new clips are appended, not
        // substituted.
        var main = new List<tk2dSpriteAnimator>(anim.Animators);
        foreach (string name in new[] { "speak_start", "speak", "speak_end", "angry_start", "speakangry", "angry_end", "dead", "scratchin" })
        {
            // speak and speakangry loop while a line is shown; dead carries an event at frame 15;
            // the rest play once with none.
            main.Add(Hidden(LocationScenes.Clip(anim, name, 30, name == "speak" || name == "speakangry" ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once, name == "dead" ? 15 : -1)));
        }
        tk2dSpriteAnimator hand = Hidden(LocationScenes.Clip(anim, "btnhand", 60, tk2dSpriteAnimationClip.WrapMode.Once, 20));
        // Like the jet's start, btnhand gets a second event at frame 40 marked eventInt 1, beside
        // the one at 20.
        hand.DefaultClip.frames[40].triggerEvent = true;
        hand.DefaultClip.frames[40].eventInt = 1;
        main.Add(hand);
        anim.Animators = main.ToArray();
        anim.AddAnimators = new[]
        {
            Hidden(LocationScenes.Clip(anim, "givehand", 90, tk2dSpriteAnimationClip.WrapMode.Once, 10)),
            Hidden(LocationScenes.Clip(anim, "getlamp", 60, tk2dSpriteAnimationClip.WrapMode.Once, 20)),
            Hidden(LocationScenes.Clip(anim, "getlampevil", 60, tk2dSpriteAnimationClip.WrapMode.Once, 20)),
            Hidden(LocationScenes.Clip(anim, "kill", 45, tk2dSpriteAnimationClip.WrapMode.Once, -1))
        };
        var sprites = new List<tk2dSprite>();
        // Two extra sprites, hidden until a cutscene shows them; the names are kept as the scene
        // uses them.
        foreach (string name in new[] { "nakonechnik", "deadspr" })
        {
            var sprite = SceneData.Child(anim.gameObject, name).AddComponent<tk2dSprite>();
            sprite.gameObject.SetActive(false);
            sprites.Add(sprite);
        }
        anim.Sprites = sprites.ToArray();
        var speech = SceneData.Child(shaman.gameObject, "ShamanBubbles").AddComponent<MultiObjectAnimation>();
        var lines = new List<tk2dSpriteAnimator>();
        // One speech-bubble clip per line, each played once with no event.
        foreach (string name in new[] { "shaman1", "pip", "shaman2", "shaman3_70" })
        {
            lines.Add(Hidden(LocationScenes.Clip(speech, name, 60, tk2dSpriteAnimationClip.WrapMode.Once, -1)));
        }
        speech.AddAnimators = lines.ToArray();

        // The bubble list belongs to the scene's ShamanController; its index order decides which
        // cutscene each bubble opens.
        List<ClickBubble> bubbles = shaman.Bubbles.Bubbles;
        for (int i = 0; i < bubbles.Count; i++)
        {
            // Bubble 6, the kill bubble, sits at X 41.5 and the rest at 40; z steps by 0.01 so no
            // two share a depth, e.g. bubble 3 at -5.03.
            Place(bubbles[i], new Vector3(i == 6 ? 41.5f : 40f, HouseY + 2f, -5f - 0.01f * i));
        }
        GameObject holder = SceneData.Child(shaman.gameObject, "Cutscenes");
        var firstGood = holder.AddComponent<CS_loc4_ShamanSpeakFirstGood>();
        firstGood.Shaman = anim;
        firstGood.ShamanBubbles = speech;
        firstGood.SpeakFirstGoodCB = bubbles[0];
        firstGood.HandCB = bubbles[1];
        firstGood.SpeakSecondGoodCB = bubbles[2];
        var secondGood = holder.AddComponent<CS_loc4_ShamanSpeakSecondGood>();
        secondGood.Shaman = anim;
        secondGood.ShamanBubbles = speech;
        var angry = holder.AddComponent<CS_loc4_ShamanSpeakAngry>();
        angry.Shaman = anim;
        angry.ShamanBubbles = speech;
        var angryTech = holder.AddComponent<CS_loc4_ShamanSpeakAngryTech>();
        angryTech.Shaman = anim;
        angryTech.ShamanBubbles = speech;
        var give = holder.AddComponent<CS_loc4_GiveHandGetLamp>();
        give.Shaman = anim;
        give.ShamanHouse = house.Anim;
        give.Bubbles = shaman.Bubbles;
        var kill = holder.AddComponent<CS_loc4_KillShaman>();
        kill.Shaman = anim;
        kill.Bubbles = shaman.Bubbles;
        var lamp = holder.AddComponent<CS_loc4_PipGetSpaceLamp>();
        lamp.Shaman = anim;
        lamp.ShamanHouse = house.Anim;
        // One bubble serves both cutscenes, so the kill can enable the bubble that the lamp
        // cutscene listens to.
        lamp.GetSpaceLampCB = kill.GetSpaceLampCB = Bubble(shaman.gameObject, "GetSpaceLampCB", new Vector3(38.5f, HouseY + 2f, -5f));
        // Maps bubble index to cutscene: 0 first good talk, 1 the hand, 2 second good talk, 3
        // angry, 4 and 5 angry tech, 6 and 7 the kill; more than eight bubbles would run past this
        // array.
        CutsceneBase[] targets = { firstGood, give, secondGood, angry, angryTech, angryTech, kill, kill };
        for (int i = 0; i < bubbles.Count; i++)
        {
            // Every talk walks Pip to X 38 facing right, with the camera at (38, 15.4) and zoom
            // 1.4.
            targets[i].PlayPosition = 38f;
            targets[i].PlayDirection = Directions.RIGHT;
            targets[i].CameraPosition = new Vector2(38f, HouseY + 2.5f);
            targets[i].CameraZoom = 1.4f;
            SceneData.OnClick(bubbles[i], typeof(ClickBubble)).AddListener(targets[i].MoveToPlay);
        }
        // The lamp bubble is not in the shaman's list, so the same staging is set here by hand.
        lamp.PlayPosition = 38f;
        lamp.PlayDirection = Directions.RIGHT;
        lamp.CameraPosition = new Vector2(38f, HouseY + 2.5f);
        lamp.CameraZoom = 1.4f;
        SceneData.OnClick(lamp.GetSpaceLampCB, typeof(ClickBubble)).AddListener(lamp.MoveToPlay);
    }

    /// <summary>
    /// The way to the snow: the fish and the flowers the arrival offers in the elevator (their
    /// bubbles play the elevator's pickups), the rapper at X -1.5 (his talk, and the flowers he
    /// trades for the snow lamp), and the plug bubble in the elevator that the trade enables, whose
    /// cutscene fits the snow lamp (its clip's three events) and lights the snow pose's lamps.
    /// </summary>
    private static void Snow(GameObject enter, ElevatorDisks elevator)
    {
        CS_loc4_PartyStartElevatorArrive arrive = enter.GetComponent<Enter_Location4>().ElevatorArrive;
        MultiObjectAnimation cabin = elevator.Elevator;
        // The four new clips go to AddAnimators, leaving the cabin's main animators as they were.
        cabin.AddAnimators = Location1Cutscenes.Add(cabin.AddAnimators, new[]
        {
            Hidden(LocationScenes.Clip(cabin, "fish", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(cabin, "pipidle", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(cabin, "getfish", 45, tk2dSpriteAnimationClip.WrapMode.Once, 15)),
            Hidden(LocationScenes.Clip(cabin, "getflower", 45, tk2dSpriteAnimationClip.WrapMode.Once, 15))
        });
        var sprites = new List<tk2dSprite>(cabin.Sprites);
        foreach (string name in new[] { "flowers", "plug" })
        {
            var sprite = SceneData.Child(cabin.gameObject, name).AddComponent<tk2dSprite>();
            sprite.gameObject.SetActive(false);
            sprites.Add(sprite);
        }
        cabin.Sprites = sprites.ToArray();
        // Assigning to Vector2 drops z, giving (-37, -4.5) as the pickups' camera target.
        Vector2 place = ElevatorPlace;
        var fish = SceneData.Child(arrive.gameObject, "CS_loc3_getFish").AddComponent<CS_loc3_getFish>();
        fish.Elevator = cabin;
        // One chained assignment gives the arrival and the pickup cutscene the same bubble, at
        // (-36, -3.5, -5); the flowers bubble mirrors it at X -38.
        fish.GetFishClickBubble = arrive.FishCB = Bubble(arrive.gameObject, "FishCB", ElevatorPlace + new Vector3(1f, 1f, -5f));
        fish.CamPos = place;
        fish.PipPos = new Vector2(ElevatorPlace.x, FloorY);
        SceneData.OnClick(fish.GetFishClickBubble, typeof(ClickBubble)).AddListener(fish.Play);
        var flowers = SceneData.Child(arrive.gameObject, "CS_loc3_elevatorGetFlowers").AddComponent<CS_loc3_elevatorGetFlowers>();
        flowers.Elevator = cabin;
        flowers.GetFlowersClickBubble = arrive.FlowersCB = Bubble(arrive.gameObject, "FlowersCB", ElevatorPlace + new Vector3(-1f, 1f, -5f));
        flowers.CamPos = place;
        flowers.PipPos = new Vector2(ElevatorPlace.x, FloorY);
        SceneData.OnClick(flowers.GetFlowersClickBubble, typeof(ClickBubble)).AddListener(flowers.Play);

        MultiObjectAnimation raper = arrive.Raper;
        // The rapper stands at (-1.5, -8.5), so the party, panic and UFO centre on X -1.5.
        raper.transform.position = new Vector3(-1.5f, -8.5f, 0f);
        raper.Animators = Location1Cutscenes.Add(raper.Animators, new[]
        {
            Hidden(LocationScenes.Clip(raper, "idle2", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(raper, "speak", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(raper, "getbtn", 90, tk2dSpriteAnimationClip.WrapMode.Once, 30))
        });
        raper.AddAnimators = new[]
        {
            Hidden(LocationScenes.Clip(raper, "pip_b", 45, tk2dSpriteAnimationClip.WrapMode.Once, -1)),
            Hidden(LocationScenes.Clip(raper, "nigga_b", 45, tk2dSpriteAnimationClip.WrapMode.Once, -1))
        };
        var speak = SceneData.Child(raper.gameObject, "CS_loc4_RaperSpeakFirst").AddComponent<CS_loc4_RaperSpeakFirst>();
        var give = SceneData.Child(raper.gameObject, "CS_loc4_RaperGiveFlowers").AddComponent<CS_loc4_RaperGiveFlowers>();
        speak.Raper = give.Raper = raper;
        speak.SpeakFirstClickBubble = Bubble(raper.gameObject, "SpeakFirstCB", new Vector3(-1.5f, -8f, -5f));
        // Only the talk bubble starts enabled; the flowers bubble at the same x and y, 0.1 apart
        // in z, starts disabled.
        speak.SpeakFirstClickBubble.Enabled = true;
        speak.GiveFlowersClickBubble = give.GiveFlowersClickBubble = Bubble(raper.gameObject, "GiveFlowersCB", new Vector3(-1.5f, -8f, -5.1f));
        // Both rapper cutscenes walk Pip to X -3, facing right toward the rapper at -1.5.
        speak.PlayPosition = give.PlayPosition = -3f;
        speak.PlayDirection = give.PlayDirection = Directions.RIGHT;
        SceneData.OnClick(speak.SpeakFirstClickBubble, typeof(ClickBubble)).AddListener(speak.MoveToPlay);
        SceneData.OnClick(give.GiveFlowersClickBubble, typeof(ClickBubble)).AddListener(give.MoveToPlay);

        var plug = SceneData.Child(elevator.gameObject, "CS_loc4_ElevatorPlugSnow").AddComponent<CS_loc4_ElevatorPlugSnow>();
        DisksCtrl disks = elevator.DisksInterfaceHandler.GetComponent<DisksCtrl>();
        Enter_Location4 entry = enter.GetComponent<Enter_Location4>();
        // The same Lamps object goes to the plug cutscene, the location's entry and the StoryLamps
        // added below, so each lights one set of lamps.
        plug.LampsPhiz = entry.PhizLamps = disks.Lamps;
        plug.LampsAstral = entry.AstralLamps = SceneData.Child(elevator.gameObject, "AstralLamps").AddComponent<MultiObjectAnimation>();
        var astralSnow = SceneData.Child(plug.LampsAstral.gameObject, "snow").AddComponent<tk2dSprite>();
        astralSnow.gameObject.SetActive(false);
        plug.LampsAstral.Sprites = new[] { astralSnow };
        var story = disks.gameObject.AddComponent<StoryLamps>();
        story.Lamps = disks.Lamps;
        story.AstralLamps = plug.LampsAstral;
        plug.Plug = SceneData.Child(plug.gameObject, "Plug").AddComponent<MultiObjectAnimation>();
        // With the event at frame 10 from Clip and those set at 25 and 40, the fit has the three
        // events of the summary.
        tk2dSpriteAnimator fit = LocationScenes.Clip(plug.Plug, "snow", 60, tk2dSpriteAnimationClip.WrapMode.Once, 10);
        fit.DefaultClip.frames[25].triggerEvent = true;
        fit.DefaultClip.frames[40].triggerEvent = true;
        plug.Plug.Animators = new[] { fit };
        plug.Patron = SceneData.Child(plug.gameObject, "Patron");
        // Shared with the flowers trade as its PlugLampClickBubble, which it enables; the bubble
        // sits at (-38.5, -5, -5).
        plug.PlugSnowClickBubble = give.PlugLampClickBubble = Bubble(elevator.gameObject, "PlugSnowCB", ElevatorPlace + new Vector3(-1.5f, -0.5f, -5f));
        // Pip plays the fit at X -37.5, facing left.
        plug.PlayPosition = ElevatorPlace.x - 0.5f;
        plug.PlayDirection = Directions.LEFT;
        SceneData.OnClick(plug.PlugSnowClickBubble, typeof(ClickBubble)).AddListener(plug.MoveToPlay);

        Pip pip = Object.FindObjectOfType<Pip>();
        var library = pip.SpriteAnimator.GetComponent<tk2dSpriteAnimation>();
        // The clip array is copied to a list, extended and written back; Speak2 is 24 frames at 24
        // fps, a one-second loop.
        library.clips = new List<tk2dSpriteAnimationClip>(library.clips) { SceneData.Clip("Speak2", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Loop) }.ToArray();
    }

    /// <summary>The floor tap zones, one active at a time (Right while Pip is in the elevator).</summary>
    private static RadioObjects Floors()
    {
        // Only one zone is active at a time; the five spans follow from centre and width, e.g.
        // Demo: -34.5 ± 4.5 is -39 to -30, clamped to -38.5 and -30.5.
        var floors = new GameObject("FloorTapZones").AddComponent<RadioObjects>();
        floors.Objects.Add(Floor(floors, "Right", -37f, FloorY, 4f, new Vector2(-38.5f, -35.5f)));
        floors.Objects.Add(Floor(floors, "Demo", -34.5f, FloorY, 9f, new Vector2(-38.5f, -30.5f)));
        // Whole runs -39 to 25 and sits 1.5 lower, at y -8; its 7-unit-tall box reaches down the
        // slope to -9.25.
        floors.Objects.Add(Floor(floors, "Whole", -7f, FloorY - 1.5f, 64f, new Vector2(-38.5f, 25f)));
        floors.Objects.Add(Floor(floors, "HouseOut", 27f, HouseY, 14f, new Vector2(21f, 33f)));
        floors.Objects.Add(Floor(floors, "HouseIn", 39.5f, HouseY, 13f, new Vector2(33.5f, 45f)));
        // Pip starts in the elevator, so Right is the first active zone.
        floors.SetActiveRadio("Right");
        // Reuses the scene's WasdController when there is one, or makes one, so the keys know
        // every zone.
        var keys = Object.FindObjectOfType<WasdController>();
        if (keys == null)
        {
            keys = new GameObject("WasdController").AddComponent<WasdController>();
        }
        keys.FloorTapZones = floors.Objects.ToArray();
        // Location4Ground reads these zones to skip Pip's snapping while a house floor is active.
        floors.gameObject.AddComponent<Location4Ground>().Floors = floors;
        return floors;
    }

    /// <summary>
    /// Makes one tap zone: a Floor-tagged box 7 tall at (x, y) whose FloorArea clamps Pip's x to
    /// clamp. The Floor tag must exist in the project's tags.
    /// </summary>
    private static GameObject Floor(RadioObjects floors, string name, float x, float y, float width, Vector2 clamp)
    {
        GameObject floor = SceneData.Child(floors.gameObject, name);
        floor.tag = "Floor";
        floor.transform.position = new Vector3(x, y, 0f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(width, 7f);
        floor.AddComponent<FloorArea>().Clamp = clamp;
        return floor;
    }

    /// <summary>
    /// The elevator's way in (its click area, shown once Pip is out) and out (a tap on the Right
    /// floor), the second arrival (the party pose's, its camera on the elevator), the location's
    /// own prepare and cancel cutscenes of the party and snow poses (the snow start button is
    /// ca_arctic), and the fly-out that each start button plays.
    /// </summary>
    private static void Elevator(GameObject enter, ElevatorDisks elevator, RadioObjects floors)
    {
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        // A 4 by 4 area over the elevator at (-37, -4.5, -4), hidden until the exit cutscene shows
        // it.
        ClickArea board = Area<ClickArea>(elevator.gameObject, "EnterElevatorCA", ElevatorPlace + new Vector3(0f, 0f, -4f), 4f);
        board.gameObject.SetActive(false);
        GameObject block = SceneData.Child(elevator.gameObject, "EleBlock");
        GameObject outBlock = SceneData.Child(elevator.gameObject, "EleOutBlock");
        // EleBlock starts hidden and EleOutBlock shown, the state for Pip inside.
        block.SetActive(false);
        // The space lamp's bubble at (-38.5, -2, -5), shared by the exit and boarding cutscenes
        // and clicked through to CS_com_PlugSpaceLamp.
        ClickBubble plug = Bubble(elevator.gameObject, "PlugSpaceLampCB", ElevatorPlace + new Vector3(-1.5f, 2.5f, -5f));

        var exit = SceneData.Child(enter, "CS_loc4_EleExit").AddComponent<CS_loc4_EleExit>();
        exit.Elevator = elevator.Elevator;
        exit.EnterElevatorClickArea = board;
        exit.EleBlock = block;
        exit.EleOutBlock = outBlock;
        exit.ColliderSmall = elevator.MobileCollider;
        exit.ColliderBig = elevator.BigDisk;
        exit.DisksController = elevator;
        exit.BorderLeft = camera.LeftBorder;
        exit.BorderRight = camera.RightBorder;
        // Leaving the elevator opens the camera to -48 to 26; boarding sets -44 and -29 again.
        exit.BorderLeftX = -48f;
        exit.BorderRightX = 26f;
        exit.PlugSpaceLamp = plug;
        exit.FloorTapZones = floors;
        // The exit area at (-33.5, -4, -3) starts hidden; Help receives it so the help cutscene
        // can show it.
        GameObject exitCA = Area<ClickArea>(elevator.gameObject, "ElevatorExitCA", new Vector3(-33.5f, -4f, -3f), 1.5f).gameObject;
        exitCA.SetActive(false);
        SceneData.OnClick(exitCA.GetComponent<ClickArea>(), typeof(ClickArea)).AddListener(exit.Play);
        Help(enter, exitCA);

        var board2 = SceneData.Child(enter, "CS_loc4_EleEnter").AddComponent<CS_loc4_EleEnter>();
        board2.Elevator = elevator.Elevator;
        board2.EnterElevatorClickArea = board;
        board2.EleBlock = block;
        board2.EleOutBlock = outBlock;
        board2.ColliderSmall = elevator.MobileCollider;
        board2.ColliderBig = elevator.BigDisk;
        board2.DisksController = elevator;
        board2.BorderLeft = camera.LeftBorder;
        board2.BorderRight = camera.RightBorder;
        board2.BorderLeftX = -44f;
        board2.BorderRightX = -29f;
        board2.PlugSpaceLamp = plug;
        board2.FloorTapZones = floors;
        board2.PlayPosition = ElevatorPlace.x;
        board2.PlayDirection = Directions.RIGHT;
        board2.CameraPosition = new Vector2(-36.8f, -4.2f);
        board2.CameraZoom = 1.5f;
        SceneData.OnClick(board, typeof(ClickArea)).AddListener(board2.Play);
        // Reuses an existing CS_loc4_ArriveSecond or makes one under enter, so exactly one is
        // configured below.
        enter.GetComponent<Enter_Location4>().ArriveSecond = Object.FindObjectOfType<CS_loc4_ArriveSecond>();
        if (enter.GetComponent<Enter_Location4>().ArriveSecond == null)
        {
            enter.GetComponent<Enter_Location4>().ArriveSecond = SceneData.Child(enter, "ArriveSecond").AddComponent<CS_loc4_ArriveSecond>();
        }
        CS_loc4_ArriveSecond second = enter.GetComponent<Enter_Location4>().ArriveSecond;
        second.Elevator = elevator.Elevator;
        second.Eye1 = elevator.Eye1;
        second.ElevatorCtrl = elevator;
        second.Floor = floors;
        second.CameraPosition = new Vector2(-36.8f, -4.2f);
        second.CameraZoom = 1.5f;

        var pinkOn = SceneData.Child(elevator.gameObject, "CS_loc4_PinkOn").AddComponent<CS_loc4_PinkOn>();
        pinkOn.Elevator = elevator.Elevator;
        pinkOn.Eye1 = elevator.Eye1;
        pinkOn.Button = elevator.Button;
        elevator.PartyOn = pinkOn.gameObject;
        var partyOff = SceneData.Child(elevator.gameObject, "CS_loc4_PartyButton").AddComponent<CS_loc4_PartyButton>();
        partyOff.Elevator = elevator.Elevator;
        partyOff.Eye1 = elevator.Eye1;
        elevator.PartyOff = partyOff.gameObject;
        // Registers the four scene states the party and panic cutscenes switch between.
        SceneData.AddSceneStates("pink");
        SceneData.AddSceneStates("outside");
        SceneData.AddSceneStates("tentacle");
        SceneData.AddSceneStates("scared");

        // The snow button is renamed before the loop, which looks it up as ca_arctic; a later
        // lookup of ca_snow would find nothing.
        GameObject arctic = elevator.Button.FindObject("ca_snow");
        arctic.name = "ca_arctic";
        var snowOn = SceneData.Child(elevator.gameObject, "CS_loc4_SnowOn").AddComponent<CS_loc4_SnowOn>();
        snowOn.Elevator = elevator.Elevator;
        snowOn.Eye1 = elevator.Eye1;
        snowOn.Button = elevator.Button;
        snowOn.ElevatorSprites = new tk2dSprite[0];
        elevator.SnowOn = snowOn.gameObject;
        var snowOff = SceneData.Child(elevator.gameObject, "CS_loc4_SnowOff").AddComponent<CS_loc4_SnowOff>();
        snowOff.Elevator = elevator.Elevator;
        snowOff.Eye1 = elevator.Eye1;
        snowOff.Button = elevator.Button;
        snowOff.ElevatorSprites = new tk2dSprite[0];
        elevator.SnowOff = snowOff.gameObject;

        // Rows of (button key, next location); the loop builds one fly-out per row, four in all.
        string[,] destinations = { { "party", "location4" }, { "snow", "location5" }, { "tech", "location6" }, { "tree", "location7" } };
        for (int i = 0; i < destinations.GetLength(0); i++)
        {
            var flyOut = SceneData.Child(elevator.gameObject, "FlyOut_" + destinations[i, 1]).AddComponent<CS_loc4_ElevatorFlyOut>();
            flyOut.Elevator = elevator.Elevator;
            flyOut.Eye1 = elevator.Eye1;
            flyOut.Button = elevator.Button;
            flyOut.NextLocation = destinations[i, 1];
            flyOut.InsideSprites = new tk2dSprite[0];
            flyOut.LampsGlow = new GameObject[0];
            flyOut.DeactivateObjects = new GameObject[0];
            string button = destinations[i, 0] == "snow" ? "ca_arctic" : "ca_" + destinations[i, 0];
            UnityEvent click = SceneData.OnClick(elevator.Button.FindObject(button).GetComponent<ClickArea>(), typeof(ClickArea));
            // The button's existing listener is the Out_ cutscene under the elevator, which must
            // exist, or Find returns null and this throws; replacing it makes each button play the
            // fly-out.
            click.RemoveListener(elevator.transform.Find("Out_" + destinations[i, 0]).GetComponent<CS_com_EleavtorOut>().Play);
            click.AddListener(flyOut.Play);
        }
    }

    /// <summary>
    /// Pip's call for help in the elevator (the arrival's help bubble plays it): his speech, the
    /// help bubble's clip, the target shown on the interface, and then the elevator's exit.
    /// </summary>
    private static void Help(GameObject enter, GameObject exitCA)
    {
        // The help cutscene hangs under the arrival, whose help bubble plays it.
        CS_loc4_PartyStartElevatorArrive arrive = enter.GetComponent<Enter_Location4>().ElevatorArrive;
        var help = SceneData.Child(arrive.gameObject, "CS_loc4_HelpBubble").AddComponent<CS_loc4_HelpBubble>();
        help.Animations = SceneData.Child(help.gameObject, "Animations").AddComponent<MultiObjectAnimation>();
        help.Animations.AddAnimators = new[] { Hidden(LocationScenes.Clip(help.Animations, "help_bubble", 45, tk2dSpriteAnimationClip.WrapMode.Once, -1)) };
        // A hidden Image under the UI manager, which the cutscene shows as the help target.
        help.Target = SceneData.Child(Object.FindObjectOfType<UIManagerNew>().gameObject, "HelpTarget");
        SceneFiller.AddWithRequired(help.Target, typeof(UnityEngine.UI.Image));
        help.Target.SetActive(false);
        help.ElevatorExitCA = exitCA;
        help.CameraPosition = new Vector2(-36.8f, -4.2f);
        help.CameraZoom = 1.5f;
        // The help bubble sits just above the elevator at (-37, -3, -5).
        arrive.HelpCB = Bubble(arrive.gameObject, "HelpCB", new Vector3(-37f, -3f, -5f));
        SceneData.OnClick(arrive.HelpCB, typeof(ClickBubble)).AddListener(help.Play);

        Pip pip = Object.FindObjectOfType<Pip>();
        var library = pip.SpriteAnimator.GetComponent<tk2dSpriteAnimation>();
        // Pip's library gains a Speak clip, 24 frames at 24 fps played once, for the help speech.
        library.clips = new List<tk2dSpriteAnimationClip>(library.clips) { SceneData.Clip("Speak", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once) }.ToArray();
    }

    /// <summary>
    /// The seller's bubbles over him (the ticket's click also plays the hand-over), his floor
    /// zones, and his atlas movies: each animation's frames across two atlases of the location's
    /// bundle (blank art).
    /// </summary>
    private static void Seller(RadioObjects floors)
    {
        // The seller comes from Location4Billeter.Add, which made its bubbles and seven animators.
        SO_loc4_Billeter seller = Object.FindObjectOfType<SO_loc4_Billeter>();
        seller.FloorTapZones = floors;
        foreach (ClickBubble bubble in new[] { seller.PurchaseCB, seller.TicketCB })
        {
            // Both bubbles sit 1.5 above the seller in local space, with a 1.5 by 1.5 box,
            // clickable at any distance.
            bubble.transform.localPosition = new Vector3(0f, 1.5f, -5f);
            bubble.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            bubble.AnyDistance = true;
        }
        GameObject pass = SceneData.Child(seller.gameObject, "PassBlock");
        pass.SetActive(false);
        // One hidden block shared by the seller and the hand-over cutscene, so either can activate
        // it.
        seller.PassActivate = new[] { pass };

        var give = SceneData.Child(seller.gameObject, "CS_loc4_PipGiveTicket").AddComponent<CS_loc4_PipGiveTicket>();
        give.BilliterAnim = seller.BilleterAnim;
        give.TicketCB = seller.TicketCB;
        give.FloorTapZones = floors;
        give.PassActivate = seller.PassActivate;
        give.CameraPosition = new Vector2(-32f, -3.7f);
        give.CameraZoom = 1.29f;
        var animators = new List<tk2dSpriteAnimator>(seller.BilleterAnim.Animators);
        // get plays once; its name neither starts with idle nor ends with loop.
        animators.Add(Location4Billeter.Animator(seller.BilleterAnim.transform, "get"));
        seller.BilleterAnim.Animators = animators.ToArray();
        tk2dSpriteAnimator handOver = Location4Billeter.Animator(seller.BilleterAnim.transform, "give");
        // give has 12 frames, so frame 6, the seventh, fires the hand-over's event half-way.
        handOver.DefaultClip.frames[6].triggerEvent = true;
        seller.BilleterAnim.AddAnimators = new[] { handOver };
        SceneData.OnClick(seller.TicketCB, typeof(ClickBubble)).AddListener(give.Play);

        // Runs after get and give are added, and includes inactive objects, so every seller
        // animator, hidden ones too, gets atlases.
        foreach (AtlasMoviePreloaded movie in seller.gameObject.GetComponentsInChildren<AtlasMoviePreloaded>(true))
        {
            tk2dSpriteAnimationClip clip = movie.GetComponent<tk2dSpriteAnimator>().DefaultClip;
            var atlases = new tk2dSpriteCollectionData[2];
            for (int i = 0; i < atlases.Length; i++)
            {
                atlases[i] = SceneData.Child(movie.gameObject, "billeter_" + movie.name + "_" + i).AddComponent<tk2dSpriteCollectionData>();
                atlases[i].spriteCollectionName = atlases[i].name;
                atlases[i].materials = new[] { new Material(Shader.Find("Placeholder")) };
            }
            for (int i = 0; i < clip.frames.Length; i++)
            {
                // Splits frames evenly by integer division: with 12 frames, frames 0 to 5 use
                // atlas 0 (5*2/12 = 0) and 6 to 11 use atlas 1 (6*2/12 = 1).
                clip.frames[i].spriteCollection = atlases[i * atlases.Length / clip.frames.Length];
                // The sprite id is the frame's index in the whole clip, so atlas 1's frames use
                // ids 6 to 11.
                clip.frames[i].spriteId = i;
            }
            if (movie.GetComponent<MeshRenderer>() == null)
            {
                movie.gameObject.AddComponent<MeshRenderer>();
            }
            movie.Enabled = true;
            movie.SpriteCollections = atlases;
            // One bundle name per atlas, both the location4 bundle.
            movie.BundleNames = new[] { "location4" + LocationAtlases.BundleExtension, "location4" + LocationAtlases.BundleExtension };
        }
    }

    /// <summary>What the house's parts share: its animation (door, fall, black cover) and click areas.</summary>
    private class ShamanHouse
    {
        /// <summary>
        /// The palm fly's ShamanHouse animation, which the door, the fall and the house cutscenes
        /// all drive.
        /// </summary>
        public MultiObjectAnimation Anim;
        /// <summary>
        /// The hidden area that takes Pip into the house; the fall and the palm fly receive it too.
        /// </summary>
        public GameObject EnterCA;
    }

    /// <summary>
    /// The shaman's house at X 29.5 to 34 on y 13.4: its door (opening while Pip stands by it),
    /// the click area that takes him in and the one that takes him out again.
    /// </summary>
    private static ShamanHouse House(RadioObjects floors)
    {
        var house = new ShamanHouse();
        DoorController door = Object.FindObjectOfType<DoorController>();
        CS_loc4_PalmFly fly = Object.FindObjectOfType<CS_loc4_PalmFly>();
        house.Anim = fly.ShamanHouse;
        // Add with an empty array yields a copy of the door's animators, which are reparented
        // below and then share one animation with the door.
        house.Anim.Animators = Location1Cutscenes.Add(door.House.Animators, new tk2dSpriteAnimator[0]);
        foreach (tk2dSpriteAnimator animator in house.Anim.Animators)
        {
            animator.transform.SetParent(house.Anim.transform);
        }
        house.Anim.AddAnimators = new[] { Hidden(LocationScenes.Clip(house.Anim, "fall", 60, tk2dSpriteAnimationClip.WrapMode.Once, 10)) };
        // The door object starts hidden; both lamp objects start shown.
        house.Anim.Objects = new[] { Hidden(SceneData.Child(house.Anim.gameObject, "door")), SceneData.Child(house.Anim.gameObject, "LampPhiz"), SceneData.Child(house.Anim.gameObject, "LampAstral") };
        door.House = house.Anim;

        // Enter at (31.75, 14.9) and exit at (34.5, 14.9), each 2 by 2 and hidden until a cutscene
        // shows it.
        house.EnterCA = Area<ClickArea>(house.Anim.gameObject, "HouseEnterCA", new Vector3(31.75f, HouseY + 1.5f, -2f), 2f).gameObject;
        house.EnterCA.SetActive(false);
        GameObject exitCA = Area<ClickArea>(house.Anim.gameObject, "HouseExitCA", new Vector3(34.5f, HouseY + 1.5f, -2f), 2f).gameObject;
        exitCA.SetActive(false);
        ShamanController shaman = Object.FindObjectOfType<ShamanController>();
        var inside = SceneData.Child(house.Anim.gameObject, "CS_loc4_HouseEnter").AddComponent<CS_loc4_HouseEnter>();
        inside.ShamanHouse = house.Anim;
        inside.HouseEnterCA = house.EnterCA;
        inside.HouseExitCA = exitCA;
        inside.FloorTapZones = floors;
        // Entering plays at X 31.5, by the enter area; exiting at X 34.5, by the exit area.
        inside.PlayPosition = 31.5f;
        door.HouseEnter = inside;
        SceneData.OnClick(house.EnterCA.GetComponent<ClickArea>(), typeof(ClickArea)).AddListener(inside.MoveToPlay);
        var outside = SceneData.Child(house.Anim.gameObject, "CS_loc4_HouseExit").AddComponent<CS_loc4_HouseExit>();
        outside.ShamanHouse = house.Anim;
        outside.HouseEnterCA = house.EnterCA;
        outside.HouseExitCA = exitCA;
        outside.FloorTapZones = floors;
        outside.PlayPosition = 34.5f;
        door.HouseExit = outside;
        SceneData.OnClick(exitCA.GetComponent<ClickArea>(), typeof(ClickArea)).AddListener(outside.MoveToPlay);
        // Without a shaman the house cutscenes get no bubbles; when present, indices 6, 1 and 2
        // are the kill, hand and second good talk bubbles, matching Shaman's mapping.
        if (shaman != null)
        {
            inside.KillCB = outside.KillCB = shaman.Bubbles.Bubbles[6];
            inside.HandCB = outside.HandCB = shaman.Bubbles.Bubbles[1];
            inside.SpeakSecondGoodCB = shaman.Bubbles.Bubbles[2];
            fly.ShamanCntr = shaman.gameObject;
        }

        fly.HouseEnterCA = house.EnterCA;
        fly.FloorTapZones = floors;
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        fly.BorderLeft = camera.LeftBorder;
        fly.BorderRight = camera.RightBorder;
        return house;
    }

    /// <summary>
    /// The palm by X 3.5 (it bows while Pip is within 5 of it): its jump bubble wired to the
    /// jump onto it, the failed jump's bubble to its handler and cutscene, the jumps' clips (the
    /// event half-way), and the bubbleman right of it whose roar bubble sends Pip to roar at him;
    /// his bubbles, blown back at Pip, hurt the bowing palm.
    /// </summary>
    private static void Palm(ShamanHouse house, RadioObjects floors)
    {
        PalmCtrlSM palm = Object.FindObjectOfType<PalmCtrlSM>();
        var animators = new List<tk2dSpriteAnimator>(palm.Palm.Animators);
        // Both jumps are 60 frames with their event at 30, half-way.
        animators.Add(Hidden(LocationScenes.Clip(palm.Palm, "jump", 60, tk2dSpriteAnimationClip.WrapMode.Once, 30)));
        animators.Add(Hidden(LocationScenes.Clip(palm.Palm, "jump2", 60, tk2dSpriteAnimationClip.WrapMode.Once, 30)));
        palm.Palm.Animators = animators.ToArray();
        // The palm's bubble box spans X 3 to 5 and y -9.5 to -4.5; BubbleFlight tests bubbles
        // against this box.
        palm.BubblesCollider.transform.position = new Vector3(4f, -7f, 0f);
        palm.BubblesCollider.AddComponent<BoxCollider2D>().size = new Vector2(2f, 5f);

        // The jump and failed-jump bubbles share a spot at X 4, 0.1 apart in z.
        Place(palm.JumpCB, new Vector3(4f, -6.5f, -5f));
        Place(palm.JumpFailCB, new Vector3(4f, -6.5f, -5.1f));
        var jump = SceneData.Child(palm.gameObject, "CS_loc4_PalmJump").AddComponent<CS_loc4_PalmJump>();
        jump.Palm = palm.Palm;
        jump.JumpClickBubble = palm.JumpCB;
        jump.PalmCtrl = palm;
        jump.BubblemanCB = palm.RoarBubblemanCB;
        // The jump plays from X 3, facing right toward the palm.
        jump.PlayPosition = 3f;
        jump.PlayDirection = Directions.RIGHT;
        SceneData.OnClick(palm.JumpCB, typeof(ClickBubble)).AddListener(jump.MoveToPlay);
        var fail = SceneData.Child(palm.gameObject, "CS_loc4_PalmJumpFail").AddComponent<CS_loc4_PalmJumpFail>();
        fail.Palm = palm.Palm;
        fail.PlayPosition = 3f;
        fail.PlayDirection = Directions.RIGHT;
        palm.JumpFailCS = fail;
        // The failed jump goes through the palm's own JumpFail handler, which holds the fail
        // cutscene set above.
        SceneData.OnClick(palm.JumpFailCB, typeof(ClickBubble)).AddListener(palm.JumpFail);

        Bubbleman(palm);
    }

    /// <summary>
    /// The bubbleman on the ground spline from X -10 to 10, walking between X -6 and 2.4, left of
    /// the palm: his states (the Animator's, built before he wakes), his clips, his roar bubble
    /// over him (Pip roars from 1 unit away) and his bubbles (a prefab: its sprite, pop clip, body
    /// and the flight the engine gives it). Scared by the roar, he blows them away from Pip.
    /// </summary>
    private static void Bubbleman(PalmCtrlSM palm)
    {
        var man = new GameObject("Bubbleman");
        // Kept inactive while built, so his components' Awake waits until BuildPrefab has set up
        // the Animator.
        man.SetActive(false);
        man.AddComponent<Animator>();
        var bubbleman = man.AddComponent<BubbleManController>();
        bubbleman.GroundSpline = SceneData.Child(man, "GroundSpline").AddComponent<Spline>();
        // The spline runs from (-10, -7.875) to (10, -9.25), both heights from
        // Location4Ground.Height.
        bubbleman.GroundSpline.Nodes.Add(new Vector3(-10f, Location4Ground.Height(-10f), 0f));
        bubbleman.GroundSpline.Nodes.Add(new Vector3(10f, Location4Ground.Height(10f), 0f));
        bubbleman.BubblemanHolder = SceneData.Child(man, "Holder").transform;
        // The holder stands on the ground at (1, -8.63125).
        bubbleman.BubblemanHolder.position = new Vector3(1f, Location4Ground.Height(1f), 0f);
        // As fractions of the spline's 20 units: -10 + 20 × 0.2 = -6 and -10 + 20 × 0.62 = 2.4.
        bubbleman.SplinePosBorders = new Vector2(0.2f, 0.62f);
        bubbleman.Speed = 0.05f;
        bubbleman.RoarOffset = 1f;
        bubbleman.PuskProbability = 1f;
        bubbleman.IdleWaitRange = new Vector2(2f, 4f);
        bubbleman.WalkTimeRange = new Vector2(1f, 2f);
        bubbleman.InstantiationDelay = new Vector2(0.2f, 0.4f);
        // Each blow sends 3 to 6 bubbles, spaced 0.2 to 0.4 s apart.
        bubbleman.MinBubblesCount = 3;
        bubbleman.MaxBubblesCount = 6;
        bubbleman.Bubbleman = SceneData.Child(bubbleman.BubblemanHolder.gameObject, "BubblemanAnim").AddComponent<MultiObjectAnimation>();
        bubbleman.Bubbleman.Animators = new[]
        {
            Hidden(LocationScenes.Clip(bubbleman.Bubbleman, "idle", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(bubbleman.Bubbleman, "walk", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(bubbleman.Bubbleman, "pusk", 45, tk2dSpriteAnimationClip.WrapMode.Once, -1)),
            Hidden(LocationScenes.Clip(bubbleman.Bubbleman, "roar", 45, tk2dSpriteAnimationClip.WrapMode.Once, -1))
        };
        bubbleman.RoarClickBubble = palm.RoarBubblemanCB;
        // The roar bubble moves with the holder and sits 1 below it, at (1, -9.63125, -5).
        palm.RoarBubblemanCB.transform.SetParent(bubbleman.BubblemanHolder);
        Place(palm.RoarBubblemanCB, bubbleman.BubblemanHolder.position + new Vector3(0f, -1f, -5f));
        palm.RoarBubblemanCB.Enabled = true;
        SceneData.OnClick(palm.RoarBubblemanCB, typeof(ClickBubble)).AddListener(bubbleman.PipGoRoar);
        // The two pivots sit 1 to each side and 2 below the holder.
        bubbleman.PivotLeft = SceneData.Child(bubbleman.BubblemanHolder.gameObject, "PivotLeft").transform;
        bubbleman.PivotLeft.position = bubbleman.BubblemanHolder.position + new Vector3(-1f, -2f, 0f);
        bubbleman.PivotRight = SceneData.Child(bubbleman.BubblemanHolder.gameObject, "PivotRight").transform;
        bubbleman.PivotRight.position = bubbleman.BubblemanHolder.position + new Vector3(1f, -2f, 0f);

        var bubble = new GameObject("Bubble");
        var controller = bubble.AddComponent<BubbleController>();
        // The bubble loops 10 frames at 10 fps, one second; the pop plays 6 frames at 30 fps, 0.2
        // s, and stays hidden until it bursts.
        controller.Bubble = SceneData.Animator(bubble, "Sprite", SceneData.Clip("bubble", 10, 10f, tk2dSpriteAnimationClip.WrapMode.Loop));
        controller.Expl = SceneData.Animator(bubble, "Expl", SceneData.Clip("pop", 6, 30f, tk2dSpriteAnimationClip.WrapMode.Once));
        controller.Expl.gameObject.SetActive(false);
        controller.Rig = bubble.AddComponent<Rigidbody2D>();
        // Each bubble lives 3 to 5 s, with speed 0.1 to 0.3 and size 0.8 to 1.2.
        controller.LifeRange = new Vector2(3f, 5f);
        controller.SpeedRange = new Vector2(0.1f, 0.3f);
        controller.MaxSizeRange = new Vector2(0.8f, 1.2f);
        bubble.AddComponent<CircleCollider2D>();
        bubble.AddComponent<BubbleFlight>();
        // Registered under Prefabs/Location4/Bubble so instantiation by that path finds this
        // object.
        Simulation.RegisterPrefab("Prefabs/Location4/Bubble", bubble);
        SceneFiller.FillPrefab(bubble);
        bubbleman.Bubbles = new[] { bubble };

        // Builds the Animator's states on the inactive object; only then is he activated.
        AnimatorControllers.BuildPrefab(man);
        man.SetActive(true);

        Pip pip = Object.FindObjectOfType<Pip>();
        var library = pip.SpriteAnimator.GetComponent<tk2dSpriteAnimation>();
        // Adds the Roar clip, 24 frames at 24 fps played once, which PipGoRoar needs.
        library.clips = new List<tk2dSpriteAnimationClip>(library.clips) { SceneData.Clip("Roar", 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once) }.ToArray();
    }

    /// <summary>
    /// The snail with its hookah at X 12, below the house: its bubble plays Pip's smoke (the
    /// achievement).
    /// </summary>
    private static MultiObjectAnimation Smoke()
    {
        var smoke = new GameObject("CS_loc4_PipSmoke").AddComponent<CS_loc4_PipSmoke>();
        smoke.Kalianchik = SceneData.Child(smoke.gameObject, "Kalianchik").AddComponent<MultiObjectAnimation>();
        // The snail stands at (12, -6.5); its idle is left shown and plays at rest.
        smoke.Kalianchik.transform.position = new Vector3(12f, FloorY, 0f);
        smoke.Kalianchik.Animators = new[] { LocationScenes.Clip(smoke.Kalianchik, "idle", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1) };
        smoke.Kalianchik.AddAnimators = new[]
        {
            Hidden(LocationScenes.Clip(smoke.Kalianchik, "smoke", 90, tk2dSpriteAnimationClip.WrapMode.Once, 10)),
            Hidden(LocationScenes.Clip(smoke.Kalianchik, "sos1", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1)),
            Hidden(LocationScenes.Clip(smoke.Kalianchik, "sos2", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1))
        };
        // The smoke plays with Pip at X 16.5, facing right.
        smoke.PlayPosition = 16.5f;
        smoke.PlayDirection = Directions.RIGHT;
        // Enabled from the start, at (13, -7, -5), above the snail.
        ClickBubble bubble = Bubble(smoke.gameObject, "SmokeCB", new Vector3(13f, -7f, -5f));
        bubble.Enabled = true;
        SceneData.OnClick(bubble, typeof(ClickBubble)).AddListener(smoke.MoveToPlay);
        // The snail's animation is returned so Fall can animate it.
        return smoke.Kalianchik;
    }

    /// <summary>
    /// The way down from the house: a click area at its left edge plays Pip's fall by the snail,
    /// which opens the whole floor again.
    /// </summary>
    private static void Fall(ShamanHouse house, RadioObjects floors, MultiObjectAnimation snail)
    {
        PalmCtrlSM palm = Object.FindObjectOfType<PalmCtrlSM>();
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        var fall = SceneData.Child(house.Anim.gameObject, "CS_loc4_PipFall").AddComponent<CS_loc4_PipFall>();
        fall.ShamanHouse = house.Anim;
        fall.Kalyanchik = snail;
        fall.Palm = palm.Palm;
        fall.HouseEnterCA = house.EnterCA;
        fall.BorderLeft = camera.LeftBorder;
        fall.BorderRight = camera.RightBorder;
        fall.PalmCtrl = palm.gameObject;
        fall.FloorTapZones = floors;
        // Pip walks to X 24.5 and faces left; the area at (25, 14.4), 2 by 2, sits by the left end
        // of the HouseOut zone (X 20 to 34).
        fall.PlayPosition = 24.5f;
        fall.PlayDirection = Directions.LEFT;
        ClickArea edge = Area<ClickArea>(house.Anim.gameObject, "HouseFallCA", new Vector3(25f, HouseY + 1f, -2f), 2f);
        SceneData.OnClick(edge, typeof(ClickArea)).AddListener(fall.MoveToPlay);
        // Runs after Palm, so the jump clips added there also get a MeshRenderer.
        foreach (tk2dSpriteAnimator animator in palm.Palm.Animators)
        {
            if (animator.GetComponent<MeshRenderer>() == null)
            {
                animator.gameObject.AddComponent<MeshRenderer>();
            }
        }
    }

    /// <summary>
    /// The astral figure at (-35, -3), by the elevator, playing its idle: clickable in the astral
    /// view within 4 of Pip.
    /// </summary>
    private static void Achievement()
    {
        var figure = new GameObject("SO_loc4_Achivement").AddComponent<SO_loc4_Achivement>();
        figure.AstralGuy = SceneData.Child(figure.gameObject, "AstralGuy").AddComponent<MultiObjectAnimation>();
        // Placed by the elevator, within Distance 4 of Pip's start at X -37.
        figure.AstralGuy.transform.position = new Vector3(-35f, -3f, 0f);
        figure.AstralGuy.Animators = new[]
        {
            LocationScenes.Clip(figure.AstralGuy, "idle", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1),
            Hidden(LocationScenes.Clip(figure.AstralGuy, "trans", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1)),
            Hidden(LocationScenes.Clip(figure.AstralGuy, "idle2", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1))
        };
        // Only idle is shown and plays on its own; trans and idle2 stay hidden until played.
        figure.AstralGuy.Animators[0].gameObject.SetActive(true);
        figure.AstralGuy.Animators[0].playAutomatically = true;
        figure.Distance = 4f;
        figure.AchivementType = AchivementsManager.AchivementTypes.ASTRAL_EXPLORER;
        // The 1.5 by 1.5 area starts hidden; clicking it grants ASTRAL_EXPLORER.
        figure.AstralGuyCA = Area<ClickArea>(figure.gameObject, "AstralGuyCA", new Vector3(-35f, -3f, -5f), 1.5f);
        figure.AstralGuyCA.gameObject.SetActive(false);
        SceneData.OnClick(figure.AstralGuyCA, typeof(ClickArea)).AddListener(figure.AddAchivement);
    }

    /// <summary>
    /// The detail swap over the location's art: one sprite of the location's collection; its
    /// textures at Lod/location4/4x, 2x and 1x (blank art, as Resources gives art). Zoom above
    /// 1.2 loads the 2x level, above 1.4 the 1x.
    /// </summary>
    private static void Lod()
    {
        var lod = new GameObject("LodManager").AddComponent<LodManager>();
        GameObject art = SceneData.Child(lod.gameObject, "Art");
        // AddWithRequired returns the added component as Component, so it is cast to tk2dSprite.
        var sprite = (tk2dSprite)SceneFiller.AddWithRequired(SceneData.Child(art, "Background"), typeof(tk2dSprite));
        sprite.transform.position = ElevatorPlace;
        var collection = SceneData.Child(art, "location4").AddComponent<tk2dSpriteCollectionData>();
        collection.spriteCollectionName = "location4";
        collection.materials = new[] { new Material(Shader.Find("Placeholder")) };
        // The sprite shows sprite 0 of the collection, and its renderer takes the collection's one
        // material.
        sprite.SetSprite(collection, 0);
        MeshRenderer renderer = sprite.GetComponent<MeshRenderer>() ?? sprite.gameObject.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = collection.materials[0];
        // Art is the only holder whose sprites the manager swaps; no collection is excluded.
        lod.Holders = new[] { art };
        lod.ExcludeCollections = new tk2dSpriteCollectionData[0];
        lod.Path = "Lod/location4/";
        // Zoom above 1.2 loads the 2x level and above 1.4 the 1x, read from Lod/location4/.
        lod.MidZoom = 1.2f;
        lod.MaxZoom = 1.4f;
    }

    /// <summary>
    /// Puts a bubble at position and gives it a 1.5 by 1.5 box, added if missing, clickable at any
    /// distance.
    /// </summary>
    private static void Place(ClickBubble bubble, Vector3 position)
    {
        bubble.transform.position = position;
        if (bubble.GetComponent<BoxCollider2D>() == null)
        {
            bubble.gameObject.AddComponent<BoxCollider2D>();
        }
        bubble.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        bubble.AnyDistance = true;
    }

    /// <summary>
    /// Creates a ClickBubble on a new child and places it with Place.
    /// </summary>
    private static ClickBubble Bubble(GameObject parent, string name, Vector3 position)
    {
        var bubble = SceneData.Child(parent, name).AddComponent<ClickBubble>();
        Place(bubble, position);
        return bubble;
    }

    /// <summary>
    /// Makes a child at position with a square box of side size, then adds T.
    /// </summary>
    private static T Area<T>(GameObject parent, string name, Vector3 position, float size) where T : Component
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Accepts a GameObject or a Component; any other Object fails the cast. Returns part so it can
    /// wrap a creation inline.
    /// </summary>
    private static T Hidden<T>(T part) where T : Object
    {
        GameObject go = part as GameObject ?? ((Component)(Object)part).gameObject;
        go.SetActive(false);
        return part;
    }

}

/// <summary>
/// What the engine's physics gives the bubbleman's bubbles (forces move nothing here): a bubble
/// drifts away from the bubbleman on the side it was blown from, rising slowly, and one that meets
/// the palm's bubble collider while it is on collides with the palm (OnCollisionEnter2D).
/// </summary>
public class BubbleFlight : MonoBehaviour
{
    /// <summary>
    /// Units per second: a bubble moves 2 sideways and rises 0.3.
    /// </summary>
    public const float Speed = 2f;
    public const float Rise = 0.3f;

    private float _dir;
    private bool _hit;

    /// <summary>
    /// The side is fixed once: right of the holder gives 1, left or level gives -1, so bubbles
    /// drift away from him.
    /// </summary>
    private void Start()
    {
        BubbleManController man = FindObjectOfType<BubbleManController>();
        _dir = transform.position.x > man.BubblemanHolder.position.x ? 1f : -1f;
    }

    private void Update()
    {
        // Scaled by deltaTime, so at 60 fps a bubble moves about 0.033 sideways each frame.
        transform.position += new Vector3(_dir * Speed, Rise, 0f) * Time.deltaTime;
        PalmCtrlSM palm = FindObjectOfType<PalmCtrlSM>();
        // One hit per bubble; nothing is tested while the palm is missing or its bubble collider
        // is off.
        if (_hit || palm == null || !palm.BubblesCollider.activeInHierarchy)
        {
            return;
        }
        Vector3 centre = palm.BubblesCollider.transform.position;
        Vector2 size = palm.BubblesCollider.GetComponent<BoxCollider2D>().size;
        // A box test on centres: with the box at (4, -7) and size (2, 5), a bubble hits when |x -
        // 4| < 1 and |y + 7| < 2.5.
        if (Mathf.Abs(transform.position.x - centre.x) < size.x / 2f && Mathf.Abs(transform.position.y - centre.y) < size.y / 2f)
        {
            _hit = true;
            // Calls the palm's non-public OnCollisionEnter2D through reflection, passing a
            // Collision2D built from this bubble's collider.
            typeof(PalmCtrlSM).GetMethod("OnCollisionEnter2D", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(palm, new object[] { new Collision2D(GetComponent<Collider2D>()) });
        }
    }
}

/// <summary>
/// What the engine's physics gives Pip on location4's ground (no bodies are simulated here): while
/// he walks on the ground's floors (Right, Demo, Whole) he stands upright on it, the ground
/// sloping from y -6.5 by the elevator (X -30) down to y -9.25 by the snail (X 10).
/// </summary>
public class Location4Ground : MonoBehaviour
{
    /// <summary>
    /// Set by Floors; its HouseOut and HouseIn zones tell when Pip is on the house.
    /// </summary>
    public RadioObjects Floors;

    /// <summary>
    /// Linear from -6.5 at X -30 to -9.25 at X 10, flat beyond: at X -10, (−10 + 30)/40 = 0.5 gives
    /// -7.875.
    /// </summary>
    public static float Height(float x)
    {
        return Mathf.Lerp(Location4Play.FloorY, -9.25f, Mathf.Clamp01((x + 30f) / 40f));
    }

    /// <summary>
    /// LateUpdate runs after every Update, so this placement overrides the frame's movement.
    /// </summary>
    private void LateUpdate()
    {
        Pip pip = Pip.Instance;
        // Skips when Pip is missing or inactive, outside game mode, or on a house floor.
        if (pip == null || !pip.isActive || Globals.Instance.GameMode != Globals.GameModes.Game || Floors.FindObject("HouseOut").activeSelf || Floors.FindObject("HouseIn").activeSelf)
        {
            return;
        }
        Vector3 position = pip.transform.position;
        // Only y changes; x and z stay, and the rotation is reset so Pip stands upright.
        pip.transform.position = new Vector3(position.x, Height(position.x), position.z);
        pip.transform.rotation = Quaternion.identity;
    }
}
