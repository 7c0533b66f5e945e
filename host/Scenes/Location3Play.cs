/*
 * Builds location3's playable objects at runtime and wires each hotspot's click to the cutscene it
 * starts. Build registers five scene states, adds two lift shader groups, makes the two floors and
 * the camera borders, then the animation holders, arrows and box bubbles with their cutscenes. It
 * then hands the box's activate bubble and both floors to Elevator. Elevator builds the elevator's
 * parts, calls Disks before any start button because Button registers each button in the disks'
 * radio objects, and hides its click areas last. The small helpers create every object as a child
 * through SceneData.Child, and most of them hide what they make.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

/// <summary>
/// location3 played by taps, as its scene file holds it (the portal and the astral creatures are
/// LocationAstral's). The floor Pip lands on after the portal (x -9 to 1, then to 5 once the
/// elevator is summoned), the camera's borders; the three eyes; the arrows (right ones wired to
/// the eyes' moves, the left ones to Pip's tries), the box's quest bubble (a shrug), the handle
/// and the box it goes in; the elevator at (2.75, -1) with its click areas (open, enter, leave,
/// drain, fly up), its disks with their sectors and lamps (fun1, tech, disco and fish found), the
/// start buttons (flash, water, tentacle) and the cutscenes each pose prepares: the disco pose
/// turns the elevator pink and offers the fly up to location_mouth, the tech pose the tentacle
/// (flowers), the blitz pose the water (fish), the neo pose the flash. Blank art: clips of 12
/// frames at 24 fps (idles and loops loop; an eye's idle, the elevator's active and the second
/// right move raise an event half-way). LocationScenes.Build calls it first.
/// </summary>
public static class Location3Play
{
    /// <summary>Where the elevator stands.</summary>
    public static readonly Vector3 ElevatorPlace = new Vector3(2.75f, -1f, 0f);

    /// <summary>
    /// Clip names that Animator gives WrapMode.Loop; any other name plays once, so "idle" loops
    /// while "wind" or "left1" stops on its last frame.
    /// </summary>
    private static readonly string[] Loops = { "idle", "active", "sleep", "flyidle", "wunder", "fish", "pipidle" };
    /// <summary>
    /// Clip names whose frame 6, the middle of the 12 frames Animator builds, gets triggerEvent;
    /// "idle" and "active" are in both lists, so those clips loop and also carry the event frame.
    /// </summary>
    private static readonly string[] Triggers = { "idle", "active", "right2" };

    /// <summary>
    /// Order matters: the states and shader groups come first, the floors must exist before
    /// WasdController and Elevator get them, and every bubble must exist before the cutscenes that
    /// hold it are built.
    /// </summary>
    public static void Build(GameObject enter)
    {
        // Each name is added together with a false flag, so Events and EventStates keep the same
        // length and callers can index EventStates with Events.IndexOf, as Location2_2Play does.
        SceneEventsManager events = Object.FindObjectOfType<SceneEventsManager>();
        foreach (string state in new[] { "outside", "elevator", "pink", "firstenter", "tentacle" })
        {
            events.Events.Add(state);
            events.EventStates.Add(false);
        }
        ShaderSwitcher shaders = Object.FindObjectOfType<ShaderSwitcher>();
        // The existing groups are copied into a list and the two lift groups appended, so groups
        // already in the switcher keep their indices.
        var groups = new List<ShaderSwitcher.ShaderGroup>(shaders.Groups);
        groups.Add(LiftShaders("liftastral"));
        groups.Add(LiftShaders("liftphys"));
        shaders.Groups = groups.ToArray();

        // Both floors start at x -9. Pip first walks to x 1; "FloorToElevator" reaches 5 but
        // starts inactive, and the activate cutscene gets it as ActivateFloor with the first floor
        // as DisableFloor.
        GameObject floor = Floor("Floor", -9f, 1f);
        GameObject floorToElevator = Floor("FloorToElevator", -9f, 5f);
        floorToElevator.SetActive(false);
        // The inactive floor is listed as a tap zone up front, so it works as soon as it is
        // switched on.
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { floor, floorToElevator };
        CameraBorders();

        var root = new GameObject("Location3");
        // The arguments are the main clips, the additional clips and the sprites; of the sprites
        // only index 0, "box", is shown, and Moa leaves "brick" hidden.
        MultiObjectAnimation animations = Moa(root, "Animations", new[] { "left2", "left2plechi", "left3plechi", "right1", "right2", "plechi", "activatebox" }, new[] { "help_bubble" }, "box", "brick");
        animations.Sprites[0].gameObject.SetActive(true);
        MultiObjectAnimation eye1 = Moa(root, "Eye1", new[] { "left1", "idle", "wind", "getruchka", "up" }, new string[0], "dead", "dead2");
        MultiObjectAnimation eye2 = Moa(root, "Eye2", new[] { "wind", "idle", "backoff" }, new string[0]);
        MultiObjectAnimation eye3 = Moa(root, "Eye3", new[] { "wind", "idle", "backoff" }, new string[0]);
        // Only sprites 0 and 2, "MainBlack" and "MainAstralPart1", are switched on below;
        // "MainBlackE" and "MainAstralPart1e" stay hidden as Moa made them.
        MultiObjectAnimation main = Moa(root, "Main", new string[0], new string[0], "MainBlack", "MainBlackE", "MainAstralPart1", "MainAstralPart1e");
        main.Sprites[0].gameObject.SetActive(true);
        main.Sprites[2].gameObject.SetActive(true);

        // The arrows: the right ones lead to the handle, the left ones are Pip's tries.
        ClickBubble left1 = Bubble(root, "ArrowLeft1ClickBubble", new Vector3(-2f, 0.5f, -1f), true);
        // Of the eight bubbles only left1, right1 and questBox start enabled; the others are
        // handed to the cutscenes below, such as right2 to r1 and getRuchka to r2.
        ClickBubble left2 = Bubble(root, "ArrowLeft2ClickBubble", new Vector3(-3.5f, 0.5f, -1f), false);
        ClickBubble left3 = Bubble(root, "ArrowLeft3ClickBubble", new Vector3(-7f, 0.5f, -1f), false);
        ClickBubble right1 = Bubble(root, "ArrowRight1ClickBubble", new Vector3(0.5f, 0.5f, -1f), true);
        // Sits on right1's spot with z -1.1 instead of -1, so the two overlap; activateBox and
        // questBox overlap in the same way.
        ClickBubble right2 = Bubble(root, "ArrowRight2ClickBubble", new Vector3(0.5f, 0.5f, -1.1f), false);
        ClickBubble getRuchka = Bubble(root, "GetRuchkaClickBubble", new Vector3(-5f, 0.5f, -1f), false);
        ClickBubble questBox = Bubble(root, "QuestBoxClickBubble", new Vector3(-4.5f, 0.5f, -1f), true);
        ClickBubble activateBox = Bubble(root, "ActivateBoxClickBubble", new Vector3(-4.5f, 0.5f, -1.1f), false);

        // The last argument picks the listener. l1 and l2 pass false and play as soon as they are
        // clicked, while l3 passes true and first walks Pip to its PlayPosition.
        var l1 = Cutscene<CS_loc3_left1>(root, "CS_loc3_left1", left1, false);
        l1.Eye1 = eye1;
        l1.ArrowLeft1ClickBubble = left1;
        l1.ArrowLeft2ClickBubble = left2;
        var l2 = Cutscene<CS_loc3_left2>(root, "CS_loc3_left2", left2, false);
        l2.Animations = animations;
        l2.ArrowLeft2ClickBubble = left2;
        l2.ArrowLeft3ClickBubble = left3;
        var l3 = Cutscene<CS_loc3_left3>(root, "CS_loc3_left3", left3, true);
        l3.Animations = animations;
        l3.ArrowLeft3ClickBubble = left3;
        // PlayPosition and PlayDirection are set only on the cutscenes built with moveToPlay true:
        // l3, r1, r2, ruchka and, in Elevator, activate.
        l3.PlayPosition = -7f;
        l3.PlayDirection = Directions.LEFT;
        l3.CameraPosition = new Vector2(-7f, 0f);
        var r1 = Cutscene<CS_loc3_right1>(root, "CS_loc3_right1", right1, true);
        r1.Animations = animations;
        r1.Eye1 = eye1;
        r1.Eye2 = eye2;
        r1.Eye3 = eye3;
        r1.ArrowRight1ClickBubble = right1;
        r1.ArrowRight2ClickBubble = right2;
        r1.PlayPosition = 0.5f;
        r1.PlayDirection = Directions.RIGHT;
        var r2 = Cutscene<CS_loc3_right2>(root, "CS_loc3_right2", right2, true);
        r2.Animations = animations;
        r2.Eye1 = eye1;
        r2.Eye2 = eye2;
        r2.Eye3 = eye3;
        r2.ArrowRight2ClickBubble = right2;
        r2.GetRuchkaClickBubble = getRuchka;
        r2.ArrowLeft1ClickBubble = left1;
        r2.ArrowLeft2ClickBubble = left2;
        r2.ArrowLeft3ClickBubble = left3;
        r2.PlayPosition = 0.5f;
        r2.PlayDirection = Directions.RIGHT;
        // This cutscene is not kept in a variable; only its Animations field is set, and the
        // questBox click plays it at once.
        Cutscene<CS_loc3_plechi>(root, "CS_loc3_plechi", questBox, false).Animations = animations;
        var ruchka = Cutscene<CS_loc3_ruchka>(root, "CS_loc3_ruchka", getRuchka, true);
        ruchka.Eye1 = eye1;
        ruchka.GetRuchkaClickBubble = getRuchka;
        ruchka.QuestBoxClickBubble = questBox;
        ruchka.ActivateBoxClickBubble = activateBox;
        // The handle's walk ends at x -5.1 facing left, near the getRuchka bubble at x -5.
        ruchka.PlayPosition = -5.1f;
        ruchka.PlayDirection = Directions.LEFT;

        // Needs activateBox and both floors from above, so it must run after the bubbles and
        // floors are built.
        Elevator(root, animations, eye1, eye2, eye3, main, activateBox, floor, floorToElevator);
        root.AddComponent<SO_loc3_optimisation>();
        // In the scene, but nothing in the code starts them (README): the disks' tutorial and a
        // pink lift-off that CS_loc3_elevatorPink stands for.
        SceneData.Child(root, "CS_loc3_ElevatorHelp").AddComponent<CS_loc3_ElevatorHelp>();
        SceneData.Child(root, "CS_loc3_elevatorFlyOut").AddComponent<CS_loc3_elevatorFlyOut>();
    }

    /// <summary>
    /// The elevator: summoned by the handle in the box, opened, entered and left by click areas;
    /// inside, its disks and the cutscenes their poses prepare and the start buttons play.
    /// </summary>
    private static void Elevator(GameObject root, MultiObjectAnimation animations, MultiObjectAnimation eye1, MultiObjectAnimation eye2, MultiObjectAnimation eye3,
        MultiObjectAnimation main, ClickBubble activateBox, GameObject floor, GameObject floorToElevator)
    {
        // Area and Bubble set world positions, so the offsets below add ElevatorPlace themselves;
        // the leave area at (-0.5, -2.5) is an absolute spot.
        GameObject holder = SceneData.Child(root, "ElevatorHolder");
        holder.transform.position = ElevatorPlace;
        MultiObjectAnimation elevator = Moa(holder, "Elevator", new[] { "active", "tosleep", "sleep", "wakeup", "flystart" },
            new[] { "open", "btnstartapp", "btnstartdis", "explo1", "explo2", "flash", "wbegin", "wunder", "wsliv", "fish", "pipidle", "getfish", "getbtn", "getflower", "flyidle" },
            "black", "flowers");
        // Index 0 is "Inside" and index 1 is "InsideAstral"; pink and PinkOff each take one as a
        // single-element array, and fly takes both.
        var inside = new[] { Sprite(holder, "Inside"), Sprite(holder, "InsideAstral") };
        GameObject eleFx = SceneData.Child(holder, "EleFx");
        eleFx.SetActive(false);
        // Hidden returns the object it has just deactivated, so these four are stored inactive.
        GameObject colliderSmall = Hidden(SceneData.Child(holder, "ColliderSmall"));
        GameObject colliderBig = Hidden(SceneData.Child(holder, "ColliderBig"));
        GameObject physHolder = Hidden(SceneData.Child(holder, "PhysHolder"));
        GameObject astralHolder = Hidden(SceneData.Child(holder, "AstralHolder"));

        // The open and enter areas share one place and size. All five areas are deactivated at the
        // end of Elevator, and the cutscenes that hold them switch them on, for example opening
        // holds enter.
        ClickArea open = Area(holder, "OpenElevatorClickArea", ElevatorPlace + new Vector3(0f, 0f, -1f), 3f);
        ClickArea enter = Area(holder, "EnterElevatorClickArea", ElevatorPlace + new Vector3(0f, 0f, -1f), 3f);
        ClickArea leave = Area(holder, "ExitElevatorClickArea", new Vector3(-0.5f, -2.5f, -1f), 3f);
        // Same offset and size as every start button made by Button, so the fly up area and the
        // buttons overlap.
        ClickArea flyup = Area(holder, "FlyupElevatorClickArea", ElevatorPlace + new Vector3(1.6f, -1.2f, -3f), 0.8f);
        ClickArea sliv = Area(holder, "SlivElevatorClickArea", ElevatorPlace + new Vector3(0f, 0f, -2f), 2f);
        ClickBubble getFish = Bubble(holder, "GetFishClickBubble", ElevatorPlace + new Vector3(-0.6f, 1.5f, -3f), false);
        ClickBubble getFlowers = Bubble(holder, "GetFlowersClickBubble", ElevatorPlace + new Vector3(0.6f, 1.5f, -3f), false);
        ClickBubble help = Bubble(holder, "HelpBubbleClickBubble", ElevatorPlace + new Vector3(0f, 3f, -1f), false);

        // Walks Pip to x -4.13 facing right, then holds both floors so it can swap the short floor
        // for the long one.
        var activate = Cutscene<CS_loc3_activate>(root, "CS_loc3_activate", activateBox, true);
        activate.Animations = animations;
        activate.Elevator = elevator;
        activate.Eye1 = eye1;
        activate.Eye2 = eye2;
        activate.Eye3 = eye3;
        activate.Main = main;
        activate.ActivateBoxClickBubble = activateBox;
        activate.OpenElevatorClickArea = open;
        activate.DisableFloor = floor;
        activate.ActivateFloor = floorToElevator;
        activate.PlayPosition = -4.13f;
        activate.PlayDirection = Directions.RIGHT;
        var opening = Cutscene<CS_loc3_openElevator>(root, "CS_loc3_openElevator", open, false);
        opening.Elevator = elevator;
        opening.Eye1 = eye1;
        opening.Main = main;
        opening.PhysHolder = physHolder;
        opening.AstralHolder = astralHolder;
        opening.OpenElevatorClickArea = open;
        opening.EnterElevatorClickArea = enter;
        opening.EleFx = eleFx;
        opening.HelpBubbleCB = help;
        var helpBubble = Cutscene<CS_loc3_HelpBubble>(root, "CS_loc3_HelpBubble", help, false);
        helpBubble.Animations = animations;
        helpBubble.ShowHelpCB = help;
        // The help shot centres the camera on the elevator's x of 2.75 at zoom 1.5.
        helpBubble.CameraPosition = new Vector2(ElevatorPlace.x, 0f);
        helpBubble.CameraZoom = 1.5f;

        // Disks stores the DisksCtrl object in DisksInterfaceHandler, so GetComponent here finds
        // the controller it added.
        ElevatorDisks disks = Disks(holder, elevator, eye1);
        DisksCtrl disksCtrl = disks.DisksInterfaceHandler.GetComponent<DisksCtrl>();
        MultiObjectAnimation lampsAstral = Moa(holder, "LampsAstral", new string[0], new string[0], "fun1", "fun1_b", "fish", "fish_b", "tech");
        // Moa hid all five sprites; this switches back on those without the "_b" suffix (fun1,
        // fish, tech), so fun1_b and fish_b stay hidden.
        foreach (tk2dSprite lamp in lampsAstral.Sprites)
        {
            lamp.gameObject.SetActive(!lamp.name.EndsWith("_b"));
        }

        var entering = Cutscene<CS_loc3_enterElevator>(root, "CS_loc3_enterElevator", enter, false);
        entering.Elevator = elevator;
        entering.EnterElevatorClickArea = enter;
        entering.FlyupElevatorClickArea = flyup;
        entering.ColliderSmall = colliderSmall;
        entering.ColliderBig = colliderBig;
        entering.DisksController = disks;
        // Entering shows the leave area and leaving hides it again; the two arrays mirror each
        // other.
        entering.ActivateObjects = new[] { leave.gameObject };
        entering.DisableObjects = new GameObject[0];
        entering.PlayPosition = ElevatorPlace.x;
        entering.PlayDirection = Directions.RIGHT;
        var leaving = Cutscene<CS_loc3_exitElevator>(root, "CS_loc3_exitElevator", leave, false);
        leaving.Elevator = elevator;
        leaving.EnterElevatorClickArea = enter;
        leaving.FlyupElevatorClickArea = flyup;
        leaving.ColliderSmall = colliderSmall;
        leaving.ColliderBig = colliderBig;
        leaving.DisksController = disks;
        leaving.ActivateObjects = new GameObject[0];
        leaving.DisableObjects = new[] { leave.gameObject };

        // Both points use the elevator's x of 2.75; the camera sits at y -0.15 and Pip stands
        // inside at y -2.25.
        Vector2 inCamera = new Vector2(ElevatorPlace.x, -0.15f);
        Vector2 pipInside = new Vector2(ElevatorPlace.x, -2.25f);
        // Button makes the hidden "ca_flash" area and registers it with the radio objects; its
        // click plays flash at once.
        var flash = Cutscene<CS_loc3_flash>(root, "CS_loc3_flash", Button(disks, "ca_flash"), false);
        flash.Elevator = elevator;
        flash.LampsPhiz = disksCtrl.Lamps;
        flash.LampsAstral = lampsAstral;
        flash.Sectors = disksCtrl.Sectors;
        flash.CamPos = inCamera;
        flash.CameraPosition = inCamera;
        flash.CameraZoom = 1.7f;
        var water = Cutscene<CS_loc3_waterBegin>(root, "CS_loc3_waterBegin", Button(disks, "ca_water"), false);
        water.Elevator = elevator;
        water.LampsPhiz = disksCtrl.Lamps;
        water.LampsAstral = lampsAstral;
        water.SlivElevatorClickArea = sliv;
        water.ColliderSmall = colliderSmall;
        water.ColliderBig = colliderBig;
        water.Sectors = disksCtrl.Sectors;
        water.CamPos = inCamera;
        water.EleFx = eleFx;
        var drain = Cutscene<CS_loc3_waterSliv>(root, "CS_loc3_waterSliv", sliv, false);
        drain.Elevator = elevator;
        drain.SlivElevatorClickArea = sliv;
        drain.GetFishClickBubble = getFish;
        drain.ColliderSmall = colliderSmall;
        drain.ColliderBig = colliderBig;
        drain.CamPos = inCamera;
        drain.PipPos = pipInside;
        drain.EleFx = eleFx;
        var fish = Cutscene<CS_loc3_getFish>(root, "CS_loc3_getFish", getFish, false);
        fish.Elevator = elevator;
        fish.GetFishClickBubble = getFish;
        fish.CamPos = inCamera;
        fish.PipPos = pipInside;

        // Nothing here ties this cutscene to a click; its object is handed to the local controller
        // as TechOnLocal.
        var prepareTech = SceneData.Child(root, "CS_loc3_prepareTech").AddComponent<CS_loc3_prepareTech>();
        prepareTech.Elevator = elevator;
        prepareTech.Eye1 = eye1;
        prepareTech.Button = disks.Button;
        prepareTech.CameraPosition = inCamera;
        prepareTech.CameraZoom = 1.7f;
        var tentacle = Cutscene<CS_loc3_tentakleGetButton>(root, "CS_loc3_tentakleGetButton", Button(disks, "ca_tentacle"), false);
        tentacle.Elevator = elevator;
        tentacle.LampsPhys = disksCtrl.Lamps;
        tentacle.LampsAstral = lampsAstral;
        tentacle.Eye1 = eye1;
        tentacle.Sectors = disksCtrl.Sectors;
        tentacle.GetFlowersClickBubble = getFlowers;
        tentacle.CamPos = inCamera;
        tentacle.PipPos = pipInside;
        var flowers = Cutscene<CS_loc3_elevatorGetFlowers>(root, "CS_loc3_elevatorGetFlowers", getFlowers, false);
        flowers.Elevator = elevator;
        flowers.GetFlowersClickBubble = getFlowers;
        flowers.Enter = entering;
        flowers.CamPos = inCamera;
        flowers.PipPos = pipInside;

        var local = SceneData.Child(root, "ElevatorLocalCtrl").AddComponent<ElevatorLocalCtrl>();
        local.ElevatorCtrl = disks;
        local.Disks = disksCtrl;
        local.TechOnLocal = prepareTech.gameObject;

        // Likewise unclicked here; its object becomes disks.PartyOn.
        var pink = SceneData.Child(root, "CS_loc3_elevatorPink").AddComponent<CS_loc3_elevatorPink>();
        pink.Elevator = elevator;
        pink.Eye1 = eye1;
        pink.ElevatorSprites = new[] { inside[0] };
        pink.ElevatorSpritesAstral = new[] { inside[1] };
        pink.FlyupElevatorClickArea = flyup;
        disks.PartyOn = pink.gameObject;
        // PinkOff builds two components with the same parts under different names, one for
        // PartyOff and one for TechOff.
        disks.PartyOff = PinkOff(root, "CS_loc3_elevatorPinkOff", elevator, eye1, inside, flyup).gameObject;
        disks.TechOff = PinkOff(root, "TechOff", elevator, eye1, inside, flyup).gameObject;

        var fly = Cutscene<CS_loc3_flyupElevator>(root, "CS_loc3_flyupElevator", flyup, false);
        fly.Elevator = elevator;
        fly.Main = main;
        fly.FlyupElevatorClickArea = flyup;
        fly.ElevatorHolder = holder.transform;
        fly.InsideSprites = inside;
        // Given no glow objects and no extra objects besides the two colliders it disables.
        fly.LampsGlow = new GameObject[0];
        fly.EleFx = eleFx;
        fly.DisableObjects = new[] { colliderSmall, colliderBig };

        // Hidden only after every cutscene holds its reference; the start buttons were already
        // hidden inside Button.
        open.gameObject.SetActive(false);
        enter.gameObject.SetActive(false);
        leave.gameObject.SetActive(false);
        flyup.gameObject.SetActive(false);
        sliv.gameObject.SetActive(false);
    }

    /// <summary>
    /// The disks in the elevator's back wall, centred 1.5 above its floor: the big one (drags that
    /// start off the small one's collider) and the small one, DisksCtrl reading their turns, the
    /// six sectors and the lamps (fun1, tech, disco and fish found), the mobile rings, the start
    /// buttons' radio objects.
    /// </summary>
    private static ElevatorDisks Disks(GameObject holder, MultiObjectAnimation elevator, MultiObjectAnimation eye1)
    {
        GameObject root = SceneData.Child(holder, "Disks");
        // The disk centre is 1.5 above the elevator, at (2.75, 0.5).
        root.transform.position = ElevatorPlace + new Vector3(0f, 1.5f, 0f);
        var disks = root.AddComponent<ElevatorDisks>();
        disks.Centre = root.transform;
        disks.BigDisk = SceneData.Child(root, "BigDisk");
        disks.SmallDisk = SceneData.Child(root, "SmallDisk");
        disks.MobileCollider = SceneData.Child(root, "MobileCollider");
        // Placed at the centre with z -2, carrying a 1x1 box collider.
        disks.MobileCollider.transform.position = root.transform.position + new Vector3(0f, 0f, -2f);
        disks.MobileCollider.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        disks.BigDiskSpriteAstral = SceneData.Child(root, "BigDiskSpriteAstral").transform;
        disks.BigDiskSpritePhys = SceneData.Child(root, "BigDiskSpritePhys").transform;
        disks.SmallDiskSpriteAstral = SceneData.Child(root, "SmallDiskSpriteAstral").transform;
        disks.SmallDiskSpritePhys = SceneData.Child(root, "SmallDiskSpritePhys").transform;
        disks.Elevator = elevator;
        disks.Eye1 = eye1;
        disks.MobileUI = Moa(root, "MobileUI", new string[0], new string[0], "ui_big", "ui_small");
        // Replaces the empty Objects array that Moa set with a single hidden "collider" child.
        disks.MobileUI.Objects = new[] { Hidden(SceneData.Child(disks.MobileUI.gameObject, "collider")) };
        disks.Button = SceneData.Child(root, "Buttons").AddComponent<RadioObjects>();

        var ctrl = SceneData.Child(root, "DisksCtrl").AddComponent<DisksCtrl>();
        disks.DisksInterfaceHandler = ctrl.gameObject;
        // The controller turns the astral sprites' transforms, not the physical ones.
        ctrl.BigDiskHandler = disks.BigDiskSpriteAstral;
        ctrl.SmallDiskHandler = disks.SmallDiskSpriteAstral;
        ctrl.Sectors = Moa(ctrl.gameObject, "Sectors", new string[0], new string[0]);
        // The six sectors, created in this order, all start hidden.
        ctrl.Sectors.Objects = Array.ConvertAll(new[] { "sector_blitz", "sector_tech", "sector_party", "sector_fish", "sector_snow", "sector_tree" },
            sector => Hidden(SceneData.Child(ctrl.Sectors.gameObject, sector)));
        // Lamp names shown from the start. In the loop below, "fish" is found and shown, while
        // "glow_fish", "snow" and "fish_b" are not found and stay hidden.
        string[] found = { "fun1", "tech", "disco", "fish" };
        ctrl.Lamps = Moa(ctrl.gameObject, "Lamps", new string[0], new string[0], "fun1", "tech", "disco", "fish", "snow", "tree",
            "glow_fun1", "glow_tech", "glow_party", "glow_fish", "glow_snow", "glow_tree", "fun1_b", "fish_b");
        foreach (tk2dSprite lamp in ctrl.Lamps.Sprites)
        {
            lamp.gameObject.SetActive(Array.IndexOf(found, lamp.name) >= 0);
        }
        // The same Moa serves both the physical and astral lamps.
        ctrl.LampsAstral = ctrl.Lamps;
        return disks;
    }

    /// <summary>A start button on the elevator's panel, hidden: one of the radio objects.</summary>
    private static ClickArea Button(ElevatorDisks disks, string name)
    {
        // Every start button shares one world spot and a 0.8 size, so only the radio objects'
        // choice of active button tells them apart.
        ClickArea button = Area(disks.Button.gameObject, name, ElevatorPlace + new Vector3(1.6f, -1.2f, -3f), 0.8f);
        disks.Button.Objects.Add(button.gameObject);
        button.gameObject.SetActive(false);
        return button;
    }

    /// <summary>
    /// Builds a pink-off cutscene with the same parts as the pink one; it is not tied to any click
    /// here.
    /// </summary>
    private static CS_loc3_elevatorPinkOff PinkOff(GameObject root, string name, MultiObjectAnimation elevator, MultiObjectAnimation eye1, tk2dSprite[] inside, ClickArea flyup)
    {
        var off = SceneData.Child(root, name).AddComponent<CS_loc3_elevatorPinkOff>();
        off.Elevator = elevator;
        off.Eye1 = eye1;
        off.ElevatorSprites = new[] { inside[0] };
        off.ElevatorSpritesAstral = new[] { inside[1] };
        off.FlyupElevatorClickArea = flyup;
        return off;
    }

    /// <summary>
    /// A cutscene under the root, started by the hotspot's click: walking Pip to its place first
    /// where the code plays it so (moveToPlay), else at once.
    /// </summary>
    private static T Cutscene<T>(GameObject root, string name, Component hotspot, bool moveToPlay) where T : CutsceneBase
    {
        // Each call adds a single listener to the hotspot's onClick. The hotspot can be a
        // ClickBubble or a ClickArea, since only its click event is read.
        T cutscene = SceneData.Child(root, name).AddComponent<T>();
        UnityEvent onClick = SceneData.OnClick(hotspot);
        if (moveToPlay)
        {
            onClick.AddListener(cutscene.MoveToPlay);
        }
        else
        {
            onClick.AddListener(cutscene.Play);
        }
        return cutscene;
    }

    /// <summary>A floor tap zone tagged Floor along y -2.7, Pip walking from x min to max on it.</summary>
    private static GameObject Floor(string name, float min, float max)
    {
        // The 30-wide collider centred at x 0 spans -15 to 15; FloorArea's Clamp narrows where Pip
        // walks, for example -9 to 1 on "Floor".
        var floor = new GameObject(name);
        floor.tag = "Floor";
        floor.transform.position = new Vector3(0f, -2.7f, 0f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(30f, 1.5f);
        floor.AddComponent<FloorArea>().Clamp = new Vector2(min, max);
        return floor;
    }

    /// <summary>The camera's borders round the place, and dragging.</summary>
    private static void CameraBorders()
    {
        // The soft borders are ±12 by ±3.5 and the tough ones ±14 by ±5.5; LevelBorders repeats
        // the tough ones as left, bottom, right, top, the same order Location2_2Play uses.
        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        camera.DragDropEnabled = true;
        camera.ComebackSpeed = 1f;
        camera.LeftBorder = SceneData.Border("CameraLeftBorder", -12f, 0f);
        camera.RightBorder = SceneData.Border("CameraRightBorder", 12f, 0f);
        camera.TopBorder = SceneData.Border("CameraTopBorder", 0f, 3.5f);
        camera.BottomBorder = SceneData.Border("CameraBottomBorder", 0f, -3.5f);
        camera.ToughLeftBorder = SceneData.Border("CameraToughLeftBorder", -14f, 0f);
        camera.ToughRightBorder = SceneData.Border("CameraToughRightBorder", 14f, 0f);
        camera.ToughTopBorder = SceneData.Border("CameraToughTopBorder", 0f, 5.5f);
        camera.ToughBottomBorder = SceneData.Border("CameraToughBottomBorder", 0f, -5.5f);
        camera.LevelBorders = new Vector4(-14f, -5.5f, 14f, 5.5f);
    }

    private static ShaderSwitcher.ShaderGroup LiftShaders(string name)
    {
        // The named shader fills the first two slots and "liftprep" the third; no material tags
        // are set.
        var group = new ShaderSwitcher.ShaderGroup();
        group.Name = name;
        group.Shaders = new[] { Shader.Find(name), Shader.Find(name), Shader.Find("liftprep") };
        group.MaterialTag = new string[0];
        return group;
    }

    /// <summary>
    /// Every bubble gets a 1.5 square collider and AnyDistance, so its click is not limited by
    /// Pip's distance.
    /// </summary>
    private static ClickBubble Bubble(GameObject parent, string name, Vector3 position, bool enabled)
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        var bubble = go.AddComponent<ClickBubble>();
        bubble.AnyDistance = true;
        bubble.Enabled = enabled;
        return bubble;
    }

    /// <summary>
    /// A square trigger area of the given side; no enabled flag is set here, and callers hide areas
    /// themselves.
    /// </summary>
    private static ClickArea Area(GameObject parent, string name, Vector3 position, float size)
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go.AddComponent<ClickArea>();
    }

    /// <summary>
    /// Returns its argument, so creation and hiding fit in one expression.
    /// </summary>
    private static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    private static tk2dSprite Sprite(GameObject parent, string name)
    {
        return SceneData.Child(parent, name).AddComponent<tk2dSprite>();
    }

    /// <summary>A MultiObjectAnimation with its main and additional animators and its sprites, all hidden.</summary>
    private static MultiObjectAnimation Moa(GameObject parent, string name, string[] main, string[] additional, params string[] sprites)
    {
        // Animators come from the main names and AddAnimators from the additional ones, each built
        // hidden by Animator. The sprites are hidden too, so callers must switch on any they want
        // seen.
        var moa = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        moa.Animators = Array.ConvertAll(main, clipName => Animator(moa.gameObject, clipName));
        moa.AddAnimators = Array.ConvertAll(additional, clipName => Animator(moa.gameObject, clipName));
        moa.Sprites = Array.ConvertAll(sprites, spriteName => Hidden(SceneData.Child(moa.gameObject, spriteName)).AddComponent<tk2dSprite>());
        moa.Objects = new GameObject[0];
        return moa;
    }

    /// <summary>A hidden tk2d animator named after its one clip.</summary>
    private static tk2dSpriteAnimator Animator(GameObject parent, string clipName)
    {
        // 12 frames at 24 fps last half a second. For example, "right2" is not in Loops so it
        // plays once, but it is in Triggers, so frame 6 raises the event.
        tk2dSpriteAnimationClip clip = SceneData.Clip(clipName, 12, 24f, Array.IndexOf(Loops, clipName) >= 0 ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once);
        clip.frames[6].triggerEvent = Array.IndexOf(Triggers, clipName) >= 0;
        tk2dSpriteAnimator animator = SceneData.Animator(parent, clipName, clip);
        // The animator object starts inactive like every other part made by these helpers.
        animator.gameObject.SetActive(false);
        return animator;
    }
}
