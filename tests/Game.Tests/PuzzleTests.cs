using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The puzzles, each in its location's scene as the host builds it, played by taps and drags.
/// </summary>
public class PuzzleTests
{
    private static void Load(string location)
    {
        TestWorld.Start();
        Simulation.LoadScene(location);
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 40, location + " loaded");
        Simulation.RunSeconds(3);
    }

    /// <summary>Taps the world point through the host's tap command.</summary>
    private static void Tap(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Program.Run("tap " + screen.x.ToString(CultureInfo.InvariantCulture) + " " + screen.y.ToString(CultureInfo.InvariantCulture));
    }

    [Fact]
    public void TheTentacleThrowsPipBackIfHeJumpsEarlyAndFerriesHimAcrossIfHeJumpsAtTheStretch()
    {
        // Pip comes back to location1 by the hand and stands idle.
        TestWorld.Start();
        Simulation.LoadScene("location1");
        TestWorld.RunUntil(() => SaveManager.Instance.HasSave && Globals.Instance.GameMode == Globals.GameModes.Game, 40, "the birth's end");
        Object.FindObjectOfType<Enter_Location1>().Cutscene_ToScene.Play();
        TestWorld.RunUntil(() => Pip.Instance.isActive && Pip.Instance.State == Pip.States.Idle && Globals.Instance.GameMode == Globals.GameModes.Game, 20, "Pip placed");
        var tentacle = Object.FindObjectOfType<TentakleController>();
        // The player has moved the view onto the tentacle and the walk hint is over; the dragon's
        // second speech wakes the tentacle.
        FollowingCamera.Instance.transform.position = new Vector3(-4f, 0f, -500f);
        SceneEventsManager.Instance.SetState("walkhelp", true);
        SceneEventsManager.Instance.SetState("DragonSecondSpeak", true);
        Simulation.RunSeconds(2);

        Tease(tentacle);
        TestWorld.RunUntil(() => tentacle.ClickBubbleFalse.Enabled, 10, "the early jump offered");
        Simulation.RunSeconds(0.8f);
        Tap(tentacle.ClickBubbleFalse.transform.position);
        TestWorld.RunUntil(() => SceneEventsManager.Instance.GetState("TintakleFalse"), 15, "Pip thrown back");
        Assert.Equal(-7.68f, Pip.Instance.transform.localPosition.x, 2);
        Assert.False(SceneEventsManager.Instance.GetState("TentakleFinished"));
        TestWorld.RunUntil(() => tentacle.ClickBubbleTease.Enabled || Pip.Instance.State == Pip.States.Idle, 10, "Pip back");
        Simulation.RunSeconds(2);

        Tease(tentacle);
        TestWorld.RunUntil(() => tentacle.ClickBubbleTrue.Enabled, 10, "the jump offered");
        Simulation.RunSeconds(0.8f);
        Tap(tentacle.ClickBubbleTrue.transform.position);
        TestWorld.RunUntil(() => SceneEventsManager.Instance.GetState("TentakleFinished"), 15, "Pip across");
        Assert.True(tentacle.isFinish);
        Assert.Equal(5.786f, Pip.Instance.transform.position.x, 2);
        Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, e => e.Name == AnalyticsEvents.EVENT_OTHER_SIDE);
    }

    /// <summary>Taps the tease bubble and waits for Pip to stand teasing the tentacle.</summary>
    private static void Tease(TentakleController tentacle)
    {
        TestWorld.RunUntil(() => tentacle.ClickBubbleTease.Enabled, 10, "the tease offered");
        Simulation.RunSeconds(0.5f);
        Tap(tentacle.ClickBubbleTease.transform.position);
        TestWorld.RunUntil(() => tentacle.isTease, 10, "Pip teasing");
    }

    [Fact]
    public void TheSproutDropsBackFromAShortPullWindsUpFromAFullOneAndShakingDropsTheFruit()
    {
        Load("location7");
        var sprout = Object.FindObjectOfType<SO_loc7_RostokNamotka>();
        // Pip has walked to the sprout and planted the seed, which raised it and turned its pull on
        // (as CS_loc7_PlantSeed leaves it); the view is on it.
        sprout.RostokDragAreaPull.gameObject.SetActive(true);
        sprout.RostokHandler.localPosition = new Vector3(75f, -32.5f, 0f);
        Pip.Instance.PlacePip(72f, -31f, Directions.RIGHT);
        FollowingCamera.Instance.transform.position = new Vector3(75f, -30f, -500f);
        Simulation.RunSeconds(1);
        Assert.Equal(-32.5f, sprout.RostokHandler.localPosition.y, 2);

        Vector3 pull = Camera.main.WorldToScreenPoint(sprout.RostokDragAreaPull.transform.position);
        Vector3 unit = Camera.main.WorldToScreenPoint(sprout.RostokDragAreaPull.transform.position + new Vector3(0f, 1f, 0f)) - pull;
        Drag(pull, pull + unit * 2f);
        Simulation.RunSeconds(1);
        Assert.Equal(-32.5f, sprout.RostokHandler.localPosition.y, 2);
        Assert.False(sprout.RostokDragAreaShake.gameObject.activeSelf);

        Drag(pull, pull + unit * 5f);
        Simulation.RunSeconds(1);
        Assert.True(sprout.RostokDragAreaShake.gameObject.activeSelf);
        Assert.False(sprout.RostokDragAreaPull.gameObject.activeInHierarchy);

        for (int i = 0; i < 8 && !SceneEventsManager.Instance.GetState("rostok"); i++)
        {
            Vector3 shake = Camera.main.WorldToScreenPoint(sprout.RostokDragAreaShake.transform.position);
            Drag(shake, shake + unit * (i % 2 == 0 ? -1f : 1f));
        }
        Assert.True(SceneEventsManager.Instance.GetState("rostok"));
        Assert.True(sprout.TakeFruitClickBubble.Enabled);
        Assert.False(sprout.RostokDragAreaShake.gameObject.activeSelf);
    }

    [Fact]
    public void APalmBentNotQuiteFullySpringsBackAndBentFullyThrowsPipOntoTheHouse()
    {
        TestWorld.Start();
        Simulation.LoadScene("location4");
        // The palm was hurt by a bubble earlier (its saved state).
        SceneEventsManager.Instance.SetState("hurt", true);
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded && Globals.Instance.GameMode == Globals.GameModes.Game, 40, "location4 in Game mode");
        var palm = Object.FindObjectOfType<PalmCtrlSM>();
        TestWorld.RunUntil(() => palm.State == PalmCtrlSM.States.WaitPipHurt, 5, "the palm waiting");
        // Pip's jump onto the palm lands him there.
        palm.OnPalm();
        TestWorld.RunUntil(() => palm.State == PalmCtrlSM.States.PipOnPalm, 5, "Pip on the palm");
        Bend(palm, 0.7f);
        TestWorld.RunUntil(() => palm.State == PalmCtrlSM.States.PipOnPalm, 5, "the palm sprung back");
        Assert.Equal(0, palm.Palm.GetMainAnimator("indahouse").CurrentFrame);

        Bend(palm, 1f);
        TestWorld.RunUntil(() => palm.State == PalmCtrlSM.States.WaitPipHurt, 20, "Pip thrown");
        Assert.Equal(27.88f, Pip.Instance.transform.position.x, 2);
        Assert.True(palm.JumpCB.Enabled);
        Assert.False(palm.PalmFlyCS.ShamanHouse.GetSprite("black").gameObject.activeSelf);
    }

    /// <summary>With the view on the palm, drags its top down the given part of the way to the pivot.</summary>
    private static void Bend(PalmCtrlSM palm, float part)
    {
        FollowingCamera.Instance.transform.position = new Vector3(10f, -1f, -500f);
        Simulation.Frame();
        Vector3 top = Camera.main.WorldToScreenPoint(new Vector3(10f, 0.5f, 0f));
        Drag(top, Vector3.Lerp(top, Camera.main.WorldToScreenPoint(palm.BendPivot.position), part));
    }

    [Fact]
    public void TheElevatorsDisksPrepareOnlyAFoundLampsPoseAndAPoseWithNoPlaceFailsToLaunch()
    {
        Load("location4");
        TestWorld.RunUntil(() => Globals.Instance.GameMode == Globals.GameModes.Game, 30, "the arrival's end");
        var elevator = Object.FindObjectOfType<ElevatorDisks>();
        var disks = elevator.DisksInterfaceHandler.GetComponent<DisksCtrl>();
        // Pip has boarded: the boarding cutscene walks him into the elevator, holds the camera on
        // it and enables the disks. He opens the astral view.
        Pip.Instance.PlacePip(-30f, -3f, Directions.RIGHT);
        FollowingCamera.Instance.transform.position = new Vector3(-30f, -3f, -500f);
        elevator.Enabled = true;
        AbilityManager.Instance.UseAstral();
        Simulation.RunSeconds(1);
        // The elevator arrived in the party pose; the small disk turns back by two steps.
        TurnSmallDisk(elevator, -135f);

        // The blitz pose has a lamp but no destination: its start button fails to launch.
        TurnDisk(elevator, 2f, -135f);
        Assert.Equal((int)IDisks.DisksStates.Neo, disks.State);
        GameObject flash = elevator.Button.FindObject("ca_flash");
        TestWorld.RunUntil(() => flash.activeSelf, 5, "the flash start button");
        Tap(flash.transform.position);
        TestWorld.RunUntil(() => !flash.activeSelf && Globals.Instance.GameMode == Globals.GameModes.Game, 10, "the failed launch");
        Assert.Equal("location4", Application.loadedLevelName);
        AbilityManager.Instance.UseAstral();
        Simulation.RunSeconds(1);
        TurnDisk(elevator, 2f, 135f);
        Assert.Equal((int)IDisks.DisksStates.Moon, disks.State);

        // The party pose without its lamp: the pose is read, nothing is prepared.
        TurnSmallDisk(elevator, 135f);
        Assert.Equal((int)IDisks.DisksStates.Party, disks.State);
        Assert.False(elevator.Button.FindObject("ca_party").activeSelf);

    }

    private static void TurnSmallDisk(ElevatorDisks elevator, float degrees)
    {
        TurnDisk(elevator, 0.8f, degrees);
    }

    /// <summary>
    /// Drags from the right of the centre (on the small disk within 1 unit, else on the big one)
    /// round the centre to the given angle.
    /// </summary>
    private static void TurnDisk(ElevatorDisks elevator, float radius, float degrees)
    {
        Vector3 centre = elevator.Centre.position;
        float radians = degrees * Mathf.Deg2Rad;
        Vector3 from = Camera.main.WorldToScreenPoint(centre + new Vector3(radius, 0f, 0f));
        Vector3 to = Camera.main.WorldToScreenPoint(centre + new Vector3(radius * (float)System.Math.Cos(radians), radius * (float)System.Math.Sin(radians), 0f));
        Drag(from, to);
        Simulation.RunSeconds(2);
    }

    private static void Drag(Vector3 from, Vector3 to)
    {
        Program.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
    }
}
