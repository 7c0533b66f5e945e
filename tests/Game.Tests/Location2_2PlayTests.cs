using UnityEngine;
using Xunit;

/// <summary>
/// The other end, by typed commands from the space lamp's bubble in location4's elevator with a
/// kill on the way: the shaman killed for his lamp leaves Pip spiky, so in location8 the aura's
/// portal sends him to location2_2, the cave again; after a quit, Continue brings the cave back as
/// its arrival saved it, its fly hint waiting, with no black cover left; the ride on an eye up to
/// the portal takes Pip into location3, whose portal clears the later cards.
/// </summary>
public class Location2_2PlayTests
{
    [Fact]
    public void ASpikyPipGoesThroughLocation8sPortalToTheCaveWhoseEyeRideTakesHimIntoLocation3()
    {
        string folder = Location8StoryTests.PlayFromTheSpaceLampToTheAura(WorldEventsList.KILL_SHAMAN, 13);
        Assert.Equal("location2_2", Application.loadedLevelName);
        Location8StoryTests.Run("wait 30", "tap 900 200", "wait 4");
        Assert.Contains("Pip at (-3.69, -3.71)", Program.Show());

        Program.Start(folder);
        Location8StoryTests.Run("wait 10", "press ButtonContinue", "wait 16");
        string cave = Program.Show();
        Assert.Contains("scene location2_2", cave);
        Assert.Contains("Pip at (-9.22, -3.71)", cave);
        Assert.DoesNotContain("Fade", cave);
        Assert.Equal("fly", HelpManager.Instance.CurrentTag);

        // The eye's jump bubble, then the portal's bubble during the ride.
        Location8StoryTests.Run("wait 1", "tap 875 324", "wait 9");
        Assert.Equal(Globals.GameModes.ActionScene, Globals.Instance.GameMode);
        Location8StoryTests.Run("tap 554 504", "wait 30");
        string location3 = Program.Show();
        Assert.Contains("scene location3", location3);
        Assert.Contains("Pip at (-3.16, -2.21)", location3);
        Assert.False(Depo.AfterLoc2_2);
        Assert.True(SaveManager.Instance.HasSaveBranch(2));
        for (int card = 3; card <= 7; card++)
        {
            Assert.False(SaveManager.Instance.HasSaveBranch(card));
        }
        Assert.Empty(Simulation.Exceptions);
    }
}
