using UnityEngine;
using Xunit;

/// <summary>
/// Location6 played from the elevator's arrival by taps and drags on screen: out of the cab, the
/// hermit's talk gives the forest lamp, back in the cab its plug lights the tree lamp, the disks
/// turned in the astral view to the tree pose show its start button, which launches to location7.
/// </summary>
public class Location6PlayTests
{
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Run(line));
        }
    }

    [Fact]
    public void TheHermitsLampPluggedInAndTheTreePoseLaunchToLocation7()
    {
        TestWorld.Start();
        Simulation.LoadScene("location6");
        Run("wait 30");
        Assert.Contains("Pip at (49.50, -3.90)", Program.Show());

        Run("tap 1180 144", "wait 6");
        Assert.True(SceneEventsManager.Instance.GetState("outside"));
        for (int i = 0; i < 9; i++)
        {
            Run("drag 100 400 1100 400", "wait 1");
        }
        Run("wait 1", "tap 645 651", "wait 60");
        Assert.True(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampForest));

        for (int i = 0; i < 12; i++)
        {
            Run("drag 1100 400 100 400", "wait 1");
        }
        Run("wait 1", "tap 495 50", "wait 50");
        Assert.True(SceneEventsManager.Instance.GetState("inside"));
        DisksCtrl disks = Object.FindObjectOfType<DisksCtrl>();
        Run("tap 262 414", "wait 10");
        Assert.True(disks.HasLamp("tree"));

        // In the astral view: the big disk a step on, the small one two; the tree pose.
        Run("press AstralGray", "wait 3", "drag 827 144 805 391", "wait 3", "drag 714 209 706 307", "wait 3", "drag 714 209 706 307", "wait 16");
        Assert.Equal(6, disks.State);
        // The full game: the tree pose's start button launches the elevator to location7.
        Run("tap 802 198", "wait 40");
        Assert.Equal("location7", Application.loadedLevelName);
        Assert.Contains("Pip at (-36.50, -29.40)", Program.Show());
        Assert.Empty(Simulation.Exceptions);
    }
}
