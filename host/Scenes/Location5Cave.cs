/*
 * Sets up location5's cave on top of objects the scene already holds: the run's cave bubbles, the
 * radio, the elevator's entry and the floor and camera passed in. Build registers two event
 * states, places the radio, and gives the radio, aquarium and lamp man their animators. It then
 * wires the entry and exit cutscenes, the lamp man's state machine, its cutscenes, and the lamp
 * and fish bubbles. Many cutscenes share the same help, exit and lamp bubbles. RadioShow uses the
 * fish cutscene's parent, so the fish cutscene must exist before it is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// location5's cave, which the rhino's run opens at x 111, as the scene file holds it: the cave's
/// entry and exit (their bubbles at x 111 and 113; the cave's floor from x 105 to 148), the lamp
/// man at x 128 and his state machine (reading, the trash that lets his lamp out, his knocks and
/// the smacks that scatter the radio's antennas, the fish, the dance), the radio at x 125 with its
/// two antennas, the aquarium at x 136 where the fish goes, the radio's run-off and the help bubble
/// that puts it on the lamp man's head (he then lets Pip leave with the lamp), the lamp's bubble,
/// and in the cab the tech lamp's two bubbles that plug it in.
/// </summary>
public static class Location5Cave
{
    public static void Build(CS_loc5_NosorogRun run, GameObject floor, FollowingCamera camera)
    {
        SceneEventsManager events = Object.FindObjectOfType<SceneEventsManager>();
        // Events and EventStates are parallel lists that are read by matching index. Adding each
        // name together with a false state keeps the two lists the same length and aligned.
        foreach (string state in new[] { "trash", "half" })
        {
            events.Events.Add(state);
            events.EventStates.Add(false);
        }
        var root = new GameObject("Cave");
        SO_loc5_Radio radio = Object.FindObjectOfType<SO_loc5_Radio>();
        // The antennas' click areas sit one unit either side of the radio at x 125, with their
        // bubbles 1.5 higher. A z of -1 puts the areas and bubbles in front.
        radio.transform.position = new Vector3(125f, 0f, 0f);
        radio.AntLClickArea.transform.position = new Vector3(124f, 1f, -1f);
        radio.AntRClickArea.transform.position = new Vector3(126f, 1f, -1f);
        radio.AntLeftClickBubble.transform.position = new Vector3(124f, 2.5f, -1f);
        radio.AntRightClickBubble.transform.position = new Vector3(126f, 2.5f, -1f);
        // The radio's main animators are idle, hit, run-off and loop; only the run-off has an
        // event, on frame 12. The 150-frame timer plays for 5 seconds at 30 fps and is kept among
        // the additional animators.
        Add(radio.Radio, true, Clip("ridle", 24, -1, true), Clip("rhit", 12, -1, false), Clip("goaway", 24, 12, false), Clip("rloop", 24, -1, true));
        Add(radio.Radio, false, Clip("timer", 150, -1, false));
        Add(radio.Aqua, true, Clip("fish1", 24, -1, true), Clip("fish12", 24, -1, true));
        Add(radio.Aqua, false, Clip("vodo1", 24, -1, true), Clip("vodo2", 24, -1, true), Clip("usefish", 24, 18, false));

        // The three arrays start empty so that the Add calls below append in clip order. An
        // animator's index therefore follows the order of clips across the calls.
        var lifter = SceneData.Child(root, "Lifter").AddComponent<MultiObjectAnimation>();
        lifter.transform.position = new Vector3(128f, 0f, 0f);
        lifter.Animators = new tk2dSpriteAnimator[0];
        lifter.AddAnimators = new tk2dSpriteAnimator[0];
        lifter.Objects = new GameObject[0];
        Add(lifter, true, Clip("readin", 12, -1, false), Clip("readloop", 24, 12, true), Clip("readout", 12, -1, false), Clip("idle", 24, -1, true),
            Clip("reverce", 12, -1, false), Clip("back", 12, -1, false), Clip("smack", 24, 12, false), Clip("flipidle", 24, 12, true), Clip("dance", 24, 12, true),
            Clip("whisling", 12, -1, false), Clip("whislingloop", 24, 12, true), Clip("whislingout", 12, -1, false));
        // Clip already marks frame 8, so the 36-frame trash clip fires events on frames 8, 16 and
        // 24. Every frame index used here must be below the clip's frame count.
        tk2dSpriteAnimationClip trash = Clip("trash", 36, 8, false);
        trash.frames[16].triggerEvent = trash.frames[24].triggerEvent = true;
        // Frame 6 both triggers, through Clip, and carries eventInt 1. Frame 12 triggers with the
        // default int, so a listener can tell the two knocks apart.
        tk2dSpriteAnimationClip knock = Clip("knok", 24, 6, false);
        knock.frames[6].eventInt = 1;
        knock.frames[12].triggerEvent = true;
        Add(lifter, true, trash, knock);
        // Pipreturn fires on frame 12 with the default int and on frame 24 with int 1. Return
        // follows the same pattern on frames 8 and 16.
        tk2dSpriteAnimationClip back = Clip("pipreturn", 36, 12, false);
        back.frames[24].triggerEvent = true;
        back.frames[24].eventInt = 1;
        tk2dSpriteAnimationClip giveBack = Clip("return", 24, 8, false);
        giveBack.frames[16].triggerEvent = true;
        giveBack.frames[16].eventInt = 1;
        Add(lifter, false, Clip("getlamp", 24, -1, false), back, Clip("rhead", 24, -1, false), Clip("rheadloop", 24, -1, true), Clip("pip", 12, -1, false), giveBack);
        lifter.Sprites = new[] { Location5Play.Sprite(lifter.gameObject, "lamp1"), Location5Play.Sprite(lifter.gameObject, "lamp2"), Location5Play.Sprite(lifter.gameObject, "glow") };

        // The collider is centred at 127 and is 44 wide, so it spans x 105 to 149. The clamp keeps
        // walking between 106 and 147. The cave floor starts inactive; entry and exit each hold
        // both it and the outer floor.
        var caveFloor = new GameObject("CaveFloor");
        caveFloor.tag = "Floor";
        caveFloor.transform.position = new Vector3(127f, -1.5f, 0f);
        caveFloor.AddComponent<BoxCollider2D>().size = new Vector2(44f, 2.5f);
        caveFloor.AddComponent<FloorArea>().Clamp = new Vector2(106f, 147f);
        caveFloor.SetActive(false);

        var enter = SceneData.Child(root, "CS_loc5_CaveEnter").AddComponent<CS_loc5_CaveEnter>();
        var exit = SceneData.Child(root, "CS_loc5_ExitCave").AddComponent<CS_loc5_ExitCave>();
        // Chained assignments give the entry and the exit the very same objects, so both cutscenes
        // act on one lamp man, radio, aquarium, fade layers and borders.
        enter.Lifter = exit.Lifter = lifter;
        enter.Radio = exit.Radio = radio.Radio;
        enter.Aqua = exit.Aqua = radio.Aqua;
        enter.CaveEnterClickBubble = exit.CaveEnterClickBubble = run.CaveEnterClickBubble;
        enter.FadeLayer1 = exit.FadeLayer1 = new[] { Location5Play.Sprite(root, "FadeLayer1") };
        enter.FadeLayer2 = exit.FadeLayer2 = new[] { Location5Play.Sprite(root, "FadeLayer2") };
        enter.BorderLeftTough = exit.BorderLeftTough = camera.ToughLeftBorder;
        enter.BorderRight = exit.BorderRight = camera.RightBorder;
        enter.BorderRightTough = exit.BorderRightTough = camera.ToughRightBorder;
        enter.CaveFloor = exit.CaveFloor = caveFloor;
        enter.Ground = exit.Ground = floor;
        enter.CaveExitClickBubble = exit.CaveExitClickBubble = Location5Play.Bubble(root, "CaveExitClickBubble", new Vector3(113f, 1.5f, -1f));
        enter.GetFishCB = exit.GetFishCB = Location5Play.Bubble(root, "GetFishCB", new Vector3(136f, 1.5f, -1f));
        // Only the entry gets the snow click area, the rhino, the radio controller and the lamp
        // bubble.
        enter.PipUnderSnowClickArea = run.PipUnderSnowClickArea;
        enter.Nosorog = run.Nosorog;
        enter.RadioCtrl = radio;
        enter.GetLampCB = Location5Play.Bubble(root, "GetLampCB", new Vector3(130f, 2.5f, -1f));
        enter.BlackCover = exit.BlackCover = Location5Play.Sprite(root, "BlackCover");
        // Clicking the run's cave bubble plays the entry. Clicking the exit bubble at x 113 plays
        // the exit.
        SceneData.OnClick(run.CaveEnterClickBubble, typeof(ClickBubble)).AddListener(enter.Play);
        SceneData.OnClick(enter.CaveExitClickBubble, typeof(ClickBubble)).AddListener(exit.Play);

        // The state machine's holder starts inactive, with a Unity Animator beside the state
        // machine. The entry, the exit and RadioHead all hold this holder.
        var lifterCtrl = SceneData.Child(root, "LifterCtrl");
        lifterCtrl.SetActive(false);
        lifterCtrl.AddComponent<Animator>();
        var machine = lifterCtrl.AddComponent<SO_loc5_LefterSM>();
        enter.LifterCtrl = exit.LifterCtrl = lifterCtrl;
        machine.Lifter = lifter;
        machine.Radio = radio.Radio;
        machine.RadioCtrl = radio;
        machine.GetLampCB = enter.GetLampCB;
        // The single help bubble at x 122.5 is shared by PipReturn, ReturnRadio, RadioRunaway and
        // RadioHead. Only RadioHead.Play is attached to its click.
        var help = Location5Play.Bubble(root, "RadioHelpClickBubble", new Vector3(122.5f, 1.5f, -1f));
        machine.LifterTrash = SceneData.Child(root, "CS_loc5_LifterTrash").AddComponent<CS_loc5_LifterTrash>();
        machine.LifterTrash.Lifter = lifter;
        machine.LifterTrash.GetLampClickBubble = enter.GetLampCB;
        machine.LifterTrash.Radio = radio;
        // The trash cutscene's camera point shares the lamp man's x of 128.
        machine.LifterTrash.CameraPosition = new Vector2(128f, 1f);
        machine.PipReturn = SceneData.Child(root, "CS_loc5_PipReturn").AddComponent<CS_loc5_PipReturn>();
        machine.PipReturn.Lifter = lifter;
        machine.PipReturn.GetLampClickBubble = enter.GetLampCB;
        machine.PipReturn.HelpRadioCB = help;
        machine.ReturnRadio = SceneData.Child(root, "CS_loc5_ReturnRadio").AddComponent<CS_loc5_ReturnRadio>();
        machine.ReturnRadio.Lifter = lifter;
        machine.ReturnRadio.Radio = radio.Radio;
        machine.ReturnRadio.RadioCtrl = radio;
        machine.ReturnRadio.HelpRadioCB = help;
        machine.ReturnRadio.CaveExitCB = enter.CaveExitClickBubble;
        machine.RadioRunaway = SceneData.Child(root, "CS_loc5_RadioRunaway").AddComponent<CS_loc5_RadioRunaway>();
        machine.RadioRunaway.Lifter = lifter;
        machine.RadioRunaway.Radio = radio.Radio;
        machine.RadioRunaway.Aqua = radio.Aqua;
        machine.RadioRunaway.RadioCtrl = radio;
        machine.RadioRunaway.RadioHelpClickBubble = help;
        machine.RadioRunaway.CaveExitCB = enter.CaveExitClickBubble;
        machine.RadioHead = SceneData.Child(root, "CS_loc5_RadioHead").AddComponent<CS_loc5_RadioHead>();
        machine.RadioHead.Lifter = lifter;
        machine.RadioHead.Radio = radio.Radio;
        machine.RadioHead.RadioHelpClickBubble = help;
        machine.RadioHead.LifterCtrl = lifterCtrl;
        machine.RadioHead.CaveExitCB = enter.CaveExitClickBubble;
        SceneData.OnClick(help, typeof(ClickBubble)).AddListener(machine.RadioHead.Play);

        // A click on the lamp bubble calls MoveToPlay with x 129 and facing right. The cutscene is
        // given the state machine itself as LifterCtrl, not its holder.
        var getLamp = SceneData.Child(root, "CS_loc5_GetLamp").AddComponent<CS_loc5_GetLamp>();
        getLamp.PlayPosition = 129f;
        getLamp.PlayDirection = Directions.RIGHT;
        getLamp.Lifter = lifter;
        getLamp.GetLampClickBubble = enter.GetLampCB;
        getLamp.LifterCtrl = machine;
        SceneData.OnClick(enter.GetLampCB, typeof(ClickBubble)).AddListener(getLamp.MoveToPlay);
        // The fish cutscene plays at x 134, facing right, near the aquarium's bubble at 136.
        var fish = SceneData.Child(root, "CS_loc5_UseFish").AddComponent<CS_loc5_UseFish>();
        fish.PlayPosition = 134f;
        fish.PlayDirection = Directions.RIGHT;
        fish.Aqua = radio.Aqua;
        fish.UseFishClickBubble = enter.GetFishCB;
        SceneData.OnClick(enter.GetFishCB, typeof(ClickBubble)).AddListener(fish.MoveToPlay);
        RadioShow(fish, lifter, radio, help);
        TechLamps();
    }

    /// <summary>
    /// The radio's show and its stop, wired to the cave's lamp man, radio, aquarium, antennas and
    /// the radio's help bubble; the fish's cutscene holds the show. Nothing in the code plays
    /// either (the lamp man's state machine plays the dance and the radio's run-off instead).
    /// </summary>
    private static void RadioShow(CS_loc5_UseFish fish, MultiObjectAnimation lifter, SO_loc5_Radio radio, ClickBubble help)
    {
        // The show and its stop are created beside the fish cutscene, under the fish cutscene's
        // parent.
        var show = SceneData.Child(fish.transform.parent.gameObject, "CS_loc5_RadioPlay").AddComponent<CS_loc5_RadioPlay>();
        fish.RadioPlay = show;
        show.Lifter = lifter;
        show.Radio = radio.Radio;
        show.Aqua = radio.Aqua;
        show.RadioCtrl = radio;
        show.RadioHelpClickBubble = help;
        show.AntLClickArea = radio.AntLClickArea;
        show.AntRClickArea = radio.AntRClickArea;
        show.AntLeftClickBubble = radio.AntLeftClickBubble;
        show.AntRightClickBubble = radio.AntRightClickBubble;
        // Unlike the show, the stop receives no radio controller, help bubble or antenna bubbles,
        // only the two antenna click areas.
        var stop = SceneData.Child(fish.transform.parent.gameObject, "CS_loc5_RadioStop").AddComponent<CS_loc5_RadioStop>();
        stop.Lifter = lifter;
        stop.Radio = radio.Radio;
        stop.Aqua = radio.Aqua;
        stop.AntLClickArea = radio.AntLClickArea;
        stop.AntRClickArea = radio.AntRClickArea;
    }

    /// <summary>
    /// The tech lamp's two bubbles in the cab (the entry turns on the first when Pip holds the
    /// lamp): the first puts it in, the second plugs it and lights the tech lamp.
    /// </summary>
    private static void TechLamps()
    {
        // FindObjectOfType returns null when the scene has no CS_loc5_EleEnter, and the next line
        // would then throw.
        CS_loc5_EleEnter entry = Object.FindObjectOfType<CS_loc5_EleEnter>();
        ElevatorDisks elevator = entry.DisksController;
        DisksCtrl disks = elevator.DisksInterfaceHandler.GetComponent<DisksCtrl>();
        // The two tech lamp clips are appended to the elevator's additional animators, after any
        // it already has.
        Add(elevator.Elevator, false, Clip("techlamp1", 24, -1, false), Clip("techlamp2", 24, -1, false));
        var first = SceneData.Child(elevator.gameObject, "CS_loc5_TechLamp1").AddComponent<CS_loc5_TechLamp1>();
        var second = SceneData.Child(elevator.gameObject, "CS_loc5_TechLamp2").AddComponent<CS_loc5_TechLamp2>();
        first.Elevator = second.Elevator = elevator.Elevator;
        first.TechLamp1ClickBubble = entry.TechLamp1ClickBubble;
        // Both cutscenes share the entry's second bubble, and the first cutscene also holds it.
        // The second gets the physical and astral lamps from the disk interface's DisksCtrl.
        first.TechLamp2ClickBubble = second.TechLamp2ClickBubble = entry.TechLamp2ClickBubble;
        second.LampsPhiz = disks.Lamps;
        second.LampsAstral = disks.LampsAstral;
        SceneData.OnClick(entry.TechLamp1ClickBubble, typeof(ClickBubble)).AddListener(first.Play);
        SceneData.OnClick(entry.TechLamp2ClickBubble, typeof(ClickBubble)).AddListener(second.Play);
    }

    /// <summary>Adds hidden animators, one per clip, to the main or additional ones.</summary>
    private static void Add(MultiObjectAnimation moa, bool main, params tk2dSpriteAnimationClip[] clips)
    {
        // An array that is still null is treated as empty. Existing animators are copied first and
        // the new ones appended, so earlier indices stay put. For example, the lamp man's twelve
        // main clips followed by trash and knock give fourteen main animators.
        var animators = new List<tk2dSpriteAnimator>((main ? moa.Animators : moa.AddAnimators) ?? new tk2dSpriteAnimator[0]);
        foreach (tk2dSpriteAnimationClip clip in clips)
        {
            // Each hidden animator is named after its clip and attached to the
            // MultiObjectAnimation's own object.
            animators.Add(SceneData.Hidden(SceneData.Animator(moa.gameObject, clip.name, clip)));
        }
        if (main)
        {
            moa.Animators = animators.ToArray();
        }
        else
        {
            moa.AddAnimators = animators.ToArray();
        }
    }

    /// <summary>A clip of blank frames at 30 fps, with an event on one frame (unless -1).</summary>
    private static tk2dSpriteAnimationClip Clip(string name, int frames, int trigger, bool loop)
    {
        // For example, Clip("goaway", 24, 12, false) gives 24 frames that play once, with an event
        // at frame 12, 0.4 s in.
        tk2dSpriteAnimationClip clip = SceneData.Clip(name, frames, 30f, loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once);
        // A negative trigger adds no event. A trigger at or beyond the frame count would index
        // past the frames array.
        if (trigger >= 0)
        {
            clip.frames[trigger].triggerEvent = true;
        }
        return clip;
    }
}
