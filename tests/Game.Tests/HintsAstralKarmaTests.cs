/*
 * Drives location2, location3, location4 and location7 on the simulated clock, pressing buttons
 * through Program.Run and reading state from the game's singletons. One test times the start hint
 * against LocationHelp.EnableTime and the lamp indicator, one opens and closes astral vision and
 * checks its listeners, and one eats the spiky plant in location7 and then checks that location4
 * still sees the spike and the kill.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Hints with the lamp indicator, astral vision and its listeners, spikes and the karma readers,
/// in the host's location scenes.
/// </summary>
public class HintsAstralKarmaTests
{
    /// <summary>
    /// Compares by the Animator's state name, such as the indicator's Switch, Clock and Lamp.
    /// </summary>
    private static string StateOf(Component component)
    {
        return component.GetComponent<Animator>().CurrentStateName;
    }

    /// <summary>
    /// A press must return empty output; any other text from Program.Run fails the assert, which
    /// shows that text.
    /// </summary>
    private static void Press(string name)
    {
        Assert.Equal("", Program.Run("press " + name));
    }

    [Fact]
    public void FirstVisitOffersItsStartHintAfterItsWaitAndTheLampShowsIt()
    {
        // location1's lamp stays off until Pip leaves the egg, so location2 (start tag "ass").
        TestWorld.Start();
        Simulation.LoadScene("location2");
        HelpManager help = HelpManager.Instance;
        BottomRightIndicatorController indicator = BottomRightIndicatorController.Instance;
        // waitStart is taken only once "ass" is the current tag, so the later check measures the
        // hint's own wait and not the scene load.
        TestWorld.RunUntil(() => help.CurrentTag == "ass", 5, "the wait for the start hint");
        float waitStart = Time.time;
        TestWorld.RunUntil(() => StateOf(indicator) == "Clock", 5, "the sand clock of the arrival");
        Assert.True(indicator.SandClock.gameObject.activeSelf);
        TestWorld.RunUntil(() => StateOf(indicator) == "Lamp", 10, "the lamp after the arrival");
        // The lamp is up but unlit: LampOff is shown and LampOn is hidden while the hint waits.
        Assert.True(indicator.LampOff.gameObject.activeSelf && !indicator.LampOn.gameObject.activeSelf);

        // Asked too early, the lamp shows "na": the start hint is still waiting.
        TestWorld.RunUntil(() => Pip.Instance.State == Pip.States.Idle, 3, "Pip idle");
        // Pressed before the wait ends, the lamp shows the "na" bubble and "ass" keeps waiting.
        Press("HelpButton");
        Assert.True(help.GetHelpItem("na").HelpObjectRef.GetComponent<HelpBubble>().PartS.gameObject.activeSelf);
        Assert.True(help.GetHelpItem("ass").Waiting);

        // After its wait the idea comes up and the lamp goes on; the lamp then shows the hint.
        TestWorld.RunUntil(() => Pip.Instance.IdeaBubble.Enabled, LocationHelp.EnableTime + 1, "the idea");
        // At least LocationHelp.EnableTime seconds of simulated time have passed since the tag
        // became current.
        Assert.True(Time.time - waitStart >= LocationHelp.EnableTime);
        TestWorld.RunUntil(() => indicator.LampOn.gameObject.activeSelf && Pip.Instance.State == Pip.States.Idle, 5, "the lamp on");
        Press("HelpButton");
        Simulation.Frame();
        Assert.True(help.GetHelpItem("ass").HelpObjectRef.GetComponent<HelpAnimation>().Animator.gameObject.activeSelf);
        // Once the hint is shown, both HasHelp and the lit lamp must be off.
        Assert.False(help.HasHelp || indicator.LampOn.gameObject.activeSelf);
    }

    [Fact]
    public void AstralVisionOpensForItsListenersAndClosesAgain()
    {
        TestWorld.Start();
        Simulation.LoadScene("location3");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded && SceneEventsManager.Instance.GetState("portal")
            && Globals.Instance.GameMode == Globals.GameModes.Game, 30, "the portal's end");
        AstralController astral = AstralController.Instance;
        var creatures = Object.FindObjectOfType<SO_loc3_AstralCreatures>();
        tk2dSprite toned = Object.FindObjectOfType<AstralToneCtrl>().Sprites[0].Sprite;
        // One simulated second passes before the first press.
        Simulation.RunSeconds(1f);

        // AstralGray toggles vision: this press opens it, and the second press below closes it.
        Press("AstralGray");
        Simulation.RunSeconds(1f);
        Assert.Equal(AstralController.States.Open, astral.State);
        Assert.True(AbilityManager.Instance.isAbilityInUse(AbilityManager.Abilities.Astral));
        Assert.True(astral.AstralHole.activeSelf && astral.AstralLayerHolders[0].activeSelf);
        // While vision is open, the first toned sprite takes LocationAstral.AstralTone; it returns
        // to white after closing.
        Assert.Equal(LocationAstral.AstralTone, toned.color);
        Assert.True(creatures.FlyCreatures[0].CurrentAnimation.Playing);

        Press("AstralGray");
        TestWorld.RunUntil(() => astral.State == AstralController.States.Closed, 5, "the close");
        Simulation.RunSeconds(1f);
        Assert.False(astral.EnableAstral || AbilityManager.Instance.isAbilityInUse(AbilityManager.Abilities.Astral));
        Assert.False(astral.AstralHole.activeSelf || astral.AstralLayerHolders[0].activeSelf);
        Assert.Equal(Color.white, toned.color);
        // After closing, the first fly creature counts as gone if the creature, its current
        // animation or that animation's object is inactive.
        Assert.False(creatures.FlyCreatures[0].gameObject.activeInHierarchy && creatures.FlyCreatures[0].CurrentAnimation != null
            && creatures.FlyCreatures[0].CurrentAnimation.gameObject.activeSelf);

        // The UFO's rays in location4 hear it too, once its intro is over.
        Globals.Instance.LoadScene("location4");
        TestWorld.RunUntil(() => Application.loadedLevelName == "location4" && Globals.Instance.AllLoaded && Globals.Instance.GameMode == Globals.GameModes.Game, 40, "location4");
        UfoRays rays = Object.FindObjectOfType<UfoRays>();
        Simulation.RunSeconds(2f);
        // Sets EnableAstral directly instead of pressing the button, after two seconds for the
        // UFO's intro.
        AstralController.Instance.EnableAstral = true;
        Simulation.RunSeconds(1f);
        Assert.Equal(rays.AstralColor, rays.Rays[0].RaySprite.color);
        AstralController.Instance.EnableAstral = false;
        Simulation.RunSeconds(2f);
        // Closing puts the first ray back to its InitColor.
        Assert.Equal(rays.Rays[0].InitColor, rays.Rays[0].RaySprite.color);
    }

    [Fact]
    public void EatingTheSpikyPlantAddsASpikeAndAKillThatTheShamanHornsAndRainbowRead()
    {
        TestWorld.Start();
        Simulation.LoadScene("location7");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 10, "location7");
        Object.FindObjectOfType<CS_loc7_EatShipastik>().MoveToPlay();
        // HasEvent returning 0 or more counts as the kill being recorded.
        TestWorld.RunUntil(() => WorldEvents.Instance.HasEvent(WorldEventsList.KILL_SHIPASTIK) >= 0, 20, "the eating");
        Assert.Equal(1, Pip.Instance.SpikesCount);
        // One spike means only the first spike object is active.
        Assert.True(Pip.Instance.Spikes[0].gameObject.activeSelf && !Pip.Instance.Spikes[1].gameObject.activeSelf);
        WorldEvents.WorldEvent kill = WorldEvents.Instance.GetEvent(WorldEventsList.KILL_SHIPASTIK);
        Assert.Equal("kill", kill.Tag);
        Assert.Equal(0, kill.IntData);
        Assert.True(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Shipastik));
        TestWorld.RunUntil(() => Globals.Instance.GameMode == Globals.GameModes.Game, 10, "the cutscene's end");
        Simulation.Frame();

        // The next location reads the saved spike and kill.
        Globals.Instance.LoadScene("location4");
        // The spike count and the kill event must still hold after the scene change.
        TestWorld.RunUntil(() => Application.loadedLevelName == "location4" && Globals.Instance.AllLoaded, 10, "location4");
        Assert.Equal(1, Pip.Instance.SpikesCount);
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.KILL_SHIPASTIK) >= 0);
        // Moves Pip to x 36 at his current height; the test then waits up to 5 s for the scene
        // state "angry".
        Pip.Instance.PlacePip(36f, Pip.Instance.transform.localPosition.y);
        var shaman = Object.FindObjectOfType<ShamanController>();
        TestWorld.RunUntil(() => SceneEventsManager.Instance.GetState("angry"), 5, "the shaman's anger");
        Assert.Equal("idleangry", shaman.Shaman.CurrentAnimation.name);
        foreach (ClickBubble bubble in shaman.Bubbles.Bubbles)
        {
            // Only the bubble named CB_SpeakAngry may be enabled; every other one must be
            // disabled.
            Assert.Equal(bubble.name == "CB_SpeakAngry", bubble.Enabled);
        }
        // Resources.FindObjectsOfTypeAll also returns inactive objects, which FindObjectOfType
        // skips, so the horns are found and can then be activated.
        var horns = Resources.FindObjectsOfTypeAll<HornsController>()[0];
        horns.gameObject.SetActive(true);
        Assert.True(horns.Horns[0].activeSelf && !horns.Horns[1].activeSelf);
        // After 35 simulated seconds, the rainbow's "yoba2" extra must stay inactive.
        Simulation.RunSeconds(35f);
        Assert.False(Object.FindObjectOfType<RainbowController>().Fun.GetAdditional("yoba2").gameObject.activeSelf);
    }
}
