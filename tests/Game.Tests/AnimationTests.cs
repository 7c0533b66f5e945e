using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Cutscenes, click bubbles and the indicator on their Animator controllers and tk2d clips, in the
/// host's location1 scene.
/// </summary>
public class AnimationTests
{
    private static void StartLocation1()
    {
        TestWorld.Start();
        Globals.Instance.LoadScene("location1");
        TestWorld.RunUntil(() => Application.loadedLevelName == "location1" && Globals.Instance.AllLoaded
            && Globals.Instance.GameMode == Globals.GameModes.Game, 60, "location1's dragon birth");
    }

    private static string StateOf(Component component)
    {
        return component.GetComponent<Animator>().CurrentStateName;
    }

    [Fact]
    public void FirstSpeakRunsFromMoveToPlayToItsEndAndSaves()
    {
        StartLocation1();
        CS_FirstSpeak cutscene = Object.FindObjectOfType<CS_FirstSpeak>();
        string saves = Path.Combine(Application.persistentDataPath, "Saves");
        if (Directory.Exists(saves))
        {
            Directory.Delete(saves, true);
        }
        cutscene.FirstSpeakClickBubble.Enabled = true;
        float start = Time.time;

        cutscene.MoveToPlay();
        Simulation.Frame();
        Assert.Equal(Globals.GameModes.Cutscene, Globals.Instance.GameMode);
        Assert.Equal("Clock", StateOf(BottomRightIndicatorController.Instance));
        TestWorld.RunUntil(() => Directory.Exists(saves), 30, "the save after the talk");

        // EggSpeak, DragonSpeak1, DragonIdle2, DragonRoar, 2 s, DragonSpeak1 (0.5 s a clip; the
        // camera's move is not waited for).
        Assert.True(Time.time - start >= 2f + 5 * 0.5f, "the talk ended after " + (Time.time - start) + " s");
        Assert.Equal(Globals.GameModes.Game, Globals.Instance.GameMode);
        Assert.Equal(CameraAction.FreeView, FollowingCamera.Instance.CameraAct);
        Assert.False(cutscene.FirstSpeakClickBubble.Enabled);
        Assert.True(cutscene.EggRoarClickBubble.Enabled);
        Assert.Equal(0, cutscene.MarksCount);
        Assert.Equal("DragonIdle", cutscene.Dragon.CurrentAnimation.name);
        Assert.Equal("EggIdle2", cutscene.Egg.CurrentAnimation.name);
        Assert.False(cutscene.Egg.GetAdditional("EggDestroy").Playing);
        // Pip is still in the egg: inactive, waiting.
        Assert.Equal(Pip.States.Wait, Pip.Instance.State);
        Assert.Equal("Wait Activation", StateOf(Pip.Instance));
        Assert.NotEmpty(Directory.GetFiles(saves, "*", SearchOption.AllDirectories));
        Assert.Empty(Simulation.Exceptions);
    }

    [Fact]
    public void ClickBubbleStatesFollowItsFlags()
    {
        StartLocation1();
        ClickBubble bubble = Object.FindObjectOfType<CS_FirstSpeak>().EggRoarClickBubble;
        Assert.Equal("Disabled", StateOf(bubble));
        Assert.False(bubble.BubbleCollider.enabled);

        // Enabled, it passes Invisible and shows, Pip being near; clickable once shown.
        bubble.Enabled = true;
        Simulation.Frame();
        Assert.Equal("Invisible", StateOf(bubble));
        Simulation.Frame();
        Assert.Equal("Visible", StateOf(bubble));
        Assert.True(bubble.Icon.gameObject.activeSelf);
        Assert.False(bubble.BubbleCollider.enabled);
        Simulation.RunSeconds(bubble.ActionShowTime + 0.1f);
        Assert.True(bubble.BubbleCollider.enabled);

        // In a cutscene it may not show: the collider goes off at once, the shrink ends in Invisible.
        Globals.Instance.GameMode = Globals.GameModes.Cutscene;
        Simulation.Frame();
        Assert.Equal("Visible", StateOf(bubble));
        Assert.False(bubble.BubbleCollider.enabled);
        Simulation.RunSeconds(bubble.ActionShowTime + 0.1f);
        Assert.Equal("Invisible", StateOf(bubble));
        Assert.False(bubble.Icon.gameObject.activeSelf);

        // Disabled wins over showing; enabled again it goes back through Invisible.
        Globals.Instance.GameMode = Globals.GameModes.Game;
        bubble.Enabled = false;
        Simulation.RunSeconds(0.2f);
        Assert.Equal("Disabled", StateOf(bubble));
        bubble.Enabled = true;
        Simulation.Frame();
        Assert.Equal("Invisible", StateOf(bubble));
        Simulation.Frame();
        Assert.Equal("Visible", StateOf(bubble));
    }

    [Fact]
    public void IndicatorStatesEnterUpdateAndExitInOrder()
    {
        StartLocation1();
        BottomRightIndicatorController indicator = BottomRightIndicatorController.Instance;
        indicator.ClockShowTime = 0.3f;
        indicator.LampShowTime = 0.3f;
        Assert.Equal("Switch", StateOf(indicator));

        // Switch's update plays Clock; Clock's update, from the next frame on, plays Switch back
        // once the cutscene ends, and Clock's exit shrinks the sand clock away.
        Globals.Instance.GameMode = Globals.GameModes.Cutscene;
        Simulation.Frame();
        Assert.Equal("Clock", StateOf(indicator));
        Assert.True(indicator.SandClock.gameObject.activeSelf);
        Simulation.RunSeconds(0.5f);
        Assert.Equal(Vector3.one, indicator.SandClock.rectTransform.localScale);
        Globals.Instance.GameMode = Globals.GameModes.Game;
        Simulation.Frame();
        Assert.Equal("Switch", StateOf(indicator));
        Simulation.Frame();
        Assert.Equal("Switch", StateOf(indicator));
        Simulation.RunSeconds(0.5f);
        Assert.False(indicator.SandClock.gameObject.activeSelf);

        // Help on: Switch plays Lamp, whose enter shows the help button.
        indicator.HelpEnabled = true;
        Simulation.Frame();
        Assert.Equal("Lamp", StateOf(indicator));
        Assert.True(indicator.HelpButton.gameObject.activeSelf);

        // Disabled: Lamp's update shrinks the lamp, its tween's end plays Switch (Lamp's exit
        // hides the button), and Switch's next update plays Disabled.
        indicator.Enabled = false;
        Simulation.Frame();
        Assert.Equal("Lamp", StateOf(indicator));
        Assert.True(indicator.HelpButton.gameObject.activeSelf);
        Simulation.RunSeconds(0.4f);
        Assert.Equal("Disabled", StateOf(indicator));
        Assert.False(indicator.HelpButton.gameObject.activeSelf);
    }

    [Fact]
    public void ClipEventsAndCompletionComeOnTheirFrames()
    {
        StartLocation1();
        MultiObjectAnimation dragon = Object.FindObjectOfType<CS_FirstSpeak>().Dragon;
        var events = new List<string>();
        int frameNumber = 0;

        dragon.Play("DragonSpeak1", () => events.Add("completed at " + frameNumber),
            frame => events.Add("event " + frame.eventInt + " at " + frameNumber));
        for (frameNumber = 1; frameNumber <= 30; frameNumber++)
        {
            Simulation.Frame();
        }

        // 24 fps on 30 frames a second: clip frame 2 at frame 3, frame 8 at frame 10, the end (12) at 15.
        Assert.Equal(new[] { "event 0 at 3", "event 1 at 10", "completed at 15" }, events);
        Assert.False(dragon.CurrentAnimation.Playing);

        // A looped clip goes round and never completes.
        MultiObjectAnimation egg = Object.FindObjectOfType<CS_FirstSpeak>().Egg;
        bool completed = false;
        egg.Play("EggIdle", () => completed = true);
        var frames = new HashSet<int>();
        for (int i = 0; i < 45; i++)
        {
            Simulation.Frame();
            frames.Add(egg.CurrentAnimation.CurrentFrame);
        }
        Assert.False(completed);
        Assert.True(egg.CurrentAnimation.Playing);
        Assert.Equal(Location1Cutscenes.Frames, frames.Count);
    }
}
