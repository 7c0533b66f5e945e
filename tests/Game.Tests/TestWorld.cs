using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh simulated world for one test: its own data folder, the host's scenes registered and
/// scene 0 (Logo) loaded, as the start does; with storage granted, it returns once Logo has gone
/// on to the main menu.
/// </summary>
public static class TestWorld
{
    public static string Start(bool refuseStorage = false)
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Restart(folder, refuseStorage);
        if (!refuseStorage)
        {
            RunUntil(() => Application.loadedLevelName == "MainMenu", 5, "Logo going on to the main menu");
        }
        return folder;
    }

    /// <summary>
    /// The program started anew on the data folder, as a new process starts: scene 0 loaded, no
    /// frame run yet.
    /// </summary>
    public static void Restart(string folder, bool refuseStorage = false)
    {
        DG.Tweening.DOTween.Clear(true);
        // A fresh process: Depo's static fields start as they are declared.
        Depo.NextLevel = null;
        Depo.LoadCardBranchId = 0;
        Depo.LoadCard = false;
        Depo.ClearCardsOnSave = 0;
        Depo.DebugLoad = false;
        Depo.DebugLoadId = 0;
        Depo.TimeLevelTransition = 0f;
        Depo.AfterLoc2_2 = false;
        Depo.CanSkipIntro = false;
        Depo.MusicOff = false;
        Depo.Purchased = false;
        Depo.CurrentSettings = null;
        Depo.StoreType = Depo.StoreTypes.MacStore;
        Program.Start(folder, refuseStorage);
    }

    /// <summary>
    /// A fresh world once the menu has made its Google Play services object, which entering a
    /// location by the load path reads.
    /// </summary>
    public static string StartOnline()
    {
        string folder = Start();
        RunUntil(() => GooglePlayKarma.Instance != null, 10, "the menu making its Google Play services");
        return folder;
    }

    /// <summary>
    /// Runs frames until the condition holds; fails after the given simulated seconds.
    /// </summary>
    public static void RunUntil(Func<bool> condition, float seconds, string what)
    {
        for (float t = 0; t < seconds; t += Time.deltaTime > 0 ? Time.deltaTime : 1f / 30f)
        {
            if (condition())
            {
                return;
            }
            Simulation.Frame();
        }
        Assert.True(condition(), what + " did not happen within " + seconds + " s");
    }
}
