using UnityEngine;
using Xunit;

/// <summary>
/// The way to the end, played by typed commands from the space lamp's bubble in location4's
/// elevator: the bubble flies the elevator to location8; out of it, past the guard who takes Pip's
/// items, through the judging queue of the one Pip killed, to the aura, whose amulet takes a Pip
/// without spikes up the ray to the Finish scene; its videos end at the menu.
/// </summary>
public class Location8StoryTests
{
    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Run(line));
        }
    }

    /// <summary>
    /// location4 at its arrival as the story leaves it once the shaman's space lamp is got: the
    /// seller passed, the energon stolen, the lamp (world events 14, 10, 13), the kill and the
    /// spikes given, the crystal and the shipastik in the bar (location2_2 gives them back), the
    /// cards of the first way through the story. Typed commands then take Pip out of the elevator
    /// and back in, which offers the space lamp's bubble; its tap flies him to location8, where they
    /// play on to the aura's bubble. Returns the data folder.
    /// </summary>
    public static string PlayFromTheSpaceLampToTheAura(int kill, int spikes)
    {
        string folder = TestWorld.StartOnline();
        Simulation.LoadScene("location4");
        Object.FindObjectOfType<InventoryController>().Enabled = true;
        WorldEvents.Instance.AddEvent(WorldEventsList.PASS_BILLETER);
        WorldEvents.Instance.AddEvent(10);
        WorldEvents.Instance.AddEvent(WorldEventsList.HAS_SPACELAMP);
        WorldEvents.Instance.AddEvent(kill, "kill");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 30, "location4 loaded");
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Crystal, false);
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Shipastik, false);
        Pip.Instance.SpikesCount = spikes;
        TestWorld.RunUntil(() => SaveManager.Instance.HasSaveBranch(3), 60, "the arrival's card");
        for (int card = 1; card <= 7; card++)
        {
            SaveManager.Instance.CopyAutoSaveToCard(card);
        }

        // Out of the elevator (the help bubble shows the way) and back in; the space lamp's bubble.
        Run("wait 3", "tap 618 489", "wait 12", "tap 996 382", "wait 8", "tap 625 338", "wait 8");
        Run("tap 456 597", "wait 30");
        Assert.Equal("location8", Application.loadedLevelName);
        Assert.Equal(spikes, Pip.Instance.SpikesCount);

        // Out of the elevator, then right to the guard, who takes Pip's items and lets him pass.
        SO_loc8_Line line = Object.FindObjectOfType<CS_loc8_GetAmulet>().AuralabCB.transform.parent.GetComponent<SO_loc8_Line>();
        Run("tap 737 200", "wait 8");
        for (int i = 0; i < 7; i++)
        {
            Run("tap 1100 200", "wait 3");
        }
        Run("tap 750 200", "wait 3");
        Assert.False(line.gameObject.activeSelf);
        Run("tap 305 683", "wait 14");
        Assert.Empty(InventoryController.Instance.Items);
        Assert.True(SceneEventsManager.Instance.GetState("pass"));

        // Past the gate to the queue's first free place: the one killed is judged and goes through
        // the portal, then the way to the aura opens and its bubble is tapped.
        for (int i = 0; i < 11; i++)
        {
            Run("tap 1100 200", "wait 5");
        }
        Run("wait 20");
        Assert.True(line.EndLineTapZone.activeSelf);
        Assert.Equal(69f, line.AnimAndEvents[kill - WorldEventsList.KILL_SHAMAN].Anim.transform.position.x, 2);
        Run("tap 28 200", "wait 10", "tap 798 551", "wait 25");
        return folder;
    }

    [Fact]
    public void FromTheSpaceLampAPipWithoutSpikesGoesUpTheRayToTheFinishThenTheMenuOffersNewGameAndLoad()
    {
        // Pip ate the shipastik in location7 and lost his spikes to the king.
        PlayFromTheSpaceLampToTheAura(WorldEventsList.KILL_SHIPASTIK, 0);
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
