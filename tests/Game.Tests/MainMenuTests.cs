/*
 * Runs the main menu through the test host and checks its intro, the buttons it shows for each
 * save state, and the scene and Depo values each button leaves behind. RunIntro waits until Exit
 * is active, which marks the end of the intro, and returns the menu. The tests restart the program
 * on one data folder, so saves or the finish mark made in one run decide the next run's buttons.
 * With no save the menu offers New Game, with a save it offers Continue and Load, and with the
 * finish mark it offers New Game and Load.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu as a player meets it: the intro, the buttons it shows, and where they go.
/// </summary>
public class MainMenuTests
{
    /// <summary>
    /// Looked up again on each call, because a restart builds a new menu object.
    /// </summary>
    private static MainMenuStart Menu()
    {
        return Object.FindObjectOfType<MainMenuStart>();
    }

    private static MainMenuStart RunIntro()
    {
        // Menu() is null until the scene is built, which is why it is checked before ButtonExit.
        TestWorld.RunUntil(() => Menu() != null && Menu().ButtonExit.activeSelf, 10, "the menu's buttons");
        return Menu();
    }

    private static void Press(string name)
    {
        Assert.Equal("", Program.Run("press " + name));
    }

    [Fact]
    public void FirstRunIntroCountsToHundredThenGrowsInNewGameCreditsFacebookExit()
    {
        TestWorld.Start();
        float start = Time.time;
        MainMenuStart menu = RunIntro();

        // 1 s of bundle loading, 101 bar steps of one frame each, then the 0.7 s hide.
        Assert.InRange(Time.time - start, 1f + 101f / 30f + 0.7f, 5.5f);
        Assert.Equal("100 %", menu.ProgressLabel.text);
        Assert.Equal(1f, menu.ProgressBar.fillAmount);
        Assert.True(Globals.Instance.BundlesLoaded && Globals.Instance.AtlasesLoaded);
        Assert.Equal(Depo.StoreTypes.GooglePlay, Depo.StoreType);
        Assert.Equal(Depo.Version, PlayerPrefs.GetInt("Version", 1));
        Assert.True(menu.ButtonNewGame.activeSelf && menu.ButtonCredits.activeSelf && menu.ButtonFB.activeSelf);
        Assert.False(menu.ButtonContinue.activeSelf || menu.ButtonLoad.activeSelf);
        Assert.Equal(new Vector2(-60, 0), menu.BottomButtons.anchoredPosition);

        // After a 0.5 s pause each button grows in for 0.7 s with OutBack, which overshoots.
        Simulation.RunSeconds(0.5f + 0.35f);
        Assert.True(menu.ButtonNewGame.transform.localScale.x > 1f);
        // Credits is still at zero scale because the buttons grow one after another, not all at
        // once.
        Assert.Equal(Vector3.zero, menu.ButtonCredits.transform.localScale);
        Assert.Equal(1f, menu.Music.volume);
        Simulation.RunSeconds(4 * 0.7f);
        // The later 2.8 s lets each button in turn finish growing, which leaves Exit at exactly
        // one.
        Assert.Equal(Vector3.one, menu.ButtonExit.transform.localScale);
        // Then the music fades in from silence over 3 s.
        Assert.InRange(menu.Music.volume, 0.01f, 0.99f);

        Press("ButtonCredits");
        TestWorld.RunUntil(() => Application.loadedLevelName == "Credits", 1, "the credits");
    }

    [Fact]
    public void SaveMadeInALocationShowsContinueAndLoadThatGoBackThere()
    {
        string folder = TestWorld.Start();
        RunIntro();
        // Cleared so that the value read at the Loader must have been set by this press.
        Depo.NextLevel = null;
        Press("ButtonNewGame");
        TestWorld.RunUntil(() => Application.loadedLevelName == "Loader", 1, "the loader");
        Assert.Equal("location1", Depo.NextLevel);
        SoundManager sounds = SoundManager.Instance;
        TestWorld.RunUntil(() => Application.loadedLevelName == "location1" && Globals.Instance.AllLoaded, 20, "location1");
        // The sound manager survives the change of scene: location1 holds the same instance the
        // menu made.
        Assert.True(sounds != null && sounds == SoundManager.Instance);
        // The auto branch backs Continue; the LEV3 branch backs its own load card.
        SaveManager.Instance.Save(SaveManager.BRANCH_AUTO);
        SaveManager.Instance.Save(SaveManager.BRANCH_LEV3);

        Program.Start(folder);
        MainMenuStart menu = RunIntro();
        Assert.True(menu.ButtonContinue.activeSelf && menu.ButtonLoad.activeSelf);
        Assert.False(menu.ButtonNewGame.activeSelf);
        Depo.NextLevel = null;
        Press("ButtonContinue");
        TestWorld.RunUntil(() => Application.loadedLevelName == "Loader", 1, "the loader");
        Assert.Equal("location1", Depo.NextLevel);
        // Continue follows the auto save, so no load card is flagged.
        Assert.False(Depo.LoadCard);

        Program.Start(folder);
        menu = RunIntro();
        Press("ButtonLoad");
        // Cards are indexed by branch minus one; only the saved branch's card shows, together with
        // its screenshot.
        Assert.True(menu.LoadCards[SaveManager.BRANCH_LEV3 - 1].activeSelf);
        Assert.False(menu.LoadCards[0].activeSelf || menu.LoadCards[3].activeSelf);
        Assert.NotNull(menu.LoadCardsScreenshots[SaveManager.BRANCH_LEV3 - 1].texture);
        Depo.NextLevel = null;
        Press("LoadCard" + SaveManager.BRANCH_LEV3);
        TestWorld.RunUntil(() => Application.loadedLevelName == "Loader", 1, "the loader");
        Assert.Equal("location1", Depo.NextLevel);
        Assert.True(Depo.LoadCard);
        Assert.Equal(SaveManager.BRANCH_LEV3, Depo.LoadCardBranchId);
    }

    [Fact]
    public void AfterTheFinishNewGameShowsWithLoadAndClearsTheOldGame()
    {
        string folder = TestWorld.Start();
        RunIntro();
        SaveManager.Instance.SaveGlobal();
        PlayerPrefs.SetInt(Depo.FinishGameMark, 1);
        Press("ButtonExit");
        // Exit asks the simulation to quit instead of loading a scene.
        Assert.True(Simulation.QuitRequested);

        Program.Start(folder);
        MainMenuStart menu = RunIntro();
        Assert.True(menu.ButtonNewGame.activeSelf && menu.ButtonLoad.activeSelf);
        Assert.False(menu.ButtonContinue.activeSelf);
        Depo.NextLevel = null;
        Press("ButtonNewGame");
        // Before the Loader appears, New Game has already removed the old save and the finish
        // mark.
        Assert.False(SaveManager.Instance.HasSave);
        Assert.False(PlayerPrefs.HasKey(Depo.FinishGameMark));
        TestWorld.RunUntil(() => Application.loadedLevelName == "Loader", 1, "the loader");
        Assert.Equal("location1", Depo.NextLevel);
    }
}
