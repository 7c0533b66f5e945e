using UnityEngine;
using Xunit;

/// <summary>
/// location8 played from its entry by taps: out of the elevator, past the guard who takes Pip's
/// items, into the judging queue, which judges the one Pip killed, up to the aura, whose amulet
/// finish takes a Pip without spikes to the Finish scene; its videos end at the menu.
/// </summary>
public class Location8StoryTests
{
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Run(line));
        }
    }

    [Fact]
    public void TapsTakePipPastTheGuardThroughTheQueueAndUpTheRayToTheFinishThenTheMenuOffersNewGameAndLoad()
    {
        TestWorld.StartOnline();
        Simulation.LoadScene("location8");
        // Pip killed the shaman and has lost his spikes since; he carries the crystal.
        WorldEvents.Instance.AddEvent(WorldEventsList.KILL_SHAMAN, "kill");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 30, "location8 loaded");
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Crystal, false);
        SO_loc8_Line line = Object.FindObjectOfType<CS_loc8_GetAmulet>().AuralabCB.transform.parent.GetComponent<SO_loc8_Line>();
        MultiObjectAnimation shaman = line.AnimAndEvents[0].Anim;

        // Out of the elevator, then right to the guard, who stops Pip and asks for his items.
        Run("wait 15", "tap 737 200", "wait 8");
        for (int i = 0; i < 7; i++)
        {
            Run("tap 1100 200", "wait 3");
        }
        Run("tap 750 200", "wait 3");
        Assert.Contains("Pip at (-9.85, -31.34)", Program.Show());
        Assert.False(line.gameObject.activeSelf);
        Run("tap 305 683", "wait 14");
        Assert.Empty(InventoryController.Instance.Items);
        Assert.True(SceneEventsManager.Instance.GetState("pass"));
        Assert.Contains("Pip at (-20.48, -31.34)", Program.Show());

        // Past the gate to the queue's first free place: the shaman is judged and goes through
        // the portal, then the way to the aura opens.
        for (int i = 0; i < 11; i++)
        {
            Run("tap 1100 200", "wait 5");
        }
        Run("wait 20");
        Assert.True(line.EndLineTapZone.activeSelf);
        Assert.Equal(69f, shaman.transform.position.x, 2);
        Assert.Null(shaman.CurrentAnimation);
        Run("tap 28 200", "wait 10", "tap 798 551", "wait 25");
        Assert.Contains("Pip at (73.08, -31.34)", Program.Show());

        Run("tap 640 575", "wait 10");
        Assert.Equal("Finish", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt(Depo.FinishGameMark, 0));
        Assert.Equal(EntryData.FinishVideo, Object.FindObjectOfType<MediaPlayerCtrl>().FileName);
        Run("wait 80");
        string menu = Program.Show();
        Assert.Contains("scene MainMenu", menu);
        Assert.Contains("ButtonNewGame [button]", menu);
        Assert.Contains("ButtonLoad [button]", menu);
        Assert.DoesNotContain("ButtonContinue", menu);
        Assert.Empty(Simulation.Exceptions);
    }
}
