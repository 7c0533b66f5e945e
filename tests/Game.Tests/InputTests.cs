/*
 * Drives a simulated game into location1 and checks how player input turns into movement, hotspot
 * cutscenes, inventory toggling and camera motion. EnterLocation1 goes from a fresh start through
 * New game until play is handed over, and PipReturns builds on it by replaying the return cutscene
 * and waiting out the hint that follows. Screen projects world points through the main camera, so
 * a test can tap or hover over a world position. Each test then feeds taps, key holds, mouse
 * moves, drags or pinches through Program, Simulation and FingerGestures, and asserts on the
 * shared singletons such as Pip, Globals, CursorManager, InventoryController and FollowingCamera.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Input jobs in location1: walking by tap and by keyboard, tapping hotspots, the camera's drag,
/// pinch and following.
/// </summary>
public class InputTests
{
    /// <summary>New game into location1 until the first visit hands over to the player.</summary>
    private static void EnterLocation1()
    {
        TestWorld.Start();
        Simulation.RunSeconds(10);
        Program.Run("press ButtonNewGame");
        // The wait needs all three conditions: Globals exists, everything is loaded, and the mode
        // is Game. If the condition has not held within 40 seconds, RunUntil fails with the given
        // text.
        TestWorld.RunUntil(() => Globals.Instance != null && Globals.Instance.AllLoaded && Globals.Instance.GameMode == Globals.GameModes.Game, 40, "location1 in Game mode");
    }

    /// <summary>Pip comes back to location1 by the hand (the cutscene of a return) and stands idle.</summary>
    private static void PipReturns()
    {
        EnterLocation1();
        // Plays the return cutscene directly rather than reaching it through play.
        Object.FindObjectOfType<Enter_Location1>().Cutscene_ToScene.Play();
        TestWorld.RunUntil(() => Pip.Instance.isActive && Pip.Instance.State == Pip.States.Idle && Globals.Instance.GameMode == Globals.GameModes.Game, 20, "Pip placed");
        // The first visit's hint comes due meanwhile and Pip stops to think: wait till it is over.
        Simulation.RunSeconds(12);
        // Being Idle in Game mode is not enough here, because Pip can still be waiting for an
        // action while the hint runs.
        TestWorld.RunUntil(() => !Pip.Instance.isWaitForAction && Pip.Instance.State == Pip.States.Idle && Globals.Instance.GameMode == Globals.GameModes.Game, 20, "Pip free");
        Simulation.RunSeconds(1);
    }

    /// <summary>
    /// The z coordinate is fixed at 0 and the depth of the result is dropped. The result depends on
    /// where the camera is when this is called, so compute it after the camera has stopped moving.
    /// </summary>
    private static Vector2 Screen(float x, float y)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
        return new Vector2(screen.x, screen.y);
    }

    [Fact]
    public void TapOnTheFloorWalksPipThereAndItEndsIdleFacingTheWay()
    {
        PipReturns();
        // Precondition: after the return Pip faces left, so the later RIGHT check shows that the
        // walk turned him.
        Assert.Equal(Directions.LEFT, Pip.Instance.Direction);
        Vector2 floor = Screen(11f, -1.5f);

        // While the pointer is over the interface, the touch filter drops the finger.
        InputController.Instance.isHoverUI = true;
        // Invariant culture keeps the decimal separator a '.', whatever the machine's locale, so
        // the command text parses the same everywhere.
        Program.Run("tap " + floor.x.ToString(CultureInfo.InvariantCulture) + " " + floor.y.ToString(CultureInfo.InvariantCulture));
        Simulation.RunSeconds(1);
        // Pip is still at his starting x of 8.324 and no tap mark appears, which proves the tap
        // was dropped.
        Assert.Equal(8.324f, Pip.Instance.transform.position.x, 3);
        Assert.False(CursorManager.Instance.TapMark.gameObject.activeSelf);
        // Clear the flag, or the next tap would be dropped as well.
        InputController.Instance.isHoverUI = false;

        Program.Run("tap " + floor.x.ToString(CultureInfo.InvariantCulture) + " " + floor.y.ToString(CultureInfo.InvariantCulture));
        // The tap mark shows at once, before Pip has moved.
        Assert.True(CursorManager.Instance.TapMark.gameObject.activeSelf);
        Simulation.RunSeconds(3);

        Assert.InRange(Pip.Instance.transform.position.x, 10.9f, 11.1f);
        Assert.Equal(Directions.RIGHT, Pip.Instance.Direction);
        Assert.Equal(Pip.States.Idle, Pip.Instance.State);
        // After the walk the command queue is empty and the tap mark is gone again.
        Assert.Equal(0, Pip.Instance.CommandsCount);
        Assert.False(CursorManager.Instance.TapMark.gameObject.activeSelf);
        // Show reports Pip's position to two decimals; its y is Pip's own, not the tapped -1.5.
        Assert.Contains("Pip at (10.98, -1.28)", Program.Show());

        // Hidden, he carries out one action command after another.
        int actions = 0;
        Pip.Instance.isActive = false;
        Simulation.RunSeconds(0.5f);
        for (int i = 0; i < 2; i++)
        {
            // The target x of 11 is where Pip already stands, and Directions.NONE is passed. Each
            // command's callback bumps the counter, so two rounds must give exactly 2.
            Pip.Instance.AddCommand(11f, Directions.NONE, () => actions++);
            Pip.Instance.ExecuteCommands();
            Simulation.RunSeconds(0.5f);
        }
        Assert.Equal(2, actions);
    }

    [Fact]
    public void TapOnAClickBubbleStartsItsCutscene()
    {
        EnterLocation1();
        CS_FirstSpeak speak = Object.FindObjectOfType<CS_FirstSpeak>();
        ClickBubble bubble = speak.FirstSpeakClickBubble;
        bubble.Enabled = true;
        Simulation.RunSeconds(1);

        FingerGestures.Tap(Screen(bubble.transform.position.x, bubble.transform.position.y));
        Simulation.RunSeconds(0.5f);

        // Tapping the bubble switches to a cutscene, disables that bubble and offers the roar
        // bubble next.
        Assert.Equal(Globals.GameModes.Cutscene, Globals.Instance.GameMode);
        Assert.False(bubble.Enabled);
        Assert.True(speak.EggRoarClickBubble.Enabled);
    }

    [Fact]
    public void HoverLightsTheBubbleUnderThePointerAndRightClickOpensAndClosesTheInventory()
    {
        EnterLocation1();
        ClickBubble bubble = Object.FindObjectOfType<CS_FirstSpeak>().FirstSpeakClickBubble;
        bubble.Enabled = true;
        InventoryController inventory = InventoryController.Instance;
        inventory.Enabled = true;
        // Wait for the Hiden state so that the later right-clicks start from a known state.
        TestWorld.RunUntil(() => inventory.CurrentState == InventoryController.States.Hiden, 5, "the inventory enabled");
        Simulation.RunSeconds(1);

        Vector2 over = Screen(bubble.transform.position.x, bubble.transform.position.y);
        Simulation.SetMousePosition(new Vector3(over.x, over.y, 0f));
        Simulation.RunSeconds(0.1f);
        Assert.True(bubble.BubbleLight.gameObject.activeSelf);
        Assert.False(bubble.BubbleBack.gameObject.activeSelf);
        // Moving 300 pixels right takes the pointer off the bubble, which swaps the light for the
        // plain back.
        Simulation.SetMousePosition(new Vector3(over.x + 300f, over.y, 0f));
        Simulation.RunSeconds(0.1f);
        Assert.False(bubble.BubbleLight.gameObject.activeSelf);
        Assert.True(bubble.BubbleBack.gameObject.activeSelf);

        Simulation.RunSeconds(1);
        Assert.Equal(InventoryController.States.Hiden, inventory.CurrentState);
        // Mouse1 is the right button; each press toggles the bar between Hiden and Opened.
        Simulation.QueueKey(KeyCode.Mouse1);
        Simulation.RunSeconds(0.2f);
        Assert.Equal(InventoryController.States.Opened, inventory.CurrentState);
        Simulation.QueueKey(KeyCode.Mouse1);
        Simulation.RunSeconds(0.2f);
        Assert.Equal(InventoryController.States.Hiden, inventory.CurrentState);
    }

    [Fact]
    public void HoldingTheRightKeyWalksPipRightUntilLetGo()
    {
        PipReturns();
        float start = Pip.Instance.transform.position.x;

        Input.Hold(KeyCode.RightArrow, true);
        Simulation.RunSeconds(2);
        float walked = Pip.Instance.transform.position.x;
        Input.Hold(KeyCode.RightArrow, false);
        Simulation.RunSeconds(1);

        // Two seconds of holding the key must cover more than one unit.
        Assert.True(walked > start + 1f, "Pip walked right from " + start + " to " + walked);
        Assert.Equal(Directions.RIGHT, Pip.Instance.Direction);
        // After the key is released Pip may drift at most 0.5 more before settling Idle. Walking
        // by keyboard leaves the camera in FreeView.
        Assert.InRange(Pip.Instance.transform.position.x, walked, walked + 0.5f);
        Assert.Equal(Pip.States.Idle, Pip.Instance.State);
        Assert.Equal(CameraAction.FreeView, FollowingCamera.Instance.CameraAct);
    }

    [Fact]
    public void DragPansTheCameraToItsBorderPinchZoomsWithinLimitsAndFollowingTracksPip()
    {
        PipReturns();
        Transform camera = FollowingCamera.Instance.transform;
        // orthographicSize is half the view height in world units. Multiplying by the 1280/720
        // aspect gives half the view width; for example, a size of 4 gives 7.11.
        float halfWidth = Camera.main.orthographicSize * 1280f / 720f;
        float start = camera.position.x;

        FingerGestures.Drag(new Vector2(300f, 360f), new Vector2(940f, 360f));
        // A 640 pixel drag is half of the 1280 pixel screen, so the camera moves one halfWidth, to
        // the left, against the rightward drag.
        Assert.InRange(start - camera.position.x, 2f * halfWidth * 0.5f - 0.1f, 2f * halfWidth * 0.5f + 0.1f);
        for (int i = 0; i < 4; i++)
        {
            // Four long drags overshoot the left border on purpose, so the camera ends pinned
            // where the view's left edge sits at -22.
            FingerGestures.Drag(new Vector2(100f, 360f), new Vector2(1200f, 360f));
        }
        // Reread the size so that the border check uses the camera's current size.
        halfWidth = Camera.main.orthographicSize * 1280f / 720f;
        Assert.InRange(camera.position.x, -22f + halfWidth - 0.1f, -22f + halfWidth + 0.1f);
        Simulation.RunSeconds(6);
        // Six idle seconds may let the camera creep back, but by at most 2 units from the border.
        Assert.InRange(camera.position.x, -22f + halfWidth, -20f + halfWidth + 0.1f);

        FingerGestures.Pinch(new Vector2(640f, 360f), 60f);
        // A pinch of 60 briefly overshoots to 1.6–1.75, then settles at the 1.5 ceiling; the
        // opposite pinch undershoots and settles at 1.
        Assert.InRange(FollowingCamera.Instance.ForceZoom, 1.6f, 1.75f);
        Simulation.RunSeconds(3);
        Assert.Equal(1.5f, FollowingCamera.Instance.ForceZoom, 2);
        FingerGestures.Pinch(new Vector2(640f, 360f), -60f, 20);
        Assert.InRange(FollowingCamera.Instance.ForceZoom, 0.9f, 0.99f);
        Simulation.RunSeconds(3);
        Assert.Equal(1f, FollowingCamera.Instance.ForceZoom, 2);

        float before = camera.position.x;
        // A floor tap far to the right of the pinned view makes Pip walk, and the camera switches
        // to Following and moves right with him.
        FingerGestures.Tap(Screen(-10f, -1.5f));
        Simulation.RunSeconds(2);
        Assert.Equal(CameraAction.Following, FollowingCamera.Instance.CameraAct);
        Assert.True(camera.position.x > before + 1f, "the camera follows Pip from " + before + " to " + camera.position.x);
    }
}
