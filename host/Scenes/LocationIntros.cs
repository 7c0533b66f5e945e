using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The intro cutscenes of locations 2, 2_2, 4 and 5 as their scene files hold them (location3's
/// portal is LocationAstral's): each cutscene with the animations it plays by name (one tk2d
/// animator per named animation, its one clip of blank frames: idles loop, the others play once),
/// the sprites and objects it switches, and the scene's parts it acts on. An elevator's arrival
/// plays on the location's elevator (LocationPuzzles'). LocationScenes.Build calls Add after the
/// puzzles, before the scene is filled.
/// </summary>
public static class LocationIntros
{
    private static readonly Dictionary<string, Action<GameObject>> Intros = new Dictionary<string, Action<GameObject>>
    {
        { "location2", Location2 },
        { "location2_2", Location2_2 },
        { "location4", Location4 },
        { "location5", Location5 }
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
    /// location2: the hand brings Pip in and idles.
    /// </summary>
    private static void Location2(GameObject enter)
    {
        var hand = SceneData.Child(enter, "HandToScene").AddComponent<CS_HandToSceneLoc2>();
        enter.GetComponent<Enter_Location2>().HandToScene = hand;
        hand.Hand = Moa(hand.gameObject, "Hand", new[] { "HandToScene", "HandIdle" }, new string[0]);
    }

    /// <summary>
    /// location2_2: Pip comes back from the astral (its eyes spinning, the big Pip shrinking to
    /// his place), the rock puzzle's tube buttons are put down, the karma bubble shows until its
    /// clip ends. The rock puzzle with its two tube buttons and the scene states it reads.
    /// </summary>
    private static void Location2_2(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "Arrive").AddComponent<CS_loc2_2_Arrive>();
        enter.GetComponent<Enter_Location2_2>().Arrive = arrive;
        arrive.EyesSpeed = 5f;
        arrive.Return = Moa(arrive.gameObject, "Return", new string[0], new[] { "backto2", "close", "karmabubble" }, "pipbig");
        arrive.Return.Objects = new[] { SceneData.Child(arrive.Return.gameObject, "spiral_eye1"), SceneData.Child(arrive.Return.gameObject, "spiral_eye2") };

        SceneEventsManager events = Object.FindObjectOfType<SceneEventsManager>();
        foreach (string state in new[] { "RockPuzzlePart3", "TubesWork" })
        {
            events.Events.Add(state);
            events.EventStates.Add(false);
        }
        arrive.PuzzleRocks = new GameObject("PuzzleRocks").AddComponent<PuzzleRockController>();
        arrive.PuzzleRocks.PartTubesHolder = SceneData.Child(arrive.PuzzleRocks.gameObject, "PartTubes");
        arrive.PuzzleRocks.PartTubes = new[] { TubeButton(arrive.PuzzleRocks.PartTubesHolder, "TubeSmall"), TubeButton(arrive.PuzzleRocks.PartTubesHolder, "TubeBig") };

        GameObject karma = SceneData.Child(arrive.gameObject, "KarmaBubble");
        arrive.KarmaBubble = karma.AddComponent<HelpBubble>();
        arrive.KarmaBubble.CutsceneShow = true;
        arrive.KarmaBubble.PartS = Sprite(karma, "PartS");
        arrive.KarmaBubble.PartM = Sprite(karma, "PartM");
        arrive.KarmaBubble.PartL = Sprite(karma, "PartL");
        arrive.KarmaBubble.Animator = Animator(arrive.KarmaBubble.PartL.gameObject, "karma");
        arrive.KarmaBubble.Animator.gameObject.SetActive(true);
    }

    /// <summary>
    /// location4: the band, the rapper and the palm idle while the camera flies over the party to
    /// the elevator, which comes down; its door sprite fades and its eye rises.
    /// </summary>
    private static void Location4(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "ElevatorArrive").AddComponent<CS_loc4_PartyStartElevatorArrive>();
        enter.GetComponent<Enter_Location4>().ElevatorArrive = arrive;
        ElevatorDisks elevator = Object.FindObjectOfType<ElevatorDisks>();
        arrive.ElevatorCtrl = elevator;
        arrive.Elevator = elevator.Elevator;
        arrive.Eye1 = elevator.Eye1;
        arrive.Musicants = Moa(arrive.gameObject, "Musicants", new[] { "idle1" }, new string[0]);
        arrive.Raper = Moa(arrive.gameObject, "Raper", new[] { "idle" }, new string[0]);
        arrive.Palm = Object.FindObjectOfType<PalmCtrlSM>().Palm;
    }

    /// <summary>
    /// location5: the elevator arrives (its arrive clip, then the physical and astral cabins), its
    /// door sprite fades, its eye rises; the shamans, the fire, the crystal's bird and the ball
    /// start.
    /// </summary>
    private static void Location5(GameObject enter)
    {
        var arrive = SceneData.Child(enter, "Arrive").AddComponent<CS_loc5_ElevatorArrive>();
        enter.GetComponent<Enter_Location5>().Arrive = arrive;
        ElevatorDisks elevator = Object.FindObjectOfType<ElevatorDisks>();
        arrive.ElevatorCtrl = elevator;
        arrive.Elevator = elevator.Elevator;
        arrive.Eye1 = elevator.Eye1;
        var animators = new List<tk2dSpriteAnimator>(elevator.Elevator.Animators);
        animators.Add(Animator(elevator.Elevator.gameObject, "arrive"));
        elevator.Elevator.Animators = animators.ToArray();
        var objects = new List<GameObject>(elevator.Elevator.Objects);
        objects.Add(SceneData.Child(elevator.Elevator.gameObject, "ElevatorAstral"));
        elevator.Elevator.Objects = objects.ToArray();
        arrive.Cristal = Object.FindObjectOfType<CS_loc5_PullCristal>().Cristal;
        arrive.Fun = Moa(arrive.gameObject, "Fun", new string[0], new[] { "ball" });
        SO_loc5_FireGame game = Object.FindObjectOfType<SO_loc5_FireGame>();
        if (game != null)
        {
            arrive.Choo1 = game.Choo1;
            arrive.Choo2 = game.Choo2;
            arrive.Choo3 = game.Choo3;
            arrive.FireArea = game.FireSfxArea;
        }
    }

    /// <summary>
    /// A tube button of the rock puzzle: its state machine (AnimatorControllers gives it), its
    /// animator and its button as first child.
    /// </summary>
    private static ButtonRockController TubeButton(GameObject parent, string name)
    {
        GameObject go = SceneData.Child(parent, name);
        go.AddComponent<Animator>();
        SceneFiller.AddWithRequired(go, typeof(tk2dSpriteAnimator));
        SceneData.Child(go, "Button");
        return go.AddComponent<ButtonRockController>();
    }

    /// <summary>
    /// A MultiObjectAnimation with its main and additional animators and its sprites, all hidden.
    /// </summary>
    private static MultiObjectAnimation Moa(GameObject parent, string name, string[] main, string[] additional, params string[] sprites)
    {
        var moa = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        moa.Animators = Array.ConvertAll(main, clipName => Animator(moa.gameObject, clipName));
        moa.AddAnimators = Array.ConvertAll(additional, clipName => Animator(moa.gameObject, clipName));
        moa.Sprites = Array.ConvertAll(sprites, spriteName => Sprite(moa.gameObject, spriteName));
        moa.Objects = new GameObject[0];
        return moa;
    }

    private static tk2dSprite Sprite(GameObject parent, string name)
    {
        GameObject go = SceneData.Child(parent, name);
        go.SetActive(false);
        return go.AddComponent<tk2dSprite>();
    }

    /// <summary>
    /// A hidden tk2d animator named after its one clip: 12 blank frames at 24 fps, looping for an
    /// idle, else once.
    /// </summary>
    private static tk2dSpriteAnimator Animator(GameObject parent, string clipName)
    {
        tk2dSpriteAnimator animator = SceneData.Animator(parent, clipName, SceneData.Clip(clipName, 12, 24f, clipName.Contains("idle") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once));
        animator.gameObject.SetActive(false);
        return animator;
    }
}
