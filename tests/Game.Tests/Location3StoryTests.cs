using UnityEngine;
using Xunit;

/// <summary>
/// location3 played by taps from its entry (as location2's flight leaves it) to location_mouth:
/// the eyes' moves, the handle, the box summoning the elevator, its opening and boarding, then in
/// the astral view the disks' poses: the water (the fish), the tentacle (the flowers) and the pink
/// fly up.
/// </summary>
public class Location3StoryTests
{
    private static void Run(string line)
    {
        Assert.Equal("", Program.Run(line));
    }

    private static bool Has(InventoryController.InventoryItem.ItemTypes item)
    {
        return InventoryController.Instance.HasItem(item);
    }

    [Fact]
    public void FromThePortalTheHandleSummonsTheElevatorItsDisksGiveTheFishAndTheFlowersAndThePinkPoseFliesToTheMouth()
    {
        TestWorld.StartOnline();
        Simulation.LoadScene("location3");
        Run("wait 25");
        Assert.True(SceneEventsManager.Instance.GetState("portal"));
        Assert.Contains("Pip at (-3.16, -2.21)", Program.Show());

        // The two right arrows: the eyes move, the first dies and shows its handle.
        Run("tap 964 414");
        Run("wait 10");
        Run("tap 608 423");
        Run("wait 12");
        Assert.True(SceneEventsManager.Instance.GetState("ruchka"));
        Run("tap 46 432");
        Run("wait 12");
        Assert.True(Has(InventoryController.InventoryItem.ItemTypes.Ruchka));

        // The handle goes into the box and summons the elevator; its wall opens, Pip boards.
        Run("tap 705 414");
        Run("wait 15");
        Assert.False(Has(InventoryController.InventoryItem.ItemTypes.Ruchka));
        Assert.True(SceneEventsManager.Instance.GetState("elevator"));
        Run("tap 855 282");
        Run("wait 8");
        Run("tap 640 234");
        Run("wait 8");
        Assert.True(SceneEventsManager.Instance.GetState("inside"));

        // In the astral view the rocket flies (after the handle) and the disks turn: the big one
        // two steps to the blitz pose, whose start button floods the cabin; the drain leaves the fish.
        Run("press AstralGray");
        Run("wait 2");
        Assert.True(Object.FindObjectOfType<SO_loc3_AstralCreatures>().RoketCreature.CurrentAnimation.Playing);
        Run("drag 640 592 500 349");
        Run("wait 5");
        Run("tap 813 139");
        Run("wait 15");
        Run("tap 640 268");
        Run("wait 10");
        Run("tap 575 430");
        Run("wait 8");
        Assert.True(Has(InventoryController.InventoryItem.ItemTypes.Fish));
        Assert.True(WorldEvents.Instance.GetEvent(11).BoolData);

        // The big disk back, the small one a step on: the tech pose's button calls the tentacle,
        // which leaves the flowers.
        Run("press AstralGray");
        Run("wait 2");
        Run("drag 640 592 780 349");
        Run("wait 3");
        Run("drag 683 430 661 467");
        Run("wait 6");
        Run("tap 813 139");
        Run("wait 12");
        Run("tap 705 430");
        Run("wait 8");
        Assert.True(Has(InventoryController.InventoryItem.ItemTypes.Flowers));

        // A step more: the disco pose turns the elevator pink and its button flies it up.
        Run("press AstralGray");
        Run("wait 2");
        Run("drag 683 430 661 467");
        Run("wait 10");
        Run("tap 813 141");
        Run("wait 20");
        Assert.Equal("location_mouth", Application.loadedLevelName);
        Assert.Empty(Simulation.Exceptions);
    }
}
