using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;

/// <summary>
/// location7_2 played from the elevator's arrival by typed commands only: out of the elevator,
/// along the ground to the king, and the energon given to him, to the end of his scene (Pip's
/// spikes gone, the game saved).
/// </summary>
public class Location7_2PlayTests
{
    [Fact]
    public void FromTheElevatorTheKingTakesTheEnergonAndPipsSpikesAreGoneAndSaved()
    {
        TestWorld.StartOnline();
        Simulation.LoadScene("location7_2");
        Object.FindObjectOfType<InventoryController>().Enabled = true;
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 40, "location7_2 loaded");
        // What location7 leaves: the energon stolen, and the spikes of the spiky plant and the earthquake.
        InventoryController.Instance.Add(Item.Energon);
        WorldEvents.Instance.AddEvent(WorldEventsList.STEAL_ENERGON);
        Pip.Instance.SpikesCount = 4;

        // Out by the door, nine taps along the ground to the king, and his give bubble.
        var commands = new List<string> { "wait 14", "tap 927 224", "wait 3" };
        for (int i = 0; i < 9; i++)
        {
            commands.Add("tap 892 136");
            commands.Add("wait 2");
        }
        commands.AddRange(new[] { "tap 904 259", "wait 15" });
        foreach (string command in commands)
        {
            Assert.Equal("", Program.Run(command));
        }
        Assert.Equal(Globals.GameModes.Game, Globals.Instance.GameMode);
        Assert.Contains("Pip at (-3.02, -29.40)", Program.Show());

        // Loaded again from its save, the king holds the energon and Pip has no spikes.
        Simulation.LoadScene("location7_2");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 40, "location7_2 loaded again");
        Assert.True(SceneEventsManager.Instance.GetState("give"));
        Assert.Equal(0, Pip.Instance.SpikesCount);
        Assert.False(InventoryController.Instance.HasItem(Item.Energon));
        Assert.Empty(Simulation.Exceptions);
    }
}
