using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;
using Object = UnityEngine.Object;

/// <summary>
/// location4's second visit, played by typed commands only: Pip, holding the hand and without
/// spikes after the energon's theft, leaves location7_2 by the elevator's party pose and comes
/// back to location4; out of the elevator, the palm throws him onto the house, in it the shaman
/// talks, takes the hand and gives the space lamp; down by the snail and back into the elevator,
/// the space lamp's bubble launches it to location8.
/// </summary>
public class Location4SecondPlayTests
{
    /// <summary>The commands from location7_2's arrival; a line "# name" marks a point the test checks.</summary>
    private const string Commands = @"
wait 6.7
press AstralGray
wait 2
drag 784 255 712 130
wait 5.5
tap 856 250
wait 20.5
# location4
tap 996 382
tap 1200 138
wait 4
tap 1200 213
wait 4
tap 1200 342
wait 4
tap 1200 352
wait 4
tap 1200 355
wait 4
tap 1048 355
wait 6
tap 940 483
wait 6
drag 1000 576 1000 324
wait 2.5
tap 741 98
wait 2.9
tap 600 349
wait 1.5
tap 747 172
wait 6
tap 854 419
wait 13.1
tap 943 371
wait 12.1
# space lamp
tap 375 333
wait 7.2
tap 113 295
wait 5.1
tap 300 272
wait 4
tap 300 353
wait 4
tap 300 384
wait 4
tap 300 570
wait 4
tap 300 570
wait 4
tap 300 492
wait 4
tap 300 444
wait 4
tap 300 422
wait 4
tap 300 413
wait 4
tap 300 408
wait 4
tap 300 407
wait 6
tap 308 520
wait 5.7
tap 457 597
wait 20";

    [Fact]
    public void FromLocation7_2ThePartyPoseLeadsBackToTheShamanWhoGivesTheSpaceLampForTheHand()
    {
        TestWorld.StartOnline();
        Simulation.LoadScene("location4");
        Object.FindObjectOfType<InventoryController>().Enabled = true;
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded && Globals.Instance.GameMode == Globals.GameModes.Game && Pip.Instance.isActive, 60, "location4's first arrival");
        Program.Run("wait 1");
        // What location4's first visit leaves (StoryChainTests plays it): the way out of the
        // elevator shown, the ticket passed, the palm hurt.
        Object.FindObjectOfType<CS_loc4_HelpBubble>().ElevatorExitCA.SetActive(true);
        WorldEvents.Instance.AddEvent(WorldEventsList.PASS_BILLETER);
        SceneEventsManager.Instance.SetState("hurt", true);
        SaveManager.Instance.Save();

        // What the energon's theft and its trade for the hand leave; the levels graph's tree pose
        // brings Pip to location7_2.
        Simulation.LoadScene("location7_2");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 40, "location7_2 loaded");
        WorldEvents.Instance.AddEvent(WorldEventsList.STEAL_ENERGON);
        InventoryController.Instance.Add(Item.Hand);

        foreach (string line in Commands.Trim().Split('\n'))
        {
            if (!line.StartsWith("# "))
            {
                Assert.Equal("", Program.Run(line.Trim()));
                continue;
            }
            switch (line.Substring(2).Trim())
            {
                case "location4":
                    Assert.Contains("scene location4", Program.Show());
                    Assert.Contains("Pip at (-36.82, -6.50)", Program.Show());
                    break;
                case "space lamp":
                    Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.HAS_SPACELAMP) >= 0);
                    Assert.True(SceneEventsManager.Instance.GetState("hand"));
                    Assert.False(InventoryController.Instance.HasItem(Item.Hand));
                    break;
            }
        }
        Assert.Equal("location8", Application.loadedLevelName);
        Assert.Empty(Simulation.Exceptions);
    }
}
