using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// location4 played from its entry (the elevator's arrival) by taps and drags on screen: out of
/// the elevator to the ticket seller and his unpaid answer; then, paid by the test's own call, the
/// ticket's hand-over, the bubbleman's bubbles that hurt the palm, the palm's throw onto the
/// house, its door, the fall by the snail and its smoke (the achievement); back into the
/// elevator, the snow lamp fitted, the snow pose and its launch to location5.
/// </summary>
public class Location4PlayTests
{
    [Fact]
    public void FromTheElevatorPastTheSellerThePalmAndTheHouseToTheSmokeAndAwayByTheElevator()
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

        UnityPurchasing.Paid = true;
        Tap(seller.PurchaseCB.transform.position);
        TestWorld.RunUntil(() => seller.TicketCB.Enabled, 5, "the seller opening");
        Program.Run("wait 1");
        Tap(seller.TicketCB.transform.position);
        TestWorld.RunUntil(() => WorldEvents.Instance.HasEvent(WorldEventsList.PASS_BILLETER) >= 0 && Globals.Instance.GameMode == Globals.GameModes.Game, 15, "the ticket handed over");

        // The rapper trades the flowers for the snow lamp.
        WalkTo(-3f);
        TapAndWait("SpeakFirstCB", () => Object.FindObjectOfType<CS_loc4_RaperGiveFlowers>().GiveFlowersClickBubble.Enabled && Globals.Instance.GameMode == Globals.GameModes.Game);
        TapAndWait("GiveFlowersCB", () => InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampSnow) && Globals.Instance.GameMode == Globals.GameModes.Game);

        // Roared at, the bubbleman blows his bubbles at the bowing palm, which is hurt.
        PalmCtrlSM palm = Object.FindObjectOfType<PalmCtrlSM>();
        WalkTo(0f);
        Tap(palm.RoarBubblemanCB.transform.position);
        TestWorld.RunUntil(() => palm.JumpCB.Enabled, 30, "the palm hurt");
        TapAndWait("JumpCB", () => palm.State == PalmCtrlSM.States.PipOnPalm);
        Drag(new Vector3(10f, 0.5f, 0f), palm.BendPivot.position);
        TestWorld.RunUntil(() => palm.State == PalmCtrlSM.States.WaitPipHurt && Globals.Instance.GameMode == Globals.GameModes.Game, 20, "Pip thrown onto the house");

        // The door opens as Pip walks to it; he goes in and out, and falls by the snail.
        DoorController door = Object.FindObjectOfType<DoorController>();
        Tap(new Vector3(31f, Location4Play.HouseY, 0f));
        TestWorld.RunUntil(() => door.House.CurrentAnimation != null && door.House.CurrentAnimation.name == "open", 5, "the door opening");
        TapAndWait("HouseEnterCA", () => SceneEventsManager.Instance.GetState("inside"));
        TapAndWait("HouseExitCA", () => !SceneEventsManager.Instance.GetState("inside"));
        TapAndWait("HouseFallCA", () => Pip.Instance.transform.position.y < 0f && Globals.Instance.GameMode == Globals.GameModes.Game);
        TapAndWait("SmokeCB", () => PlayerPrefs.GetInt(AchivementsManager.AchivementTypes.STRANGE_THINGS_SMOKER.ToString(), 0) == 1);

        // Back at the elevator: the snow lamp fitted; inside, the astral view, the snow pose (both
        // disks a step back from the party pose), its start button.
        ElevatorDisks elevator = Object.FindObjectOfType<ElevatorDisks>();
        WalkTo(-33f);
        TapAndWait("PlugSnowCB", () => !InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampSnow) && Globals.Instance.GameMode == Globals.GameModes.Game);
        TapAndWait("EnterElevatorCA", () => elevator.Enabled && Globals.Instance.GameMode == Globals.GameModes.Game);
        Program.Run("press AstralGray");
        Program.Run("wait 2");
        TurnDisk(elevator, 2f, -60f);
        TurnDisk(elevator, 0.8f, -60f);
        GameObject start = elevator.Button.FindObject("ca_arctic");
        TestWorld.RunUntil(() => start.activeSelf && Globals.Instance.GameMode == Globals.GameModes.Game, 10, "the snow start button");
        Tap(start.transform.position);
        TestWorld.RunUntil(() => Application.loadedLevelName == "location5", 30, "the elevator in location5");
        Assert.Empty(Simulation.Exceptions);
    }

    /// <summary>Drags from the right of the elevator's centre (within 1 unit: the small disk) round it by the angle.</summary>
    private static void TurnDisk(ElevatorDisks elevator, float radius, double degrees)
    {
        Vector3 centre = elevator.Centre.position;
        double angle = degrees * Math.PI / 180.0;
        Drag(centre + new Vector3(radius, 0f, 0f), centre + new Vector3(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle), 0f));
        Program.Run("wait 3");
    }

    /// <summary>Once its bubble or area has had time to show, taps the named object and runs until the condition holds.</summary>
    private static void TapAndWait(string name, Func<bool> condition)
    {
        Program.Run("wait 2");
        Tap(GameObject.Find(name).transform.position);
        TestWorld.RunUntil(condition, 20, "a tap on " + name);
    }

    /// <summary>Taps the ground towards X, a screen's reach at a time, until Pip is within 1 of it.</summary>
    private static void WalkTo(float x)
    {
        for (int i = 0; i < 20 && Mathf.Abs(Pip.Instance.transform.position.x - x) > 1f; i++)
        {
            Vector3 pip = Camera.main.WorldToScreenPoint(Pip.Instance.transform.position);
            Vector3 target = Camera.main.WorldToScreenPoint(new Vector3(x, Location4Ground.Height(x), 0f));
            Program.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", Mathf.Clamp(target.x, 300f, 1200f), pip.y + 20f));
            Program.Run("wait 4");
        }
    }

    private static void Tap(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Assert.InRange(screen.x, 0f, 1280f);
        Assert.InRange(screen.y, 0f, 720f);
        Program.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
    }

    private static void Drag(Vector3 from, Vector3 to)
    {
        Vector3 a = Camera.main.WorldToScreenPoint(from);
        Vector3 b = Camera.main.WorldToScreenPoint(to);
        Program.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y));
    }
}
