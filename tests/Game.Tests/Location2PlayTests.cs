using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Location1 from the ferry on and location2 played from New game by taps and drags on screen
/// into location3: the hand's trips, the rollers, the spiky plant, the prick, the guru puzzle, the
/// rock puzzle with its ropes, the eye rides, the totem, the guru's second talk and the tubes.
/// </summary>
public class Location2PlayTests
{
    private static void Run(string line)
    {
        Assert.Equal("", Program.Run(line));
    }

    /// <summary>Taps the world point, first dragging the view until it is well on screen.</summary>
    private static void Tap(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        for (int i = 0; i < 4 && (p.x < 40 || p.x > 1240 || p.y < 40 || p.y > 680); i++)
        {
            float dx = Mathf.Clamp(640 - p.x, -600, 600) / 2;
            float dy = Mathf.Clamp(360 - p.y, -300, 300) / 2;
            Run("drag " + (int)(640 - dx) + " " + (int)(360 - dy) + " " + (int)(640 + dx) + " " + (int)(360 + dy));
            Run("wait 0.2");
            p = Camera.main.WorldToScreenPoint(world);
        }
        Assert.InRange(p.x, 0f, 1280f);
        Assert.InRange(p.y, 0f, 720f);
        Run("tap " + (int)Math.Round(p.x) + " " + (int)Math.Round(p.y));
    }

    /// <summary>Waits for the bubble to be offered outside a cutscene, taps it and lets its cutscene begin.</summary>
    private static void Tap(string bubbleName)
    {
        ClickBubble bubble = null;
        foreach (GameObject go in Simulation.AllObjects())
        {
            if (bubble == null && go != null && go.name == bubbleName && go.GetComponent<ClickBubble>() != null)
            {
                bubble = go.GetComponent<ClickBubble>();
            }
        }
        Until(() => bubble.Enabled && Globals.Instance.GameMode != Globals.GameModes.Cutscene && bubble.GetComponent<Collider2D>().enabled, 30, bubbleName);
        Tap(bubble.transform.position);
        Run("wait 1");
    }

    private static void Until(Func<bool> condition, float seconds, string what)
    {
        for (float t = 0f; !condition(); t += 0.5f)
        {
            Assert.True(t < seconds, what + " did not happen within " + seconds + " s");
            Run("wait 0.5");
        }
    }

    private static bool State(string name)
    {
        return SceneEventsManager.Instance.GetState(name) && Globals.Instance.GameMode == Globals.GameModes.Game;
    }

    private static void Ready(string location)
    {
        Until(() => Application.loadedLevelName == location && Globals.Instance.AllLoaded && Globals.Instance.GameMode == Globals.GameModes.Game && Pip.Instance.isActive, 40, location);
    }

    private static void Press(ButtonRockController[] rocks)
    {
        foreach (ButtonRockController rock in rocks)
        {
            Until(() => rock.State == ButtonRockController.States.active && Globals.Instance.GameMode != Globals.GameModes.Cutscene, 20, rock.name + " up");
            Tap(rock.Button.transform.position);
        }
    }

    /// <summary>Taps open eyes whose parts are out of place until every part is in place.</summary>
    private static void SolveGuruPuzzle()
    {
        var puzzle = UnityEngine.Object.FindObjectOfType<GuruPuzzleController>();
        for (int tap = 0; tap < 40; tap++)
        {
            int id = -1;
            for (int i = 0; i < 6; i++)
            {
                int steps = (5 - puzzle.GetState(i)) % 4;
                if (puzzle.ButtonAnim[i].GetComponent<Tag>().GetFirstTag() == "active" && steps > 0 && (id < 0 || steps > (5 - puzzle.GetState(id)) % 4))
                {
                    id = i;
                }
            }
            if (id < 0)
            {
                return;
            }
            Tap(puzzle.Button[id].transform.position);
            Run("wait 1.5");
        }
    }

    /// <summary>The eye Pip rides, once he is on it.</summary>
    private static FlyingEyeController RiddenEye()
    {
        Transform parent = Pip.Instance.transform.parent;
        return parent != null ? parent.GetComponent<FlyingEyeController>() : null;
    }

    [Fact]
    public void FromTheFerryToTheRollersTheGuruTheRopesAndThePortalIntoLocation3()
    {
        TestWorld.Start();
        Simulation.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        foreach (string line in "wait 10,press ButtonNewGame,wait 15,tap 78 392,wait 2,tap 78 392,wait 2,tap 78 392,wait 3,tap 233 414,wait 12,tap 486 425,wait 12,tap 424 252,wait 3".Split(','))
        {
            Run(line);
        }

        // The ferry, then the hand carries Pip off to location2, where the guardian gives the rollers.
        Tap("ClickBubbleTease");
        var tentacle = UnityEngine.Object.FindObjectOfType<TentakleController>();
        Until(() => tentacle.ClickBubbleTrue.Enabled, 15, "the jump offered");
        Run("wait 0.8");
        Tap(tentacle.ClickBubbleTrue.transform.position);
        Tap("HandFromSceneClickBubble");
        Ready("location2");
        Tap("GiveRollersClickBubble");
        Tap("EatRollersClickBubble");
        Until(() => InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Rollers), 20, "the rollers got");

        // Back in location1 Pip eats the spiky plant and goes back in the rollers.
        Tap("GoLocFirstClickBubble");
        Ready("location1");
        Tap("ShipastikFirstSpeakClickBubble");
        Tap("ShipastikRoarClickBubble");
        Tap("ShipastikEatClickBubble");
        Tap("HandUseRollersClickBubble");
        Assert.False(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Rollers));
        Tap("HandFromSceneRollersClickBubble");

        // The spiked arrival: the prick starts the guru puzzle, whose solving summons the guru.
        Ready("location2");
        Assert.Equal(1, Pip.Instance.SpikesCount);
        Tap("PrickClickBubble");
        Until(() => State("GuruPuzzleReady"), 60, "the guru puzzle");
        SolveGuruPuzzle();
        Until(() => State("GuruPuzzleFinished"), 30, "the guru summoned");

        // The rocks drop rope 1, the ropes the eye; riding an eye Pip jumps on rope 4, which brings
        // up the third part's rocks: they drop rope 3 and Pip leaves the eye on it.
        var puzzle = UnityEngine.Object.FindObjectOfType<PuzzleRockController>();
        Press(puzzle.Part1);
        Tap("UseRope1ClickBubble");
        Tap("UseRope2ClickBubble");
        Tap("CreateEyeClickBubble");
        Until(() => State("EyesOpened"), 30, "the eyes opened");
        Tap("JumpOnEyeClickBubble");
        Until(() => RiddenEye() != null && RiddenEye().transform.position.y > 1.2f, 40, "the eye at rope 4");
        Tap(UnityEngine.Object.FindObjectOfType<CS_JumpOnEyeAndFly>().JumpRope4ClickBubble.transform.position);
        Until(() => State("Rope4Used"), 30, "rope 4 used");
        Press(puzzle.Part3);
        Until(() => State("RockPuzzlePart3"), 30, "the third part solved");

        // The shroom, the bug, the crystal, the guru's second talk; the tubes; the ride up to the portal.
        Tap("UseRope3ClickBubble");
        Tap("EatShroomClickBubble");
        Tap("BugForEatClickBubble");
        Tap("UseBugClickBubble");
        Tap("EatCristalClickBubble");
        Until(() => InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Crystal), 30, "the crystal eaten");
        Tap("GuruSpeakSecondClickBubble");
        Until(() => Globals.Instance.GameMode == Globals.GameModes.Game && !InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Mashroom), 60, "the guru's second talk");
        ButtonRockController big = puzzle.PartTubes[1];
        Until(() => big.State == ButtonRockController.States.active, 20, "the big tube button");
        Tap(big.Button.transform.position);
        Until(() => State("TubesWork"), 30, "the tubes on");
        Tap("JumpOnEyeClickBubble");
        Until(() => Globals.Instance.GameMode == Globals.GameModes.ActionScene, 40, "the ride up");
        Run("wait 1");
        Tap(UnityEngine.Object.FindObjectOfType<CS_GuruSpeakSecond>().ToPortal.transform.position);
        Until(() => Application.loadedLevelName == "location3", 30, "location3");
        Assert.Empty(Simulation.Exceptions);
    }
}
