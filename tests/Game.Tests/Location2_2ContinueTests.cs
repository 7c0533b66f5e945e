using UnityEngine;
using Xunit;

/// <summary>
/// location2_2 after a quit: Continue brings the cave back as its arrival saved it, its hint
/// waiting, with no exception and no black cover left.
/// </summary>
public class Location2_2ContinueTests
{
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Run(line));
        }
    }

    [Fact]
    public void ContinueAfterAQuitInLocation2_2BringsTheCaveBackWithItsFlyHint()
    {
        string folder = TestWorld.Start();
        Simulation.LoadScene("location2_2");
        Run("wait 32", "tap 900 200", "wait 4");
        Assert.Contains("Pip at (-3.69, -3.71)", Program.Show());
        Assert.True(Depo.AfterLoc2_2);

        Program.Start(folder);
        Run("wait 10", "press ButtonContinue", "wait 16");
        string cave = Program.Show();
        Assert.Contains("scene location2_2", cave);
        Assert.Contains("Pip at (-9.22, -3.71)", cave);
        Assert.DoesNotContain("Fade", cave);
        Assert.Equal("fly", HelpManager.Instance.CurrentTag);
        Run("tap 900 200", "wait 4");
        Assert.Contains("Pip at (-3.69, -3.71)", Program.Show());
        Assert.Empty(Simulation.Exceptions);
    }
}
