using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;

/// <summary>
/// location7 played by typed commands only, from location6's tree pose: the launch, out of the
/// elevator, the spider's pull, a bug eye, the eyed holes, the seed from its pod, the spiky plant's
/// talk and roar, the seed planted and the sprout's pull and shakes, its fruit, the plant eaten, the
/// other bug eyes, the fly, the leaf up, the bug's game, the spider's trade; the Gusya brought down,
/// the guard talked to, roared at and eaten while confused, the under-leaf down onto Mr Cap's cap
/// and the slide to the ground, the leaf up again, the tree down, hole 15 up by the machine, the
/// pearls in, the energon and the earthquake, Mr Cap helped, the toys, and back into the elevator,
/// whose tech pose now launches to location6_2.
/// </summary>
public class Location7PlayTests
{
    /// <summary>The commands; a line "# name" marks a point the test checks (StoryChainTests plays them too).</summary>
    internal const string Commands = @"
press AstralGray
wait 3
drag 827 144 805 391
wait 3
drag 714 209 706 307
wait 3
drag 714 209 706 307
wait 16
tap 802 198
wait 19
# arrived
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
tap 411 246
wait 3
tap 411 246
wait 3
tap 411 354
wait 16
# seed
tap 1211 501
wait 16
tap 964 414
wait 16
tap 316 360
wait 6
# planted
drag 964 40 964 680
wait 2
drag 964 349 964 263
drag 964 349 964 436
drag 964 349 964 263
drag 964 349 964 436
drag 964 349 964 263
drag 964 349 964 436
wait 2
tap 1072 368
wait 10
# fruit
tap 496 115
wait 42.5
tap 401 295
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
drag 640 450 640 150
wait 2
tap 809 504
wait 6
tap 827 498
wait 4
tap 942 498
wait 16
# guard eaten
drag 1000 400 600 400
wait 1
tap 1104 504
wait 9
drag 1000 400 600 400
wait 1
tap 1238 490
wait 10
# on the cap
tap 716 133
wait 7
# slid down
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
tap 1220 173
wait 25
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
tap 973 548
wait 20
# tree
drag 300 400 700 400
wait 1
tap 305 367
wait 15
# by the machine
tap 972 513
wait 40
# energon
tap 413 279
wait 30
# earthquake
drag 1100 400 100 400
wait 1
drag 1100 400 100 400
wait 1
tap 963 605
wait 12
# mr cap
drag 1100 400 100 400
wait 1
drag 1100 400 100 400
wait 1
drag 1100 400 100 400
wait 1
drag 1100 400 100 400
wait 1
tap 204 225
wait 3
tap 420 225
wait 3
tap 744 225
wait 2
tap 744 225
wait 2
tap 744 225
wait 2
tap 1068 225
wait 2
drag 1100 400 600 400
wait 1
tap 892 225
wait 2
tap 1216 225
wait 2
# toys
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
drag 100 400 1100 400
wait 1
tap 470 252
wait 15
# inside
press AstralGray
wait 3
drag 706 414 714 316
wait 3
drag 805 498 827 251
wait 16
# tech pose
tap 964 196
wait 40";

    [Fact]
    public void FromLocation6sTreePoseTapsPlayLocation7ToTheEnergonAndOutByTheElevator()
    {
        TestWorld.Start();
        Simulation.LoadScene("location6");
        // The inventory, found in location2, is on by now; the tree lamp is lit by the hermit's
        // forest lamp (Location6PlayTests plays it).
        TestWorld.RunUntil(() => InventoryController.Instance != null, 5, "the inventory");
        InventoryController.Instance.Enabled = true;
        Assert.Equal("", Program.Run("wait 30"));
        DisksCtrl disks = Object.FindObjectOfType<DisksCtrl>();
        disks.Lamps.ActivateSprite("tree", true);
        disks.LampsAstral.ActivateSprite("tree", true);
        InventoryController inventory = InventoryController.Instance;

        foreach (string line in Commands.Trim().Split('\n'))
        {
            if (!line.StartsWith("# "))
            {
                Assert.Equal("", Program.Run(line.Trim()));
                continue;
            }
            SceneEventsManager states = SceneEventsManager.Instance;
            inventory = InventoryController.Instance;
            switch (line.Substring(2).Trim())
            {
                case "arrived":
                    Assert.Equal("location7", Application.loadedLevelName);
                    break;
                case "exited":
                    Assert.True(FollowingCamera.Instance.DragDropEnabled);
                    Assert.True(GameObject.Find("TapZoneWhole").activeSelf);
                    break;
                case "holes pearl":
                    Assert.True(states.GetState("gam4") && states.GetState("gam3"));
                    Assert.Contains(Item.Pearl2x, inventory.GetItems());
                    break;
                case "seed":
                    Assert.Contains(Item.Seed, inventory.GetItems());
                    break;
                case "planted":
                    // The roar shielded the eyed plant; the seed grew the sprout, whose pull is on.
                    Assert.True(states.GetState("shield"));
                    Assert.DoesNotContain(Item.Seed, inventory.GetItems());
                    Assert.True(GameObject.Find("RostokDragAreaPull").activeSelf);
                    break;
                case "fruit":
                    Assert.True(states.GetState("rostok"));
                    Assert.Contains(Item.Fruit, inventory.GetItems());
                    break;
                case "eaten":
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
                case "gave bugs":
                    Assert.True(states.GetState("gam5"));
                    Assert.Equal(new[] { Item.Fruit, Item.Shipastik, Item.Pearl5x }, inventory.GetItems());
                    break;
                case "guard eaten":
                    Assert.True(states.GetState("guardeat") && states.GetState("underleaf"));
                    Assert.Equal(2, Pip.Instance.SpikesCount);
                    break;
                case "on the cap":
                    Assert.True(states.GetState("gusyadown"));
                    Assert.Equal(-16f, Pip.Instance.transform.position.y, 1);
                    break;
                case "slid down":
                case "tree":
                    Assert.Equal(Location7Play.LowY, Pip.Instance.transform.position.y, 1);
                    break;
                case "by the machine":
                    // Hole 15 (on once the Gusya is down) came out by the machine, whose input
                    // bubble follows the pearls held.
                    Assert.Equal(Location7Play.UpY, Pip.Instance.transform.position.y, 1);
                    Assert.True(Object.FindObjectOfType<CS_loc7_InputPearls>().InputCB.Enabled);
                    break;
                case "energon":
                    Assert.True(states.GetState("pearl5"));
                    Assert.Equal(0, inventory.ItemsCount(Item.Pearl));
                    break;
                case "earthquake":
                    Assert.True(states.GetState("earthquake"));
                    Assert.Contains(Item.Energon, inventory.GetItems());
                    Assert.Equal(5, Pip.Instance.SpikesCount);
                    break;
                case "mr cap":
                    Assert.True(states.GetState("savecap"));
                    Assert.Equal(4, Pip.Instance.SpikesCount);
                    break;
                case "toys":
                    // Each toy played round: the first burrow creature out again, the three steps back at the first.
                    SO_loc7_Fun3 burrows = Object.FindObjectOfType<SO_loc7_Fun3>();
                    Assert.True(burrows.Fun3touch[0].gameObject.activeSelf && !burrows.Fun3touch[1].gameObject.activeSelf);
                    Assert.True(Object.FindObjectOfType<SO_loc7_Fun4>().Tap1CA.gameObject.activeSelf);
                    Assert.False(Object.FindObjectOfType<SO_loc7_FunTapOnce>().ClickObj.activeSelf);
                    break;
                case "inside":
                    Assert.True(states.GetState("inside"));
                    break;
                case "tech pose":
                    Assert.True(GameObject.Find("ca_tech2").activeSelf);
                    break;
            }
        }
        Assert.Equal("location6_2", Application.loadedLevelName);
        Assert.Contains("Pip at (49.50, -3.90)", Program.Show());
        Assert.Empty(Simulation.Exceptions);
    }

    /// <summary>
    /// The machine tapped before Pip holds a pearl turns its input bubble off for its quest bubble
    /// (whose slots show brings it back); a pearl picked up later turns the input on again, and the
    /// pearl goes in.
    /// </summary>
    [Fact]
    public void AMachineTappedBeforeAPearlStillTakesThePearlsPickedUpAfter()
    {
        TestWorld.StartOnline();
        Simulation.LoadScene("location7");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 40, "location7 loaded");
        InventoryController.Instance.Enabled = true;
        TestWorld.RunUntil(() => Globals.Instance.GameMode == Globals.GameModes.Game, 60, "the arrival");
        // Out of the elevator, as the play goes.
        Assert.Equal("", Program.Run("wait 5") + Program.Run("tap 1049 301") + Program.Run("wait 3"));
        CS_loc7_InputPearls machine = Object.FindObjectOfType<CS_loc7_InputPearls>();
        SceneData.OnClick(machine.InputCB).Invoke();
        Assert.Equal("", Program.Run("wait 10"));
        Assert.False(machine.InputCB.Enabled);
        SceneData.OnClick(machine.QuestCB).Invoke();
        Assert.Equal("", Program.Run("wait 3"));
        Assert.True(machine.QuestCB.Enabled);

        // The fly's pearl picked up.
        SceneData.OnClick(Object.FindObjectOfType<GameCtrl2>().Gam2TakePearl).Invoke();
        Assert.Equal("", Program.Run("wait 30"));
        Assert.True(machine.InputCB.Enabled);
        SceneData.OnClick(machine.InputCB).Invoke();
        Assert.Equal("", Program.Run("wait 15"));
        Assert.True(SceneEventsManager.Instance.GetState("pearl1"));
        Assert.Empty(Simulation.Exceptions);
    }
}
