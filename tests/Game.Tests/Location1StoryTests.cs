using UnityEngine;
using Xunit;

/// <summary>
/// Location1 played from New game by taps, as the README's example: the egg, the talk, the roar
/// and Pip's release, then a walk and the hint the release leaves waiting.
/// </summary>
public class Location1StoryTests
{
    private static void Run(string line)
    {
        Assert.Equal("", Program.Run(line));
    }

    [Fact]
    public void NewGameTapsPipOutOfTheEggThenAFloorTapWalksHimThereAndTheLampShowsTheFerryHint()
    {
        TestWorld.Start();
        Run("wait 10");
        Run("press ButtonNewGame");
        Run("wait 15");
        CS_FirstSpeak speak = Object.FindObjectOfType<CS_FirstSpeak>();
        BottomRightIndicatorController indicator = BottomRightIndicatorController.Instance;
        Assert.False(speak.FirstSpeakClickBubble.Enabled);

        // Three taps on the egg, one stage each; the third lets Pip talk to the dragon.
        Run("tap 78 392");
        Run("wait 2");
        Assert.False(speak.FirstSpeakClickBubble.Enabled);
        Run("tap 78 392");
        Run("wait 2");
        Run("tap 78 392");
        Run("wait 3");
        Assert.True(speak.FirstSpeakClickBubble.Enabled);

        Run("tap 233 414");
        Run("wait 12");
        Assert.True(speak.EggRoarClickBubble.Enabled);
        Assert.Equal(Pip.States.Wait, Pip.Instance.State);
        Assert.Equal("Switch", indicator.GetComponent<Animator>().CurrentStateName);

        // The roar: the dragon frees Pip, who stands left of the egg; the lamp comes on its place.
        Run("tap 486 425");
        Run("wait 12");
        Assert.Equal(Globals.GameModes.Game, Globals.Instance.GameMode);
        Assert.True(Pip.Instance.isActive);
        Assert.Contains("Pip at (-8.80, 0.10)", Program.Show());
        Assert.Equal("Lamp", indicator.GetComponent<Animator>().CurrentStateName);

        Run("tap 424 252");
        Run("wait 3");
        Assert.Contains("Pip at (-3.02, 0.10)", Program.Show());
        Assert.Equal(Pip.States.Idle, Pip.Instance.State);

        // The ferry hint comes due after its wait; the lamp button then shows it.
        HelpManager help = HelpManager.Instance;
        TestWorld.RunUntil(() => indicator.LampOn.gameObject.activeSelf && Pip.Instance.State == Pip.States.Idle, LocationHelp.EnableTime + 5, "the lamp on");
        Run("press HelpButton");
        Simulation.Frame();
        Assert.True(help.GetHelpItem("ferry").HelpObjectRef.GetComponent<HelpArrow2>().Finger.gameObject.activeSelf);
        Assert.Empty(Simulation.Exceptions);
    }
}
