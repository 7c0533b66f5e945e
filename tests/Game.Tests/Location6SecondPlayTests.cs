using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;

/// <summary>
/// Location6's second visit and location6_2, played by typed commands from location6's second
/// arrival (the energon stolen in location7, whose tech pose brings Pip back with the fruit, the
/// shipastik and the energon): the fruit to the worm, the electric plug it leaves, the two nerds
/// shocked; the tech pose, now location6_2's, into the rain: the energon to the hermit for his
/// hand, the nerd's talk and roar, the guru's talk once Pip holds the hand; the tree pose, lit by
/// the story, to location7_2.
/// </summary>
public class Location6SecondPlayTests
{
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Run(line));
        }
    }

    [Fact]
    public void FromTheSecondArrivalTheFruitGivesThePlugTheNerdsAreShockedAndTheRainsHermitTradesTheHand()
    {
        // location6's first visit saved, then location7, whose visit leaves the energon stolen.
        TestWorld.StartOnline();
        Simulation.LoadScene("location6");
        Run("wait 30");
        Simulation.LoadScene("location7");
        TestWorld.RunUntil(() => Globals.Instance.GameMode == Globals.GameModes.Game && Globals.Instance.AllLoaded, 60, "location7's arrival");
        InventoryController.Instance.Enabled = true;
        foreach (Item item in new[] { Item.Fruit, Item.Shipastik, Item.Energon })
        {
            InventoryController.Instance.Add(item, false);
        }
        WorldEvents.Instance.AddEvent(10);
        Pip.Instance.SpikesCount = 4;
        SaveManager.Instance.Save(0, true);
        Simulation.LoadScene("location6");
        Run("wait 30");
        Assert.Contains("Pip at (49.50, -3.90)", Program.Show());
        Assert.True(Object.FindObjectOfType<DisksCtrl>().HasLamp("tree"));

        // Out of the cab, the view to the worm: the fruit, then the electric plug it drops.
        Run("tap 1180 144", "wait 6", "drag 100 400 1100 400", "wait 1", "tap 675 510", "wait 30");
        Assert.True(SceneEventsManager.Instance.GetState("fruit"));
        Run("drag 1100 400 100 400", "wait 1", "tap 504 324", "wait 20");
        Assert.True(InventoryController.Instance.HasItem(Item.Electrug));

        // The view to the nerds: the first shocked, then the second where he fell.
        Run("drag 100 400 1100 400", "wait 1", "drag 100 400 1100 400", "wait 1", "tap 372 468", "wait 25");
        Run("drag 1100 400 100 400", "wait 1", "drag 1100 400 100 400", "wait 1", "tap 326 468", "wait 30");
        Assert.True(SceneEventsManager.Instance.GetState("nerd1shock") && SceneEventsManager.Instance.GetState("nerd2shock"));
        Assert.Equal(2, WorldEvents.Instance.GetEventsByTag("kill").Length);

        // Back in the cab; in the astral view the tech pose's button leaves for location6_2.
        Run("drag 1100 400 100 400", "wait 1", "drag 1100 400 100 400", "wait 1", "drag 1100 400 100 400", "wait 1", "tap 416 180", "wait 50");
        Run("press AstralGray", "wait 3", "drag 714 209 706 307", "wait 6", "tap 802 198", "wait 40");
        Assert.Equal("location6_2", Application.loadedLevelName);
        Assert.Contains("Pip at (49.50, -3.90)", Program.Show());

        // Out of the cab, the view to the hermit: the energon for his hand.
        Run("tap 1180 144", "wait 6");
        for (int i = 0; i < 9; i++)
        {
            Run("drag 100 400 1100 400", "wait 1");
        }
        Run("tap 677 651", "wait 70");
        Assert.True(InventoryController.Instance.HasItem(Item.Hand));
        Assert.False(InventoryController.Instance.HasItem(Item.Energon));
        Assert.True(SceneEventsManager.Instance.GetState("energon"));

        // The view to the nerd on the roof: his talk, then the roar that scares him off.
        for (int i = 0; i < 5; i++)
        {
            Run("drag 1100 400 100 400", "wait 1");
        }
        Run("drag 684 400 100 400", "wait 1", "tap 640 558", "wait 40", "tap 640 630", "wait 15");
        Assert.True(SceneEventsManager.Instance.GetState("afraid"));

        // Towards the cab: with the hand, past x 38 the guru talks; then into the cab.
        for (int i = 0; i < 6; i++)
        {
            Run("drag 1100 400 100 400", "wait 1");
        }
        Run("drag 688 400 100 400", "wait 1", "tap 478 252", "wait 60");
        Assert.False(GameObject.Find("GuruSpeakCB").GetComponent<ClickBubble>().Enabled);
        Run("drag 1100 300 400 500", "wait 1", "tap 1182 182", "wait 50");
        Assert.True(Object.FindObjectOfType<DisksCtrl>().HasLamp("tree"));

        // The big disk a step and the small one two: the tree pose, to location7_2.
        Run("press AstralGray", "wait 3", "drag 827 144 805 391", "wait 3", "drag 714 209 706 307", "wait 3", "drag 714 209 706 307", "wait 16");
        Run("tap 802 198", "wait 40");
        Assert.Equal("location7_2", Application.loadedLevelName);
        Assert.Empty(Simulation.Exceptions);
    }
}
