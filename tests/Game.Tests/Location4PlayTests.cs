using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// location4 from its entry (the elevator's arrival) when location3's tentacle left the flowers in
/// the elevator: a pinch swaps the art's detail, the flowers' bubble, Pip's call for help that
/// shows the elevator's exit, out of it to the ticket seller and his unpaid answer. The paid part
/// beyond him is played by typed commands in StoryChainTests.
/// </summary>
/// </summary>
public class Location4PlayTests
{
    [Fact]
    public void FromTheElevatorToTheSellersUnpaidAnswer()
    {
        TestWorld.Start();
        Simulation.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        Simulation.LoadScene("location4");
        // What the story so far leaves: the inventory in use, and the flowers location3's tentacle
        // left in the elevator (world event 12, not yet taken).
        Object.FindObjectOfType<InventoryController>().Enabled = true;
        WorldEvents.Instance.AddEvent(12);
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded && Globals.Instance.GameMode == Globals.GameModes.Game && Pip.Instance.isActive, 60, "the arrival");
        Assert.Contains("Pip at (-37.00, -6.50)", Program.Show());
        Assert.False(FollowingCamera.Instance.DragDropEnabled);

        // A pinch in brings the finest detail of the art, a pinch out the coarsest.
        Material art = GameObject.Find("Background").GetComponent<MeshRenderer>().sharedMaterial;
        FingerGestures.Pinch(new Vector2(640f, 360f), -200f);
        Program.Run("wait 2");
        Assert.EndsWith("_4x", art.mainTexture.name);
        FingerGestures.Pinch(new Vector2(640f, 360f), 200f);
        Program.Run("wait 2");
        Assert.EndsWith("_1x", art.mainTexture.name);

        TapAndWait("FlowersCB", () => InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Flowers) && Globals.Instance.GameMode == Globals.GameModes.Game);

        // Pip calls for help, which shows the way out of the elevator; out of it, the seller
        // appears and asks; the store declines, he asks again.
        TapAndWait("HelpCB", () => GameObject.Find("ElevatorExitCA") != null && Globals.Instance.GameMode == Globals.GameModes.Game);
        TapAndWait("ElevatorExitCA", () => FollowingCamera.Instance.DragDropEnabled);
        SO_loc4_Billeter seller = Object.FindObjectOfType<SO_loc4_Billeter>();
        Tap(new Vector3(-31f, Location4Play.FloorY, 0f));
        TestWorld.RunUntil(() => seller.PurchaseCB.Enabled, 15, "the seller asking");
        Assert.False(SceneEventsManager.Instance.GetState("inside"));
        Tap(seller.PurchaseCB.transform.position);
        Program.Run("wait 2");
        Assert.True(seller.PurchaseCB.Enabled);
        Assert.False(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Ticket));
        Assert.Empty(Simulation.Exceptions);
    }

    /// <summary>Once its bubble or area has had time to show, taps the named object and runs until the condition holds.</summary>
    private static void TapAndWait(string name, Func<bool> condition)
    {
        Program.Run("wait 2");
        Tap(GameObject.Find(name).transform.position);
        TestWorld.RunUntil(condition, 20, "a tap on " + name);
    }

    private static void Tap(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Assert.InRange(screen.x, 0f, 1280f);
        Assert.InRange(screen.y, 0f, 720f);
        Program.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
    }
}
