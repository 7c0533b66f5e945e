using System;
using UnityEngine;
using Xunit;

/// <summary>
/// location2_2, where location8's portal sends a Pip with spikes: after a quit, Continue brings the
/// cave back as its arrival saved it, its fly hint waiting, with no black cover left; then the ride
/// on an eye up to the portal takes Pip into location3, whose portal clears the later cards.
/// </summary>
public class Location2_2PlayTests
{
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Run(line));
        }
    }

    /// <summary>Waits until the bubble is offered, then taps it where the camera shows it.</summary>
    private static void Tap(ClickBubble bubble)
    {
        for (float t = 0f; !(bubble.Enabled && bubble.GetComponent<Collider2D>().enabled); t += 0.5f)
        {
            Assert.True(t < 30f, bubble.name + " not offered");
            Run("wait 0.5");
        }
        Vector3 p = Camera.main.WorldToScreenPoint(bubble.transform.position);
        Run("tap " + (int)Math.Round(p.x) + " " + (int)Math.Round(p.y));
    }

    [Fact]
    public void ContinueAfterAQuitBringsTheCaveBackThenTheEyeRideToThePortalClearsTheLaterCards()
    {
        string folder = TestWorld.Start();
        Simulation.LoadScene("location2_2");
        Run("wait 32");
        // The cards the first way through the story left.
        for (int card = 1; card <= 7; card++)
        {
            SaveManager.Instance.CopyAutoSaveToCard(card);
        }
        Run("tap 900 200", "wait 4");
        Assert.Contains("Pip at (-3.69, -3.71)", Program.Show());

        Program.Start(folder);
        Run("wait 10", "press ButtonContinue", "wait 16");
        string cave = Program.Show();
        Assert.Contains("scene location2_2", cave);
        Assert.Contains("Pip at (-9.22, -3.71)", cave);
        Assert.DoesNotContain("Fade", cave);
        Assert.Equal("fly", HelpManager.Instance.CurrentTag);

        Tap(UnityEngine.Object.FindObjectOfType<EyesIncubator>().JumpOnEyeClickBubble);
        Run("wait 8");
        Assert.Equal(Globals.GameModes.ActionScene, Globals.Instance.GameMode);
        Tap(GameObject.Find("ToPortalClickBubble").GetComponent<ClickBubble>());
        Run("wait 30");
        Assert.Equal("location3", Application.loadedLevelName);
        Assert.False(Depo.AfterLoc2_2);
        Assert.True(SaveManager.Instance.HasSaveBranch(2));
        for (int card = 3; card <= 7; card++)
        {
            Assert.False(SaveManager.Instance.HasSaveBranch(card));
        }
        Assert.Empty(Simulation.Exceptions);
    }
}
