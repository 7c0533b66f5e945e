/*
 * Checks that game state survives saving and loading. Each test starts an online world and enters
 * levels through Enter. It changes state through the singleton managers, saves with SaveManager,
 * then re-enters a level or inspects branch folders to see what came back. Branch 0 holds the
 * autosave; higher branch numbers are cards copied from it. Bytes of blob.sav read from a branch
 * folder are fed back through GooglePlayKarma.CurrentLoad to test loading from a blob. The private
 * helpers find scene objects by exact name and collect first-visit analytics events.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;

/// <summary>
/// Saving and loading the game: a location built by the host is saved, changed and
/// entered again; cards, blobs and deleting saves.
/// </summary>
public class SaveLoadTests
{
    /// <summary>
    /// Loads the scene and waits until Globals reports everything loaded, giving up at the limit of
    /// 30 with the level name in the failure message. Calling it again for the level already shown
    /// reloads that level from its save.
    /// </summary>
    private static void Enter(string level)
    {
        Simulation.LoadScene(level);
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 30, level + " loading");
    }

    /// <summary>
    /// First throws when no object has exactly this name. GetComponent gives null when the object
    /// lacks a ClickArea.
    /// </summary>
    private static ClickArea Area(string name)
    {
        return Simulation.AllObjects().First(go => go.name == name).GetComponent<ClickArea>();
    }

    /// <summary>
    /// The tests look the bubble up again after every Enter rather than holding a reference from
    /// before the reload.
    /// </summary>
    private static ClickBubble Bubble(string name)
    {
        return Simulation.AllObjects().First(go => go.name == name).GetComponent<ClickBubble>();
    }

    [Fact]
    public void AutoSaveBringsTheLocationBackAsItWasSaved()
    {
        TestWorld.StartOnline();
        Enter("location1");
        // Each change before Save covers one area: Pip's position and facing, the inventory, a
        // world event with all four data fields, two bubbles' enabled flags, a scene state, and a
        // sound channel with its volume and looping clip.
        Pip.Instance.PlacePip(-2.5f, 0.25f, Directions.LEFT);
        InventoryController.Instance.Add(Item.Crystal);
        WorldEvents.Instance.AddEvent(WorldEventsList.KILL_SHAMAN, "loc1", true, 3, "shaman");
        Bubble("FirstSpeakClickBubble").Enabled = false;
        Bubble("EggRoarClickBubble").Enabled = true;
        SceneEventsManager.Instance.SetState("DragonSecondSpeak");
        SoundManager.Instance.AddChannel("chorus", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.SetChannelVolume("chorus", 0.3f);
        SoundManager.Instance.PlaySoundLoop("chorus", "brightonchorus3");
        // The final check compares against the volume the channel reported at save time, not
        // against the 0.3 that was set.
        float chorusVolume = SoundManager.Instance.GetChannelVolume("chorus");
        SaveManager.Instance.Save();

        // These changes come after Save and must be undone when location1 is entered again: the
        // Eye, the new position and the 0.9 volume.
        Pip.Instance.PlacePip(4f, 0f, Directions.RIGHT);
        InventoryController.Instance.Add(Item.Eye);
        SoundManager.Instance.SetChannelVolume("chorus", 0.9f);
        Enter("location1");

        Assert.Equal(new Vector2(-2.5f, 0.25f), (Vector2)Pip.Instance.transform.localPosition);
        Assert.Equal(Directions.LEFT, Pip.Instance.Direction);
        Assert.Equal(new[] { Item.Crystal }, InventoryController.Instance.Items.Select(i => i.ItemType).ToArray());
        WorldEvents.WorldEvent shaman = WorldEvents.Instance.GetEvent(WorldEventsList.KILL_SHAMAN);
        // All four event fields are compared in one assertion.
        Assert.Equal(new object[] { "loc1", true, 3, "shaman" }, new object[] { shaman.Tag, shaman.BoolData, shaman.IntData, shaman.StrData });
        Assert.False(Bubble("FirstSpeakClickBubble").Enabled);
        Assert.True(Bubble("EggRoarClickBubble").Enabled);
        Assert.True(SceneEventsManager.Instance.GetState("DragonSecondSpeak"));
        Assert.Equal(chorusVolume, SoundManager.Instance.GetChannelVolume("chorus"));
        Assert.Equal("brightonchorus3", SoundManager.Instance.GetChannelClipName("chorus"));
    }

    [Fact]
    public void LoadingACardThenSavingReplacesTheAutoSaveAndDropsLaterCards()
    {
        TestWorld.StartOnline();
        Enter("location2");
        InventoryController.Instance.Add(Item.Crystal);
        // The object is active but its ClickArea is disabled, so the test can tell whether the
        // active flag and the enabled flag each come back from the card.
        Area("EyeClick1").gameObject.SetActive(true);
        Area("EyeClick1").enabled = false;
        SaveManager.Instance.Save();
        // Card 1 is copied while location2 holds only the crystal. Card 2 is copied later in
        // location3, after the eye is added.
        SaveManager.Instance.CopyAutoSaveToCard(1);
        Enter("location3");
        InventoryController.Instance.Add(Item.Eye);
        SaveManager.Instance.Save();
        SaveManager.Instance.CopyAutoSaveToCard(2);

        // With LoadCard set and branch 1 chosen, the next Enter restores card 1 instead of the
        // autosave. Branch 0 still keeps location3's save until the next Save.
        Depo.LoadCard = true;
        Depo.LoadCardBranchId = 1;
        Enter("location2");

        Assert.Equal(new[] { Item.Crystal }, InventoryController.Instance.Items.Select(i => i.ItemType).ToArray());
        Assert.True(Area("EyeClick1").gameObject.activeSelf);
        Assert.False(Area("EyeClick1").enabled);
        Assert.Equal("location2", SaveManager.Instance.LoadBranchWorldData(1).LastLevel);
        // The card's screenshot.png is decoded, and its width must equal the screen width.
        Assert.Equal(Screen.width, Helpers.LoadPNG(SaveManager.Instance.GetBranchSaveFolder(1) + "screenshot.png").width);
        Assert.True(SaveManager.Instance.LevelHasSaves(0, "location3"));

        // Saving after a card load replaces the autosave with the card's state. Location3's save
        // leaves branch 0, and card 2 is dropped because it came after card 1, while card 1 stays.
        SaveManager.Instance.Save();

        Assert.False(SaveManager.Instance.LevelHasSaves(0, "location3"));
        Assert.True(SaveManager.Instance.LevelHasSaves(0, "location2"));
        Assert.True(SaveManager.Instance.HasSaveBranch(1));
        Assert.False(SaveManager.Instance.HasSaveBranch(2));
    }

    [Fact]
    public void TheBlobOfASaveLoadsBackTheSameWorld()
    {
        TestWorld.StartOnline();
        Enter("location1");
        Pip.Instance.PlacePip(-2.5f, 0.25f, Directions.LEFT);
        InventoryController.Instance.Add(Item.Crystal);
        WorldEvents.Instance.AddEvent(WorldEventsList.KILL_SHAMAN);
        SaveManager.Instance.Save();
        // The blob is captured after the first Save. The second Save records a later state, with
        // Pip moved and the Eye added, which a correct blob load must not show.
        byte[] blob = File.ReadAllBytes(SaveManager.Instance.GetBranchSaveFolder(0) + "blob.sav");
        Pip.Instance.PlacePip(4f, 0f, Directions.RIGHT);
        InventoryController.Instance.Add(Item.Eye);
        SaveManager.Instance.Save();

        // A frame runs after the prefab is instantiated, and only then is GooglePlayKarma.Instance
        // used.
        Object.Instantiate(Resources.Load<GooglePlayKarma>("Prefabs/Misc/GooglePlayKarma"));
        Simulation.Frame();
        // The pending blob wins over the newer autosave on the next Enter. The last assertion
        // expects CurrentLoad to be cleared once the blob is used.
        GooglePlayKarma.Instance.CurrentLoad = blob;
        Enter("location1");

        Assert.Equal(new Vector2(-2.5f, 0.25f), (Vector2)Pip.Instance.transform.localPosition);
        Assert.Equal(Directions.LEFT, Pip.Instance.Direction);
        Assert.Equal(new[] { Item.Crystal }, InventoryController.Instance.Items.Select(i => i.ItemType).ToArray());
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.KILL_SHAMAN) >= 0);
        Assert.Null(GooglePlayKarma.Instance.CurrentLoad);
    }

    /// <summary>
    /// The blob gathers every level saved into its branch, and a pending blob is loaded also where
    /// the level has no save of its own.
    /// </summary>
    [Fact]
    public void TheBlobKeepsEveryLevelSavedAndLoadsWhereTheLevelHasNoSave()
    {
        TestWorld.StartOnline();
        Enter("location1");
        Pip.Instance.PlacePip(-2.5f, 0.25f, Directions.LEFT);
        SaveManager.Instance.Save();
        Enter("location2");
        SaveManager.Instance.Save();
        byte[] blob = File.ReadAllBytes(SaveManager.Instance.GetBranchSaveFolder(0) + "blob.sav");
        // With location1's own save deleted, the blob is the only source of its state. The blob
        // was read after both levels were saved.
        SaveManager.Instance.DeleteLevel(0, "location1");

        GooglePlayKarma.Instance.CurrentLoad = blob;
        Enter("location1");

        Assert.Equal(new Vector2(-2.5f, 0.25f), (Vector2)Pip.Instance.transform.localPosition);
        // Location1 is not reported as a first visit again after the blob load.
        Assert.Equal(new[] { "location1", "location2" }, FirstVisits());
    }

    [Fact]
    public void DeletingRemovesOnlyItsOwnSaves()
    {
        TestWorld.StartOnline();
        Enter("location1");
        SaveManager.Instance.Save();
        Enter("location2");
        SaveManager.Instance.Save();
        SaveManager.Instance.CopyAutoSaveToCard(1);
        SaveManager.Instance.CopyAutoSaveToCard(2);
        // This PlayerPrefs key is set so the test can confirm that ClearSaves removes it too, not
        // only the save folders.
        PlayerPrefs.SetInt("GooglePlayConnectOnStart", 0);

        // DeleteLevel removes one level from one branch, and DeleteBranch removes a whole card.
        // Card 2 was copied from the same autosave and must keep location2.
        SaveManager.Instance.DeleteLevel(0, "location2");
        SaveManager.Instance.DeleteBranch(1);

        Assert.False(SaveManager.Instance.LevelHasSaves(0, "location2"));
        Assert.True(SaveManager.Instance.LevelHasSaves(0, "location1"));
        Assert.False(SaveManager.Instance.HasSaveBranch(1));
        Assert.True(SaveManager.Instance.LevelHasSaves(2, "location2"));

        SaveManager.Instance.ClearSaves();

        // After ClearSaves the root save folder itself is gone, and HasSave reports false.
        Assert.False(Directory.Exists(SaveManager.Instance.GetRootSaveFolder));
        Assert.False(SaveManager.Instance.HasSave);
        Assert.False(PlayerPrefs.HasKey("GooglePlayConnectOnStart"));
    }

    [Fact]
    public void ALevelWithoutASaveIsEnteredForTheFirstTime()
    {
        TestWorld.StartOnline();
        Assert.False(SaveManager.Instance.HasSave);
        Enter("location1");
        SaveManager.Instance.Save();
        Enter("location2");
        // Location2 is never saved, and location1 is re-entered from its save. Each location sends
        // its first-visit event once, and only location1 has a save in branch 0.
        Enter("location1");

        Assert.Equal(new[] { "location1", "location2" }, FirstVisits());
        Assert.True(SaveManager.Instance.LevelHasSaves(0, "location1"));
        Assert.False(SaveManager.Instance.LevelHasSaves(0, "location2"));
    }

    /// <summary>
    /// Cloud saves are unavailable here (no network), so the private conversion that the cloud
    /// pull runs is started by hand: a title that climbs out of the saves folder writes nothing.
    /// </summary>
    [Fact]
    public void ACloudSaveTitledOutsideTheSavesFolderIsRefused()
    {
        TestWorld.StartOnline();
        Enter("location1");
        SaveManager.Instance.Save();
        byte[] blob = File.ReadAllBytes(SaveManager.Instance.GetBranchSaveFolder(0) + "blob.sav");
        // ConvertBlobToRegularSave is private, so it is found by reflection. Its IEnumerator is
        // started as a coroutine with a title, the blob bytes and an empty string.
        MethodInfo convert = typeof(SaveManager).GetMethod("ConvertBlobToRegularSave", BindingFlags.Instance | BindingFlags.NonPublic);

        // "../outside" would name a folder beside the saves folder. The second call, titled "3",
        // shows that the same blob does convert into branch 3 when the title is a plain number.
        SaveManager.Instance.StartCoroutine((IEnumerator)convert.Invoke(SaveManager.Instance, new object[] { "../outside", blob, "" }));
        SaveManager.Instance.StartCoroutine((IEnumerator)convert.Invoke(SaveManager.Instance, new object[] { "3", blob, "" }));
        // The assertions right after expect both coroutines to have finished within this one
        // frame.
        Simulation.Frame();

        Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "outside")));
        Assert.True(SaveManager.Instance.LevelHasSaves(3, "location1"));
    }

    /// <summary>
    /// Returns the Location of each first-time-entry event in recorded order. The value is cast to
    /// string, so a non-string value throws.
    /// </summary>
    private static string[] FirstVisits()
    {
        return UnityEngine.Analytics.Analytics.SentEvents.Where(e => e.Name == AnalyticsEvents.EVENT_ENTER_LOCATION_FIRST_TIME).Select(e => (string)e.Data["Location"]).ToArray();
    }
}
