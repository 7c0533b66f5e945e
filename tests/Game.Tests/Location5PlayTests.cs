using UnityEngine;
using Xunit;

/// <summary>
/// Location5 played from the elevator's arrival by taps and drags on screen: out of the cab, the
/// shaman on the hill helped out of the snow (he gives the drum; freed, he walks after Pip to the
/// fire, which warms him), the drum installed by the fire, the crystal pushed deeper
/// into the ice from the right and out of it from the left, the drum fire that melts it, the
/// rhino's run, the cave: the fish in the aquarium, the radio's antennas tuned to the disco, the
/// lamp man's dance, the radio put on his head, his lamp taken out of the cave and plugged in the
/// elevator, whose tech pose leaves for location6.
/// </summary>
public class Location5PlayTests
{
    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Run(line));
        }
    }

    /// <summary>Taps the world point on screen and waits a second.</summary>
    private static void Tap(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Assert.True(screen.x > 256 && screen.x < 1280 && screen.y > 0 && screen.y < 720, "off screen or on the interface: " + screen);
        Run("tap " + (int)screen.x + " " + (int)screen.y, "wait 1");
    }

    /// <summary>
    /// From the arrival after location4's auto save (which the arrival copies to its card): out of
    /// the cab, the view dragged to the shaman's hill.
    /// </summary>
    private static void OutToTheHill()
    {
        TestWorld.Start();
        Simulation.LoadScene("location4");
        Simulation.RunSeconds(60);
        Simulation.LoadScene("location5");
        Run("wait 30", "tap 1203 264", "wait 5");
        for (int i = 0; i < 4; i++)
        {
            Run("drag 100 400 1100 400", "wait 1");
        }
    }

    [Fact]
    public void FromTheArrivalTapsSaveTheShamanPullTheCrystalMeltItTuneTheAntennasAndTakeTheLampToLocation6()
    {
        // The elevator comes from location4, whose visit saved the world: the inventory on, as
        // location3 left it, with the fish from there.
        TestWorld.Start();
        Simulation.LoadScene("location4");
        Simulation.RunSeconds(60);
        InventoryController.Instance.Enabled = true;
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Fish);
        SaveManager.Instance.Save(0, true);
        Simulation.LoadScene("location5");
        Run("wait 30");
        Assert.Contains("Pip at (9.00, 0.00)", Program.Show());
        Assert.True(SceneEventsManager.Instance.GetState("inside"));

        // Out of the cab; the view to the hill: Pip helps the shaman out of the snow, who gives
        // him the drum; a second help within the timer frees him.
        Run("tap 1203 264", "wait 5");
        Assert.True(SceneEventsManager.Instance.GetState("outside"));
        for (int i = 0; i < 4; i++)
        {
            Run("drag 100 400 1100 400", "wait 1");
        }
        Run("wait 1", "tap 975 544", "wait 18", "tap 619 400", "wait 12");
        Assert.True(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Drum));
        Assert.True(SceneEventsManager.Instance.GetState("choo3"));

        // The view to the fire: the drum installed.
        for (int i = 0; i < 7; i++)
        {
            Run("drag 1200 400 200 400", "wait 1");
        }
        Run("wait 1", "tap 847 299", "wait 35");
        var use = Object.FindObjectOfType<CS_loc5_UseDrum>();
        Assert.False(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Drum));
        Assert.True(use.UseDrumClickBubble.Enabled);
        var game = use.FireGame.GetComponent<SO_loc5_FireGame>();

        // Pushed from the right (Pip walks right of it) the crystal goes deeper into the ice; from
        // the left, three pushes bring it out in front of the fire; the bird flies off its horn.
        Run("drag 1000 400 400 400", "wait 2", "tap 1174 60", "wait 6", "tap 204 506", "wait 15");
        Assert.Equal(7.2f, game.CristalHolder.position.x, 2);
        Run("drag 300 400 900 400", "wait 2", "tap 381 60", "wait 5", "tap 651 510", "wait 15", "tap 791 473", "wait 15", "tap 791 473", "wait 15");
        Assert.Equal(0f, game.CristalHolder.position.x, 2);
        Assert.True(game.Cristal.GetSprite("horn").gameObject.activeSelf);

        // The drum: a tap on the beat raises the fire, one between beats lowers it, five more on
        // the beat melt the crystal.
        Transform fire = game.Fire.GetAdditional("fire").transform;
        Run("tap 176 473", "wait 10.2", "tap 640 336", "wait 0.93");
        Assert.Equal(-2.6f, fire.localPosition.y, 1);
        Run("wait 0.5", "tap 640 336", "wait 0.43");
        Assert.True(fire.localPosition.y < -4f);
        for (int i = 0; i < 5; i++)
        {
            Run("tap 640 336", "wait 0.93");
        }
        Assert.StartsWith("warm", game.Choo3.CurrentAnimation.name);
        Run("wait 5");
        Assert.False(game.gameObject.activeSelf);
        Assert.True(game.Cristal.GetSprite("base3").gameObject.activeSelf && game.Cristal.GetSprite("astral2").gameObject.activeSelf);

        // The rhino's run buries Pip by the cave; dug out, he goes in: the lamp man reads, then
        // throws out his trash and his lamp. The fish goes into the aquarium.
        Run("wait 40", "tap 194 216", "wait 5", "tap 1072 396", "wait 35");
        Assert.True(SceneEventsManager.Instance.GetState("cave") && SceneEventsManager.Instance.GetState("trash"));
        Run("tap 856 360", "wait 10");
        Assert.True(SceneEventsManager.Instance.GetState("fish"));

        // The view to the radio: each antenna turned to its last state starts the disco, the lamp
        // man dances, the radio runs off; its help bubble puts it on his head.
        // (The lamp man's smacks leave the antennas anywhere: each is tapped until it is on its last.)
        Run("drag 300 400 1000 400", "wait 1");
        var radio = Object.FindObjectOfType<SO_loc5_Radio>();
        for (int i = 0; i < 6 && !radio.Radio.GetAdditional("ant_l_to6").gameObject.activeSelf; i++)
        {
            Tap(radio.AntLClickArea.transform.position);
        }
        for (int i = 0; i < 6 && !radio.Radio.GetAdditional("ant_r_to6").gameObject.activeSelf; i++)
        {
            Tap(radio.AntRClickArea.transform.position);
        }
        Assert.True(SceneEventsManager.Instance.GetState("disco"));
        ClickBubble help = GameObject.Find("RadioHelpClickBubble").GetComponent<ClickBubble>();
        TestWorld.RunUntil(() => help.Enabled, 20, "the radio's help");
        Run("wait 1");
        Tap(help.transform.position);
        Run("wait 15");
        Assert.True(SceneEventsManager.Instance.GetState("head"));

        // The lamp taken out of the cave, back into the cab, plugged in two steps; in the astral
        // view the small disk a step on turns the tech pose, whose button leaves for location6.
        Run("tap 784 468", "wait 12");
        Assert.True(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampTech));
        Run("drag 300 400 1100 400", "wait 1", "drag 300 400 900 400", "wait 1", "tap 576 540", "wait 12");
        for (int i = 0; i < 8; i++)
        {
            Run("drag 100 400 1100 400", "wait 1");
        }
        Run("wait 1", "drag 1100 400 300 400", "wait 2", "tap 847 395", "wait 50", "tap 338 466", "wait 8", "tap 338 466", "wait 8");
        Assert.True(Object.FindObjectOfType<DisksCtrl>().HasLamp("tech"));
        Run("press AstralGray", "wait 3", "drag 710 178 702 271", "wait 8", "tap 941 70", "wait 30");
        Assert.Equal("location6", Application.loadedLevelName);
        Assert.Empty(Simulation.Exceptions);
    }

    [Fact]
    public void FreedTheShamanWalksAfterPipBehindTheCabToTheFireAndGoesUnderItsShelter()
    {
        OutToTheHill();
        Run("wait 1", "tap 975 544", "wait 18", "tap 619 400", "wait 12");
        SO_loc5_Choo3 walker = Object.FindObjectOfType<SO_loc5_Choo3>();
        Tap(walker.GoToFire.IceBubbleClickArea.transform.position);
        Assert.True(walker.Choo.GetAdditional("ice").gameObject.activeSelf);

        // Pip walks right by taps on the floor; the shaman follows him, behind the cab, and by the
        // fire goes under the shelter, where his ice area moves.
        bool behindCab = false;
        for (int i = 0; i < 40 && Pip.Instance.transform.position.x < 55f; i++)
        {
            Tap(new Vector3(Camera.main.transform.position.x + 6.5f, -1f, 0f));
            behindCab |= walker.ChooHolder.position.z > 10f;
        }
        Run("wait 5");
        Assert.True(behindCab);
        Assert.Equal("incave2", walker.GoToFire.Choo3.CurrentAnimation.name);
        Tap(walker.GoToFire.IceBubbleCaveClickArea.transform.position);
        Assert.True(walker.ChooInCave.GetAdditional("icecave").gameObject.activeSelf);
        Assert.Empty(Simulation.Exceptions);
    }

    [Fact]
    public void AfterTheEnergonsTheftTheCabComesBackWithTheTreeLampWhosePoseLeavesForLocation7_2()
    {
        // location5's first visit and location6's saved, then location7's theft of the energon.
        TestWorld.StartOnline();
        Simulation.LoadScene("location4");
        Simulation.RunSeconds(60);
        Simulation.LoadScene("location5");
        Simulation.RunSeconds(30);
        Simulation.LoadScene("location6");
        Simulation.RunSeconds(30);
        WorldEvents.Instance.AddEvent(WorldEventsList.STEAL_ENERGON);
        SaveManager.Instance.Save(0, true);
        Simulation.LoadScene("location5");
        Run("wait 15");
        DisksCtrl disks = Object.FindObjectOfType<DisksCtrl>();
        Assert.True(disks.HasLamp("tech") && disks.HasLamp("tree"));
        Run("press AstralGray", "wait 3", "drag 840 150 800 380", "wait 8", "drag 710 178 702 271", "wait 8", "drag 710 178 702 271", "wait 8", "tap 941 70", "wait 30");
        Assert.Equal("location7_2", Application.loadedLevelName);
        Assert.Empty(Simulation.Exceptions);
    }

    [Fact]
    public void TheRoarInsteadBuriesTheShamanLeavesHisDrumToTakeAndCostsASpike()
    {
        OutToTheHill();
        Run("wait 1", "tap 1190 564", "wait 35");
        Assert.Equal(1, Pip.Instance.SpikesCount);
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.KILL_CHUKCHA) >= 0);
        Assert.False(GameObject.Find("Choo3HelpClickBubble").GetComponent<ClickBubble>().Enabled);
        Run("tap 640 576", "wait 15");
        Assert.True(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Drum));
        Assert.Empty(Simulation.Exceptions);
    }
}
