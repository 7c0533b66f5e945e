using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;

/// <summary>
/// location7 played from the elevator's arrival by typed commands only: out of the elevator, the
/// spider's pull, a bug eye, the eyed holes, the sprout and the spiky plant, the other bug eyes, the
/// fly, the leaf up, the bug's game, the spider's trade for the bug eyes, and all the pearls, combined
/// in the bar, into the machine, which releases the energon; taking it shakes the earth.
/// </summary>
public class Location7PlayTests
{
    /// <summary>The commands; a line "# name" marks a point the test checks.</summary>
    private const string Commands = @"
wait 5
tap 1049 301
wait 3
# exited
tap 1024 168
wait 2
tap 1024 188
wait 2
tap 1024 197
wait 2
tap 1024 201
wait 2
tap 1024 203
wait 2
tap 1024 204
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 1024 205
wait 2
tap 703 205
wait 0.8
tap 1226 389
wait 4
tap 568 187
wait 4
drag 676 143 676 -56
wait 70.5
# spider pearl
tap 1024 31
wait 3.9
tap 971 119
wait 2.6
tap 483 198
wait 1
tap 483 198
wait 1
tap 483 198
wait 1
tap 483 198
wait 1
tap 483 198
wait 1
tap 483 198
wait 1
tap 483 198
wait 1
tap 483 288
wait 2.5
tap 1024 288
wait 2
tap 919 246
wait 1.6
tap 520 374
wait 62.5
tap 548 133
wait 62.5
# holes pearl
tap 1024 167
wait 2.3
tap 1024 167
wait 2.3
tap 1024 167
wait 2.3
tap 1024 167
wait 2.3
tap 1024 167
wait 2.3
tap 1024 167
wait 2.3
tap 1024 167
wait 2.3
tap 929 167
wait 1.8
drag 911 69 911 501
wait 2
drag 911 345 911 259
drag 911 345 911 432
drag 911 345 911 259
drag 911 345 911 432
drag 911 345 911 259
drag 911 345 911 432
wait 2
# sprout
tap 998 305
wait 62.5
tap 424 295
wait 7.5
# eaten
tap 256 120
wait 1.1
tap 256 144
wait 1.4
tap 256 168
wait 1.5
tap 256 184
wait 1.7
tap 256 194
wait 1.8
tap 256 201
wait 1.8
tap 256 204
wait 1.9
tap 256 207
wait 1.9
tap 256 208
wait 1.9
tap 256 208
wait 1.9
tap 256 208
wait 1.9
tap 256 209
wait 1.9
tap 256 209
wait 1.9
tap 256 209
wait 1.9
tap 256 209
wait 1.9
tap 256 209
wait 1.9
tap 256 209
wait 1.9
tap 327 209
wait 3.2
tap 900 443
wait 2.5
tap 363 392
wait 1
tap 382 386
wait 1
tap 382 370
wait 1
tap 382 478
wait 2.5
tap 256 276
wait 1.5
tap 464 275
wait 1.1
tap 501 357
wait 1
tap 501 347
wait 1
tap 501 469
wait 2.5
tap 258 286
wait 2
tap 553 352
wait 1.2
tap 553 447
wait 1
tap 661 462
wait 2.5
# eyes
tap 256 286
wait 2
tap 256 251
wait 2
tap 256 225
wait 2
tap 256 214
wait 2
tap 321 210
wait 1.8
tap 640 497
wait 3
tap 640 360
wait 3
tap 640 202
wait 10
# fly pearl
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 300 50
wait 2
tap 1024 79
wait 3.2
tap 1024 79
wait 2.3
tap 1024 79
wait 2.1
tap 1024 79
wait 2
tap 1024 79
wait 2
tap 934 79
wait 1.7
tap 317 367
wait 5.5
# up
tap 256 386
wait 2.2
tap 548 389
wait 0.9
tap 429 519
wait 1.5
tap 429 519
wait 1.5
tap 429 519
wait 1.5
tap 429 519
wait 1.5
tap 429 519
wait 1.5
tap 429 660
wait 62.5
# bug pearl
drag 640 450 640 50
wait 1
drag 640 450 640 50
wait 1
drag 640 450 640 50
wait 2
tap 256 250
wait 2.8
tap 256 340
wait 1.3
tap 408 353
wait 0.9
tap 550 464
wait 62.5
# gave bugs
tap 262 574
wait 4.2
tap 610 521
# machine
wait 40
# energon
tap 413 279
wait 30";

    [Fact]
    public void FromTheElevatorTapsWinEveryPearlCombineThemInTheBarAndTheMachineReleasesTheEnergon()
    {
        TestWorld.StartOnline();
        Simulation.LoadScene("location7");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 40, "location7 loaded");
        // The inventory, found in location2, is on by now.
        InventoryController.Instance.Enabled = true;
        TestWorld.RunUntil(() => Globals.Instance.GameMode == Globals.GameModes.Game, 30, "the arrival");
        InventoryController inventory = InventoryController.Instance;
        SceneEventsManager states = SceneEventsManager.Instance;

        foreach (string line in Commands.Trim().Split('\n'))
        {
            if (!line.StartsWith("# "))
            {
                Assert.Equal("", Program.Run(line.Trim()));
                continue;
            }
            switch (line.Substring(2).Trim())
            {
                case "exited":
                    Assert.True(FollowingCamera.Instance.DragDropEnabled);
                    Assert.True(GameObject.Find("TapZoneWhole").activeSelf);
                    break;
                case "holes pearl":
                    // The spider's pearl and the holes' pearl, combined in the bar.
                    Assert.True(states.GetState("gam4") && states.GetState("gam3"));
                    Assert.Contains(Item.Pearl2x, inventory.GetItems());
                    break;
                case "eaten":
                    Assert.True(states.GetState("rostok"));
                    Assert.Contains(Item.Fruit, inventory.GetItems());
                    Assert.Contains(Item.Shipastik, inventory.GetItems());
                    Assert.Equal(1, Pip.Instance.SpikesCount);
                    Assert.Single(WorldEvents.Instance.GetEventsByTag("kill"));
                    break;
                case "fly pearl":
                    Assert.Equal(3, inventory.ItemsCount(Item.Pearl));
                    Assert.Equal(5, inventory.ItemsCount(Item.Bugeye));
                    break;
                case "bug pearl":
                    Assert.True(states.GetState("gam1"));
                    Assert.Equal(4, inventory.ItemsCount(Item.Pearl));
                    break;
                case "energon":
                    Assert.True(states.GetState("pearl5"));
                    Assert.True(Object.FindObjectOfType<CS_loc7_InputPearls>().TakeEnergonCB.Enabled);
                    Assert.Equal(0, inventory.ItemsCount(Item.Pearl));
                    break;
                case "gave bugs":
                    Assert.True(states.GetState("gam5"));
                    Assert.Equal(new[] { Item.Fruit, Item.Shipastik, Item.Pearl5x }, inventory.GetItems());
                    break;
            }
        }
        // Taking it shakes the earth: Pip falls to the ground with the energon and three more spikes.
        Assert.True(states.GetState("earthquake"));
        Assert.Contains(Item.Energon, inventory.GetItems());
        Assert.Equal(4, Pip.Instance.SpikesCount);
        Assert.Contains("Pip at (-5.51, -30.75)", Program.Show());
        Assert.Empty(Simulation.Exceptions);
    }
}
