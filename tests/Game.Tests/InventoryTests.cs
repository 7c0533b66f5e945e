/*
 * Checks the inventory bar of location1: items added or removed with or without animation, pearl
 * combinations, opening by the pawl or a drag, and an item's info bubble. StartLocation loads
 * location1 directly, waits out its opening cutscene and enables the bar. The tests then call Add
 * and Remove, often with callbacks that record the order of completion. ShownIn reads what each
 * slot holder displays. RunUntilIdle waits until the bar is hidden and both the add and remove
 * queues are drained, so that later checks see settled slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;
using States = InventoryController.States;

/// <summary>
/// The inventory bar in location1: items flying in and out, combinations, opening by the pawl or a
/// drag, and the items' info bubbles.
/// </summary>
public class InventoryTests
{
    /// <summary>
    /// location1 past its opening cutscene, with the inventory enabled as the story does once Pip
    /// eats the rollers.
    /// </summary>
    private static InventoryController StartLocation()
    {
        TestWorld.Start();
        Simulation.RunSeconds(1);
        Globals.Instance.LoadScene("location1");
        // The wait for location1 in Cutscene mode comes first, so that the next wait for Game mode
        // sees this scene's cutscene end and not a Game mode left over from before.
        TestWorld.RunUntil(() => Application.loadedLevelName == "location1" && Globals.Instance.GameMode == Globals.GameModes.Cutscene, 30, "location1's opening cutscene");
        TestWorld.RunUntil(() => Globals.Instance.GameMode == Globals.GameModes.Game, 30, "the opening cutscene ending");
        InventoryController.Instance.Enabled = true;
        TestWorld.RunUntil(() => InventoryController.Instance.CurrentState == States.Hiden, 5, "the inventory enabled");
        return InventoryController.Instance;
    }

    private static string ShownIn(InventoryController inventory, int slot)
    {
        RectTransform holder = inventory.ItemHolders[slot];
        // Returns null for an inactive or empty holder; otherwise it returns the first child's
        // name, which the tests expect to equal the item type's name.
        return holder.gameObject.activeSelf && holder.childCount > 0 ? holder.GetChild(0).name : null;
    }

    private static void RunUntilIdle(InventoryController inventory, string what)
    {
        // Idle needs the Hiden state and both queues empty. The extra second lets the last
        // animation finish.
        TestWorld.RunUntil(() => inventory.CurrentState == States.Hiden && inventory.AddQueue.Count == 0 && inventory.RemoveQueue.Count == 0, 30, what);
        Simulation.RunSeconds(1);
    }

    [Fact]
    public void ItemsAddedWithAnimationFlyIntoTheBarInOrderAndARemovedOneLeavesTheOther()
    {
        var inventory = StartLocation();
        var done = new List<string>();

        // Animated adds queue up, and their callbacks fire in the order the items were added.
        inventory.Add(Item.Eye, true, () => done.Add("Eye in"));
        inventory.Add(Item.Fish, true, () => done.Add("Fish in"));
        RunUntilIdle(inventory, "two items flying in");

        Assert.Equal(new[] { "Eye in", "Fish in" }, done);
        Assert.Equal(new[] { "Eye", "Fish" }, new[] { ShownIn(inventory, 0), ShownIn(inventory, 1) });
        Assert.True(inventory.ItemHolders[0].GetChild(0).GetComponent<InventoryItemView>().ItemObject.activeSelf);

        // Once the eye has left, the fish moves up to slot 0 and slot 1 is cleared.
        inventory.Remove(Item.Eye, true, () => done.Add("Eye out"));
        RunUntilIdle(inventory, "the eye flying out");

        Assert.Equal("Eye out", done[2]);
        Assert.Equal(new[] { Item.Fish }, inventory.GetItems());
        Assert.Equal("Fish", ShownIn(inventory, 0));
        Assert.Null(ShownIn(inventory, 1));

        // An item put in at once while another waits to fly in leaves the flier its own slot.
        inventory.Add(Item.Eye, true);
        inventory.Add(Item.Crystal);
        RunUntilIdle(inventory, "the eye flying in beside the crystal");
        Assert.Equal(new[] { "Fish", "Eye", "Crystal" }, new[] { ShownIn(inventory, 0), ShownIn(inventory, 1), ShownIn(inventory, 2) });
        // Each holder has exactly one child, so the direct add did not double up a view in the
        // flier's slot.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { inventory.ItemHolders[0].childCount, inventory.ItemHolders[1].childCount, inventory.ItemHolders[2].childCount });
    }

    [Fact]
    public void PearlsCombineWhenTheBarHidesAndARemovedPearlSplitsTheCombination()
    {
        var inventory = StartLocation();

        inventory.Add(Item.Pearl, true);
        inventory.Add(Item.Pearl, true);
        // The two animated pearls become one Pearl2x; the wait allows up to 60 seconds for the bar
        // to hide and combine them.
        TestWorld.RunUntil(() => inventory.ItemsCount(Item.Pearl2x) == 1, 60, "two pearls combining");
        RunUntilIdle(inventory, "the combined pearl flying in");

        Assert.Equal(new[] { Item.Pearl2x }, inventory.GetItems());
        Assert.Equal("Pearl2x", ShownIn(inventory, 0));
        Assert.Null(ShownIn(inventory, 1));

        inventory.Add(Item.Pearl, true);
        TestWorld.RunUntil(() => inventory.ItemsCount(Item.Pearl3x) == 1, 60, "a third pearl combining");
        RunUntilIdle(inventory, "the pearl flying in");
        bool removed = false;
        // HasItem reports a Pearl even though only Pearl3x is held. Removing that pearl without
        // animation runs its callback within a frame and leaves Pearl2x.
        Assert.True(inventory.HasItem(Item.Pearl));
        inventory.Remove(Item.Pearl, false, () => removed = true);
        Simulation.Frame();

        Assert.True(removed);
        Assert.Equal(new[] { Item.Pearl2x }, inventory.GetItems());
        Assert.Equal("Pearl2x", ShownIn(inventory, 0));

        // A pearl put in beside it makes Pearl3x, not a bug eye of a recipe whose parts are not held.
        inventory.Add(Item.Pearl);
        Assert.False(inventory.HasItem(Item.Bugeye2x));
    }

    [Fact]
    public void APawlTapOpensTheBarUntilItsDelayAndADragDownOpensItButAShortOneSnapsBack()
    {
        var inventory = StartLocation();

        Program.Run("press Pawl");
        // The pawl opens the bar within a second. It is still open 1.5 seconds later and hidden
        // 1.5 seconds after that, so it closes itself on a delay.
        TestWorld.RunUntil(() => inventory.CurrentState == States.Opened, 1, "the pawl opening the bar");
        Simulation.RunSeconds(1.5f);

        Assert.Equal(States.Opened, inventory.CurrentState);
        // The holder's y position is -121 when the bar is open and 45 when it is hidden.
        Assert.Equal(-121f, inventory.Holder.anchoredPosition.y, 1);

        Simulation.RunSeconds(1.5f);

        Assert.Equal(States.Hiden, inventory.CurrentState);
        Assert.Equal(45f, inventory.Holder.anchoredPosition.y, 1);

        // A 40 pixel drag down is too short: the bar snaps back to hidden. The 200 pixel drag that
        // follows opens it.
        Program.Run("drag 640 700 640 660");
        Simulation.RunSeconds(1);

        Assert.Equal(States.Hiden, inventory.CurrentState);
        Assert.Equal(45f, inventory.Holder.anchoredPosition.y, 1);

        Program.Run("drag 640 700 640 500");
        TestWorld.RunUntil(() => inventory.CurrentState == States.Opened, 1, "a drag down opening the bar");
    }

    [Fact]
    public void TappingAnItemShowsItsBubbleOverPip()
    {
        var inventory = StartLocation();
        // Pip must be active for the bubble to show over him.
        Pip.Instance.isActive = true;
        inventory.Add(Item.Fish);
        // One frame is enough for an add without animation to reach the slot.
        Simulation.Frame();

        Program.Run("press Slot1");
        Simulation.RunSeconds(1);

        var bubble = inventory.InfoBubble.GetSprite("bubble");
        var info = inventory.InfoBubble.GetSprite("info");
        // The expected picture is the first texture on the fish's bubble prefab. Assert.Same
        // checks that the info sprite uses that very texture object.
        var shown = Resources.Load<GameObject>(InventoryScene.BubblePath + "Fish").GetComponent<TexRefsHolder>().Textures[0];
        Assert.True(bubble.gameObject.activeInHierarchy);
        Assert.Equal(Vector3.one, bubble.transform.localScale);
        Assert.Same(shown, info.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);

        // After seven more seconds the bubble has hidden itself.
        Simulation.RunSeconds(7);

        Assert.False(bubble.gameObject.activeSelf);
    }
}
