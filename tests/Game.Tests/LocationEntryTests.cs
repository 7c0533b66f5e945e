/*
 * Drives the game from the main menu into location scenes and back, through the test host's
 * commands. Press waits for a named object and then sends a press, taking an empty reply as
 * success. The first test plays New Game through the Loader into location1's birth cutscene until
 * a save exists, then restarts on the same data folder and continues from it. The second builds
 * each entry scene and runs it for a minute, checking that nothing was thrown. The third opens and
 * closes the in-game menu, then starts a new game and returns by the Logo to the main menu.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// From the menu into the game: the Loader, a location's entry (first visit and load path) and
/// the in-game menu.
/// </summary>
public class LocationEntryTests
{
    /// <summary>
    /// Waits up to 15 s for the object, so the press is never sent before its screen is up.
    /// </summary>
    private static void Press(string name)
    {
        TestWorld.RunUntil(() => GameObject.Find(name) != null, 15, name + " showing");
        Assert.Equal("", Program.Run("press " + name));
    }

    [Fact]
    public void NewGameGoesThroughTheLoaderIntoLocation1sFirstVisitThenContinueLoadsTheSave()
    {
        string folder = TestWorld.Start();
        Press("ButtonNewGame");
        TestWorld.RunUntil(() => Application.loadedLevelName == "Loader", 1, "the loader");
        // Taken once the Loader is current, so the check below measures how long the Loader stays:
        // at least 3 s before location1 replaces it.
        float loaderStart = Time.realtimeSinceStartup;
        tk2dSprite loaderAnim = Object.FindObjectOfType<Loader>().LoaderAnim;
        TestWorld.RunUntil(() => Application.loadedLevelName == "location1", 10, "location1");
        Assert.True(Time.realtimeSinceStartup - loaderStart >= 3f);
        Assert.True(loaderAnim.color.a < 0.05f);

        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 10, "location1 loaded");
        var enter = Object.FindObjectOfType<Enter_Location1>();
        Assert.Equal(Globals.GameModes.Cutscene, Globals.Instance.GameMode);
        // A first visit has no save yet; one appears only when the dragon's birth plays, so
        // HasSave turns true within the 20 s below.
        Assert.False(SaveManager.Instance.HasSave);
        TestWorld.RunUntil(() => !UIManagerNew.Instance.Fade.gameObject.activeSelf, 3, "the fade-in");
        MultiObjectAnimation dragon = enter.Cutscene_DragonBirth.Dragon;
        TestWorld.RunUntil(() => dragon.CurrentAnimation != null && dragon.CurrentAnimation.name == "DragonBirth", 5, "the dragon's birth");
        TestWorld.RunUntil(() => SaveManager.Instance.HasSave, 20, "the birth's save");

        // A fresh start on the same data; online, the menu makes GooglePlayKarma, which the load path reads.
        Program.Start(folder);
        // Continue shows only when a save exists, so this press relies on the birth's save made
        // above.
        Press("ButtonContinue");
        TestWorld.RunUntil(() => Application.loadedLevelName == "location1" && Globals.Instance.AllLoaded, 20, "location1 loaded");
        Assert.Equal(Globals.GameModes.Game, Globals.Instance.GameMode);
        // HasEvent returns a value that counts as found when it is not negative.
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.START) >= 0);
        // The load path skips the birth: the dragon is already in its idle animation.
        Assert.Equal("DragonIdle", Object.FindObjectOfType<Enter_Location1>().Cutscene_DragonBirth.Dragon.CurrentAnimation.name);
    }

    [Fact]
    public void EveryLocationBuildsAndItsFirstVisitPlaysItsIntroWithoutAnError()
    {
        foreach (string name in LocationScenes.Entries.Keys)
        {
            // Each location starts from a fresh world, so no state carries over from the scene
            // before.
            TestWorld.Start();
            if (name == "location5")
            {
                // The elevator comes to location5 from location4, whose first visit made the auto
                // save that location5's arrival copies to its card.
                Simulation.LoadScene("location4");
                Simulation.RunSeconds(60);
            }
            Simulation.LoadScene(name);
            TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 10, name + " loaded");
            // The location's enum name must equal the scene key, for example "location3".
            Assert.Equal(name, Globals.Instance.CurrentLocation.ToString());
            Simulation.RunSeconds(60);
            // The exceptions are joined into the message, so a failure names the scene and what
            // was thrown.
            Assert.True(Simulation.Exceptions.Count == 0, name + ": " + string.Join("\n", Simulation.Exceptions));
        }
    }

    [Fact]
    public void EscapeOpensTheInGameMenuResumeClosesItNewGameClearsTheSavesAndGoesBackToTheMenu()
    {
        TestWorld.Start();
        Simulation.LoadScene("location1");
        TestWorld.RunUntil(() => SaveManager.Instance.HasSave && Globals.Instance.GameMode == Globals.GameModes.Game, 30, "the birth's end");
        var menu = Object.FindObjectOfType<IngameMainMenu>();

        Program.Run("key Escape");
        TestWorld.RunUntil(() => Globals.Instance.IngameMainMenu, 3, "the menu open");
        Assert.True(menu.Canva.activeSelf && menu.ResumeGameButton.activeSelf && menu.LoadButton.activeSelf);
        // While the in-game menu is open, mouse input to the game is off; Resume turns it back on.
        Assert.True(InputController.Instance.DisableMouse);

        Press("Resume");
        TestWorld.RunUntil(() => !Globals.Instance.IngameMainMenu, 3, "the menu closed");
        Assert.False(menu.Canva.activeSelf || InputController.Instance.DisableMouse);

        menu.NewGameButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        TestWorld.RunUntil(() => Application.loadedLevelName == "Logo", 3, "the logo");
        TestWorld.RunUntil(() => Application.loadedLevelName == "MainMenu", 3, "the main menu");
        // After a save the main menu shows Continue instead of New Game, so this press only
        // succeeds if New Game cleared the saves.
        Press("ButtonNewGame");
    }
}
