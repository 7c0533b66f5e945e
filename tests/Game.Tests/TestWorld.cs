using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh simulated world for one test: its own data folder, the host's scenes registered and
/// scene 0 loaded, as the start does.
/// </summary>
public static class TestWorld
{
    public static string Start()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        DG.Tweening.DOTween.Clear(true);
        Program.Start(folder);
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
