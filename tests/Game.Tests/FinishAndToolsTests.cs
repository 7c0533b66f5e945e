/*
 * Each test starts the simulated game with TestWorld.Start, drives it with Simulation frames and
 * timed runs or with Program.Run commands, then checks game state and the exceptions Simulation
 * recorded. The atlas movie test builds its own animator, clip library and two-sprite collections
 * through the TwoSprites and Frame helpers at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The finish and credits videos, the storage permission check, atlases from bundles, the debug
/// load window, texture scaling and marked delays.
/// </summary>
public class FinishAndToolsTests
{
    [Fact]
    public void PointScalingKeepsTheCornerColours()
    {
        var red = new Color32(255, 0, 0, 255);
        var green = new Color32(0, 255, 0, 255);
        var blue = new Color32(0, 0, 255, 255);
        var white = new Color32(255, 255, 255, 255);

        // Four colours as a 2×2 image come back as a 4×4 image of 16 pixels, read row by row:
        // index 3 is the top-right corner, 12 the bottom-left, and 5 is row 1, column 1, inside
        // the top-left 2×2 block, so it stays red.
        Color32[] scaled = ScaleUnityTexture.ScalePoint(new[] { red, green, blue, white }, 2, 4, 4);

        Assert.Equal(16, scaled.Length);
        Assert.Equal(red, scaled[0]);
        Assert.Equal(green, scaled[3]);
        Assert.Equal(blue, scaled[12]);
        Assert.Equal(white, scaled[15]);
        Assert.Equal(red, scaled[5]);
    }

    [Fact]
    public void AMarkedDelayRescheduledFromItsCallbackRunsAgainUntilItsMarkIsRemoved()
    {
        TestWorld.Start();
        int runs = 0;
        // Set to null first so the lambda can name itself and reschedule under the same mark.
        System.Action tick = null;
        tick = () =>
        {
            runs++;
            Delay.Instance.InvokeWithDelay(tick, 1f, "tick");
        };
        Delay.Instance.InvokeWithDelay(tick, 1f, "tick");

        // After 2.5 s the tick has run at 1 s and 2 s; removing the mark drops the run due at 3 s,
        // so two more seconds add none and runs stays 2.
        Simulation.RunSeconds(2.5f);
        Delay.Instance.RemoveInvokeWithDelay("tick");
        Simulation.RunSeconds(2f);

        Assert.Equal(2, runs);
    }

    [Fact]
    public void EscapeSkipsTheCreditsToTheMainMenu()
    {
        TestWorld.Start();
        Simulation.LoadScene("Credits");
        var player = Object.FindObjectOfType<MediaPlayerCtrl>();
        // Escape is sent only once the video is playing.
        TestWorld.RunUntil(() => player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, 5, "the credits video");

        Program.Run("key Escape");
        TestWorld.RunUntil(() => Application.loadedLevelName == "MainMenu", 3, "the main menu");
    }

    [Fact]
    public void LogoGoesOnToTheMenuWhenStorageIsGrantedAndAsksUntilExitQuitsWhenRefused()
    {
        TestWorld.Start();
        Assert.Empty(AndroidPopUpBase.OpenPopups);

        // Refused: the dialog offers the settings page or exit; settings asks again, by message.
        TestWorld.Start(true);
        TestWorld.RunUntil(() => AndroidPopUpBase.OpenPopups.Count == 1, 5, "the permission dialog");
        Assert.Contains("[SETTINGS] [EXIT]", Program.Show());
        Assert.Equal("", Program.Run("press SETTINGS"));
        TestWorld.RunUntil(() => AndroidPopUpBase.OpenPopups.Count == 1, 5, "the permission message");
        Assert.Contains("AndroidMessage", Program.Show());
        Assert.Equal("", Program.Run("press CONTINUE"));
        TestWorld.RunUntil(() => AndroidPopUpBase.OpenPopups.Count == 1, 5, "the message again");
        // Continuing only brings the message back: the game neither quits nor leaves the Logo
        // scene.
        Assert.False(Simulation.QuitRequested);
        Assert.Equal("Logo", Application.loadedLevelName);

        // A fresh refused start, this time answered with EXIT.
        TestWorld.Start(true);
        TestWorld.RunUntil(() => AndroidPopUpBase.OpenPopups.Count == 1, 5, "the permission dialog");
        Assert.Equal("", Program.Run("press EXIT"));
        Assert.True(Simulation.QuitRequested);
    }

    [Fact]
    public void ALocationsAtlasesLoadFromItsBundleFile()
    {
        TestWorld.Start();
        Simulation.LoadScene("location1");

        TestWorld.RunUntil(() => Globals.Instance.AtlasesLoaded, 10, "the atlases");
        // The bundle is held under the scene name plus LocationAtlases.BundleExtension.
        Assert.True(Globals.Instance.LevelBundles.ContainsKey("location1" + LocationAtlases.BundleExtension));
        var collection = Resources.Load<tk2dSpriteCollectionData>("SpriteCollections/location1");
        Assert.Equal("atlas0_location1", collection.materials[0].mainTexture.name);
    }

    [Fact]
    public void AnAtlasMoviePlaysItsFramesAcrossItsAtlases()
    {
        TestWorld.Start();
        AtlasMovie movie = null;
        tk2dSpriteAnimator animator = null;
        Simulation.Build(() =>
        {
            var go = new GameObject("Movie");
            // The movie needs a renderer material whose texture it can change; the last assertion
            // reads that texture's name.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Placeholder"));
            animator = (tk2dSpriteAnimator)SceneFiller.AddWithRequired(go, typeof(tk2dSpriteAnimator));
            var library = new GameObject("Library").AddComponent<tk2dSpriteAnimation>();
            tk2dSpriteCollectionData first = TwoSprites("a"), second = TwoSprites("b");
            // At 10 fps the four frames take 0.4 s; the clip keeps its default Loop mode, so the
            // animator never completes it by itself and the completion has to come from the movie.
            var clip = new tk2dSpriteAnimationClip { name = "movie", fps = 10 };
            clip.frames = new[] { Frame(first, 0), Frame(first, 1), Frame(second, 0), Frame(second, 1) };
            library.clips = new[] { clip };
            animator.Library = library;
            movie = go.AddComponent<AtlasMovie>();
            movie.Link = "Movies/test";
        });
        var shown = new System.Collections.Generic.List<int>();
        bool completed = false;

        movie.Play(() => completed = true);
        TestWorld.RunUntil(() =>
        {
            // Records a frame only when it differs from the last one recorded, so the list keeps
            // the order of the distinct frames seen each time the condition is checked.
            if (shown.Count == 0 || shown[shown.Count - 1] != animator.CurrentFrame)
            {
                shown.Add(animator.CurrentFrame);
            }
            return completed;
        }, 5, "the movie's end");

        // Every frame is seen once and in order, frames 2 and 3 coming from the second collection.
        Assert.Equal(new[] { 0, 1, 2, 3 }, shown.ToArray());
        Assert.Equal("test_atlas1", movie.GetComponent<Renderer>().sharedMaterial.mainTexture.name);
    }

    [Fact]
    public void TheDebugWindowListsADebugSaveAndLoadsItsLocationByTheDebugPath()
    {
        TestWorld.Start();
        // The folder's name is the save id that the window lists.
        string folder = Application.persistentDataPath + "/Saves/DebugSaves/105/";
        System.IO.Directory.CreateDirectory(folder);
        // A save naming location2 with 3 spikes; both values are checked after the load.
        BinarySaver.Save(new SaveManager.WorldData { LastLevel = "location2", SpikesCount = 3 }, folder + "WorldData.sav");
        Simulation.LoadScene("location1");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 30, "location1 loaded");

        Program.Run("press ButtonDebugLoad");
        var saves = Object.FindObjectOfType<DebugLoadManager>()._debugSaves;
        Assert.Equal(105, saves.Single().Id);
        Assert.Equal("location2", saves.Single().Location);
        // The tap picks the listed save and sets the debug-load flags checked next.
        Program.Run("tap 230 555");

        Assert.True(Depo.DebugLoad);
        Assert.Equal(105, Depo.DebugLoadId);
        TestWorld.RunUntil(() => Application.loadedLevelName == "location2" && Globals.Instance.AllLoaded, 60, "location2 loaded");
        // The flag is cleared once the load is done, and the saved spikes count has reached Pip.
        Assert.False(Depo.DebugLoad);
        Assert.Equal(3, Pip.Instance.SpikesCount);
    }

    [Fact]
    public void TheDebugWindowWithNoDebugSavesFolderThrowsButTheRunGoesOnWithTheWindowEmpty()
    {
        TestWorld.Start();
        Simulation.LoadScene("location1");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 30, "location1 loaded");

        Assert.Equal("", Program.Run("press ButtonDebugLoad"));

        // The exception is caught and recorded by Simulation, so the test goes on; exactly one is
        // expected.
        Assert.IsType<System.IO.DirectoryNotFoundException>(Simulation.Exceptions.Single());
        Assert.Empty(Object.FindObjectOfType<DebugLoadManager>()._debugSaves);
        // A second later the game is still in location1.
        Program.Run("wait 1");
        Assert.Equal("location1", Application.loadedLevelName);
    }

    /// <summary>
    /// Two named definitions, so each frame's sprite id 0 or 1 falls within the collection.
    /// </summary>
    private static tk2dSpriteCollectionData TwoSprites(string name)
    {
        var collection = new GameObject(name).AddComponent<tk2dSpriteCollectionData>();
        collection.spriteDefinitions = new[]
        {
            new tk2dSpriteDefinition { name = "s0", sourceTextureGUID = "0" },
            new tk2dSpriteDefinition { name = "s1", sourceTextureGUID = "1" }
        };
        return collection;
    }

    private static tk2dSpriteAnimationFrame Frame(tk2dSpriteCollectionData collection, int spriteId)
    {
        // With a collection set, the animator gives the sprite that collection as well as the id
        // when the frame is shown.
        return new tk2dSpriteAnimationFrame { spriteCollection = collection, spriteId = spriteId };
    }
}
