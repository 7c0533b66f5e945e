using UnityEngine;
using Xunit;

/// <summary>
/// Location5 played from the elevator's arrival by taps and drags on screen: out of the cab, the
/// radio's antennas to the disco, the roar that frees the drum on the hill, the drum installed by
/// the fire, the crystal pushed deeper into the ice from the right and out of it from the left,
/// and the drum fire that melts it.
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

    [Fact]
    public void FromTheArrivalTapsTurnTheAntennasFetchAndInstallTheDrumPullTheCrystalAndTheDrumFireMeltsIt()
    {
        // The elevator comes from location4, whose visit saved the world (the inventory on, as
        // location3 left it).
        TestWorld.Start();
        Simulation.LoadScene("location4");
        Simulation.RunSeconds(60);
        InventoryController.Instance.Enabled = true;
        SaveManager.Instance.Save(0, true);
        Simulation.LoadScene("location5");
        Run("wait 30");
        Assert.Contains("Pip at (9.00, 0.00)", Program.Show());
        Assert.True(SceneEventsManager.Instance.GetState("inside"));

        // Out of the cab; the view dragged to the radio, Pip walks there, five turns of each antenna.
        Run("tap 1203 264", "wait 5");
        Assert.True(SceneEventsManager.Instance.GetState("outside"));
        Run("drag 1200 400 200 400", "wait 2", "tap 640 200", "wait 5");
        for (int i = 0; i < 10; i++)
        {
            Run(i < 5 ? "tap 703 420" : "tap 847 420", "wait 1");
            Assert.Equal(i == 9, SceneEventsManager.Instance.GetState("disco"));
        }

        // The view to the hill: the roar brings the avalanche down on Choo3, Pip takes the drum.
        Run("drag 100 400 1100 400", "wait 1", "drag 100 400 1100 400", "wait 1", "drag 100 400 1100 400", "wait 1", "drag 100 400 1100 400", "wait 2");
        Run("tap 1190 564", "wait 35", "tap 640 576", "wait 15");
        Assert.True(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Drum));

        // The view to the fire: the drum installed, the crystal pulled twice from the left.
        for (int i = 0; i < 5; i++)
        {
            Run("drag 1200 400 200 400", "wait 1");
        }
        Run("wait 1", "tap 974 396", "wait 35");
        var use = Object.FindObjectOfType<CS_loc5_UseDrum>();
        Assert.False(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Drum));
        Assert.True(use.UseDrumClickBubble.Enabled);
        var game = use.FireGame.GetComponent<SO_loc5_FireGame>();

        // Pushed from the right (Pip walks right of it) the crystal goes deeper into the ice.
        Run("drag 1000 400 400 400", "wait 2", "tap 1174 60", "wait 6", "tap 204 506", "wait 15");
        Assert.Equal(7.2f, game.CristalHolder.position.x, 2);

        // From the left, three pushes bring it out in front of the fire; the bird flies off its horn.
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
        Run("wait 5");
        Assert.False(game.gameObject.activeSelf);
        Assert.True(game.Cristal.GetSprite("base3").gameObject.activeSelf && game.Cristal.GetSprite("astral2").gameObject.activeSelf);
        Assert.Empty(Simulation.Exceptions);
    }
}
