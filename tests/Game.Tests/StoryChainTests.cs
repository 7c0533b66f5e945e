using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The story from New game past location4's ticket seller to its two ends, played by typed
/// commands on one data folder, the program started anew for each block as a player starts it
/// again: the README's blocks to location3 and on to location4, by Continue to the seller, whose
/// store the test's own call sets paid; location4's paid part (the ticket, the rapper's trade of
/// the flowers for the snow lamp, the bubbleman and the palm, the house, the snail's smoke, the snow
/// lamp plugged and the snow pose's launch); location5 to location6; the hermit's forest lamp and
/// the tree pose to location7, its energon, location6_2's hand and wrench, location7_2's king,
/// location4's space lamp, and location8 to the Finish and the menu. A copy of the folder from
/// location4's space lamp takes a kill on the way (Mr Cap eaten in location7) through location8's
/// portal to location2_2 and into location3. The data folder as the paid block leaves it is kept in
/// the temp folder's game-tests/story-chain-location5.
/// </summary>
public class StoryChainTests
{
    /// <summary>The README's: New game to location3, its portal saved.</summary>
    private const string ToLocation3 = "wait 12\npress ButtonNewGame\nwait 15\ntap 78 392\nwait 2\ntap 78 392\nwait 2\ntap 78 392\nwait 3\ntap 233 414\nwait 12\ntap 486 425\nwait 12\ntap 424 252\nwait 9\ndrag 340 441 940 278\nwait 0.2\ntap 453 359\nwait 9.3\ntap 379 504\nwait 2\ndrag 940 478 340 241\nwait 0.2\ndrag 940 471 340 248\nwait 0.2\ntap 745 354\nwait 10\ntap 597 463\nwait 3\ntap 783 360\nwait 2\ntap 187 522\nwait 11\ntap 478 576\nwait 2\ntap 694 632\nwait 2\ntap 694 631\nwait 7\ntap 1022 578\nwait 2\ntap 862 471\nwait 10.5\ntap 585 463\nwait 14\ntap 358 442\nwait 1.5\ntap 757 439\nwait 1.5\ntap 316 360\nwait 1.5\ntap 705 360\nwait 6\ntap 555 446\nwait 0.5\ntap 740 456\nwait 0.5\ntap 957 461\nwait 3.5\ntap 1113 306\nwait 3\ntap 934 116\nwait 2\ndrag 340 241 940 478\nwait 0.2\ntap 552 357\nwait 5\ntap 759 306\nwait 15.5\ntap 899 490\nwait 4\ntap 131 207\nwait 0.5\ntap 332 203\nwait 0.5\ntap 564 201\nwait 4\ntap 1237 317\nwait 1\ntap 653 147\nwait 2\ntap 496 249\nwait 2\ntap 403 611\nwait 2\ntap 695 426\nwait 3\ntap 161 533\nwait 17.5\ntap 671 360\nwait 5\ntap 465 198\nwait 2.5\ndrag 588 510 691 210\nwait 0.2\ndrag 589 510 690 210\nwait 0.2\ndrag 591 510 688 210\nwait 0.2\ntap 548 643\nwait 30\nshow";

    /// <summary>The README's: Continue, location3 to location4's arrival.</summary>
    private const string ToLocation4 = "wait 12\npress ButtonContinue\nwait 25\ntap 964 414\nwait 10\ntap 608 423\nwait 12\ntap 46 432\nwait 12\ntap 705 414\nwait 15\ntap 855 282\nwait 8\ntap 640 234\nwait 8\npress AstralGray\nwait 2\ndrag 640 592 500 349\nwait 5\ntap 813 139\nwait 15\ntap 640 268\nwait 10\ntap 575 430\nwait 8\npress AstralGray\nwait 2\ndrag 640 592 780 349\nwait 3\ndrag 683 430 661 467\nwait 6\ntap 813 139\nwait 12\ntap 705 430\nwait 8\npress AstralGray\nwait 2\ndrag 683 430 661 467\nwait 10\ntap 813 141\nwait 60\ntap 640 360\nwait 3\ntap 640 583\nwait 90\nshow";

    /// <summary>The README's unpaid location4 commands as far as the seller's unpaid answer.</summary>
    private const string ToTheSeller = "wait 12\npress ButtonContinue\nwait 30\ntap 618 489\nwait 12\ntap 996 382\nwait 2\ntap 1055 195\nwait 8\ntap 640 657\nwait 2\nshow";

    /// <summary>Paid: the ticket, the rapper, the palm, the house, the smoke, the snow lamp plugged, the snow pose to location5.</summary>
    private const string Location4Paid = "tap 640 657\nwait 2\ntap 640 617\nwait 10\ndrag 640 200 640 500\nwait 1\ntap 1200 170\nwait 4\ntap 1200 330\nwait 4\ntap 1200 330\nwait 4\ntap 1200 330\nwait 4\ntap 1130 330\nwait 6\ntap 786 360\nwait 7\ntap 640 637\nwait 8\ntap 779 625\nwait 4\ntap 665 566\nwait 3\ntap 838 645\nwait 5\ndrag 1002 593 1002 341\nwait 4\ntap 746 84\nwait 5\ntap 600 349\nwait 5\ntap 610 430\nwait 8\ntap 123 306\nwait 9\ntap 854 451\nwait 9\nhold LeftArrow 20\ntap 220 482\nwait 6\ntap 614 509\nwait 4\npress AstralGray\nwait 2\ndrag 834 328 726 141\nwait 3\ndrag 705 328 662 402\nwait 4\ntap 964 360\nwait 50\nshow";

    /// <summary>The README's location5 commands: Continue, the shaman, the crystal, the cave, the tech lamp, to location6.</summary>
    private const string Location5 = "wait 12\npress ButtonContinue\nwait 20\ntap 1203 264\nwait 5\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\nwait 1\ntap 975 544\nwait 18\ntap 619 400\nwait 12\ndrag 1200 400 200 400\nwait 1\ndrag 1200 400 200 400\nwait 1\ndrag 1200 400 200 400\nwait 1\ndrag 1200 400 200 400\nwait 1\ndrag 1200 400 200 400\nwait 1\ndrag 1200 400 200 400\nwait 1\ndrag 1200 400 200 400\nwait 1\nwait 1\ntap 847 299\nwait 35\ndrag 1000 400 400 400\nwait 2\ntap 1174 60\nwait 6\ntap 204 506\nwait 15\ndrag 300 400 900 400\nwait 2\ntap 381 60\nwait 5\ntap 651 510\nwait 15\ntap 791 473\nwait 15\ntap 791 473\nwait 15\ntap 176 473\nwait 10.2\ntap 640 336\nwait 0.93\nwait 0.5\ntap 640 336\nwait 0.43\ntap 640 336\nwait 0.93\ntap 640 336\nwait 0.93\ntap 640 336\nwait 0.93\ntap 640 336\nwait 0.93\ntap 640 336\nwait 0.93\nwait 5\nwait 40\ntap 194 216\nwait 5\ntap 1072 396\nwait 35\ntap 856 360\nwait 10\ndrag 300 400 1000 400\nwait 1\ntap 476 396\nwait 1\ntap 476 396\nwait 1\ntap 620 396\nwait 1\ntap 620 396\nwait 1\ntap 620 396\nwait 1\ntap 620 396\nwait 1\ntap 620 396\nwait 1\ntap 620 396\nwait 1\ntap 620 396\nwait 1\nwait 7\ntap 368 432\nwait 15\ntap 784 468\nwait 12\ndrag 300 400 1100 400\nwait 1\ndrag 300 400 900 400\nwait 1\ntap 576 540\nwait 12\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\nwait 1\ndrag 1100 400 300 400\nwait 2\ntap 847 395\nwait 50\ntap 338 466\nwait 8\ntap 338 466\nwait 8\npress AstralGray\nwait 3\ndrag 710 178 702 271\nwait 8\ntap 941 70\nwait 30\nshow";

    /// <summary>Location6: the hermit's forest lamp lighting the tree lamp in the cab.</summary>
    private const string Location6 = "wait 12\npress ButtonContinue\nwait 20\nshow\ntap 1180 144\nwait 6\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\nwait 1\ntap 645 651\nwait 60\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\nwait 1\ntap 495 50\nwait 50\ntap 262 414\nwait 10\nshow";

    /// <summary>
    /// Location6, then the tree pose to location7, played by Location7PlayTests' commands to the
    /// energon and out by the tech pose to location6_2, but with Mr Cap left for later: his help's
    /// tap gives way to a drag that brings the view where his help's camera would have left it.
    /// </summary>
    private static readonly string Location6And7 = Location6 + "\n" + Location7PlayTests.Commands.Trim().Replace("tap 963 605\nwait 12\n", "wait 12\ndrag 700 400 377 317\nwait 1\n") + "\nshow";

    /// <summary>Location6_2: the energon for the hermit's hand, the nerd roared off and his wrench taken, the energon won back and the hermit hit; the tree pose to location7_2, the energon given to the king (the spikes go), the party pose to location4, the hand for the shaman's space lamp, back into the elevator.</summary>
    private const string Location6_2To4 = "wait 12\npress ButtonContinue\nwait 30\ntap 1180 144\nwait 6\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ntap 677 651\nwait 70\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 684 400 100 400\nwait 1\ntap 640 558\nwait 40\ntap 640 630\nwait 15\ntap 532 414\nwait 10\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\nwait 1\ntap 640 330\nwait 60\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\nwait 1\ntap 840 630\nwait 75\ntap 567 433\nwait 30\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\nwait 1\ndrag 640 300 640 500\nwait 1\ntap 574 109\nwait 90\npress AstralGray\nwait 3\ndrag 827 144 805 391\nwait 3\ndrag 714 209 706 307\nwait 3\ndrag 714 209 706 307\nwait 16\ntap 802 198\nwait 40\ntap 927 224\nwait 3\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 892 136\nwait 2\ntap 904 259\nwait 15\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\nwait 1\ntap 698 252\nwait 30\nwait 6.7\npress AstralGray\nwait 2\ndrag 820 360 730 204\nwait 5.5\ntap 928 215\nwait 20.5\ntap 996 382\ntap 1200 138\nwait 4\ntap 1200 213\nwait 4\ntap 1200 342\nwait 4\ntap 1200 352\nwait 4\ntap 1200 355\nwait 4\ntap 1048 355\nwait 6\ntap 940 483\nwait 6\ndrag 1000 576 1000 324\nwait 2.5\ntap 741 98\nwait 2.9\ntap 600 349\nwait 1.5\ntap 747 172\nwait 6\ntap 854 419\nwait 13.1\ntap 943 371\nwait 12.1\ntap 375 333\nwait 7.2\ntap 113 295\nwait 5.1\ntap 300 272\nwait 4\ntap 300 353\nwait 4\ntap 300 384\nwait 4\ntap 300 570\nwait 4\ntap 300 570\nwait 4\ntap 300 492\nwait 4\ntap 300 444\nwait 4\ntap 300 422\nwait 4\ntap 300 413\nwait 4\ntap 300 408\nwait 4\ntap 300 407\nwait 6\ntap 308 520\nwait 10\nshow";

    /// <summary>Location4's elevator: the space lamp's bubble to location8, past the guard and the judging queue, the amulet, up the ray to the Finish.</summary>
    private const string Location8 = "wait 12\npress ButtonContinue\nwait 30\ntap 456 597\nwait 30\ntap 737 200\nwait 8\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 750 200\nwait 3\ntap 305 683\nwait 14\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\nwait 20\nshow\ntap 28 200\nwait 10\nshow\ntap 894 562\nwait 25\nshow\ntap 640 575\nwait 10\nshow";

    /// <summary>location6's second visit, where the story brings Pip back before the energon: on location7's first part as Location6And7 plays it as far as the spiky plant eaten (its spike), back into the cab, the tech pose to location6, the fruit for the worm's electric plug and the two nerds shocked (the first takes the spike, the second gives it back).</summary>
    private const string SecondVisitOfLocation6 = "drag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\nwait 1\ntap 1053 263\nwait 100\npress AstralGray\nwait 2\ndrag 690 360 665 317\nwait 3\ndrag 820 360 730 204\nwait 6\ntap 941 207\nwait 40\ntap 1180 144\nwait 6\ndrag 100 400 1100 400\nwait 1\ntap 675 510\nwait 30\ndrag 1100 400 100 400\nwait 1\ntap 504 324\nwait 20\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ntap 372 468\nwait 25\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ntap 326 468\nwait 30\nshow";

    /// <summary>A kill on the way, from location4's elevator with the space lamp: the tree pose to location7, out, Mr Cap eaten (a spike), back in, the space lamp's bubble to location8, the judging queue, and the aura's hell through the portal to location2_2.</summary>
    private const string MrCapEatenToLocation2_2 = "wait 12\npress ButtonContinue\nwait 30\npress AstralGray\nwait 2\ndrag 768 328 693 458\nwait 3\ndrag 668 328 593 371\nwait 6\ntap 941 209\nwait 40\ntap 1072 317\nwait 5\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\ndrag 1100 400 100 400\nwait 1\nwait 1\ntap 538 403\nwait 20\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\nwait 20\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\ndrag 100 400 1100 400\nwait 1\nwait 1\ntap 970 252\nwait 10\ntap 208 425\nwait 40\ntap 737 200\nwait 8\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 1100 200\nwait 3\ntap 750 200\nwait 3\ntap 305 683\nwait 14\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\ntap 1100 200\nwait 5\nwait 20\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\ntap 942 324\nwait 5\nwait 20\ntap 460 480\nwait 60\nshow";

    /// <summary>Location2_2 by Continue: the eye's jump bubble and the portal's bubble during the ride, into location3.</summary>
    private const string Location2_2 = "wait 10\npress ButtonContinue\nwait 16\nwait 1\ntap 875 324\nwait 9\ntap 554 504\nwait 30\nshow";

    /// <summary>Starts the program anew on the folder and types the block; returns what its last show printed.</summary>
    private static string Play(string folder, string block)
    {
        TestWorld.Restart(folder);
        return Type(block);
    }

    private static string Type(string block)
    {
        string shown = "";
        foreach (string line in block.Split('\n'))
        {
            if (line.StartsWith("# "))
            {
                continue;
            }
            string printed = Program.Run(line);
            if (line == "show")
            {
                shown = printed;
            }
            else
            {
                Assert.Equal("", printed);
            }
        }
        Assert.Empty(Simulation.Exceptions);
        return shown;
    }

    private static bool Has(InventoryController.InventoryItem.ItemTypes item)
    {
        return InventoryController.Instance.HasItem(item);
    }

    [Fact]
    public void FromNewGamePastTheSellerToTheFinishAndWithAKillThroughLocation2_2IntoLocation3()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        Assert.Contains("Pip at (-3.16, -2.21)", Play(folder, ToLocation3));
        Assert.StartsWith("scene location4", Play(folder, ToLocation4));

        string seller = Play(folder, ToTheSeller);
        Assert.Contains("Pip at (-31.39, -6.50)", seller);
        Assert.True(Has(InventoryController.InventoryItem.ItemTypes.Flowers));
        Assert.False(Has(InventoryController.InventoryItem.ItemTypes.Ticket));

        UnityPurchasing.Paid = true;
        string arrival = Type(Location4Paid);
        Assert.StartsWith("scene location5", arrival);
        Assert.Contains("Pip at (9.00, 0.00)", arrival);
        Assert.False(Has(InventoryController.InventoryItem.ItemTypes.Flowers) || Has(InventoryController.InventoryItem.ItemTypes.LampSnow));
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.PASS_BILLETER) >= 0);
        Assert.Equal(1, PlayerPrefs.GetInt(AchivementsManager.AchivementTypes.STRANGE_THINGS_SMOKER.ToString(), 0));
        Keep(folder, Path.Combine(Path.GetTempPath(), "game-tests", "story-chain-location5"));

        string location6 = Play(folder, Location5);
        Assert.StartsWith("scene location6", location6);
        Assert.Contains("Pip at (49.50, -3.90)", location6);

        string secondVisit = folder + "-location6";
        Keep(folder, secondVisit);
        // The detour starts where location7's bug eyes follow the eaten spiky plant.
        Play(secondVisit, Location6And7.Substring(0, Location6And7.IndexOf("\ntap 256 120")) + "\n" + SecondVisitOfLocation6);
        Assert.StartsWith("scene location6", Program.Show());
        Assert.True(Has(InventoryController.InventoryItem.ItemTypes.Electrug) && !Has(InventoryController.InventoryItem.ItemTypes.Fruit));
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.KILL_GOMER) >= 0 && WorldEvents.Instance.HasEvent(WorldEventsList.KILL_GOP1) >= 0);

        string location6_2 = Play(folder, Location6And7);
        Assert.StartsWith("scene location6_2", location6_2);
        Assert.True(Has(InventoryController.InventoryItem.ItemTypes.Energon) && WorldEvents.Instance.HasEvent(WorldEventsList.STEAL_ENERGON) >= 0);

        string location4 = Play(folder, Location6_2To4);
        Assert.StartsWith("scene location4", location4);
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.HAS_SPACELAMP) >= 0);
        Assert.Equal(0, Pip.Instance.SpikesCount);
        string killRun = folder + "-kill";
        Keep(folder, killRun);

        Assert.StartsWith("scene Finish", Play(folder, Location8));
        string menu = Type("wait 80\nshow");
        Assert.StartsWith("scene MainMenu", menu);
        Assert.Contains("ButtonNewGame [button]", menu);
        Assert.Contains("ButtonLoad [button]", menu);

        string cave = Play(killRun, MrCapEatenToLocation2_2);
        Assert.StartsWith("scene location2_2", cave);
        Assert.True(WorldEvents.Instance.HasEvent(WorldEventsList.KILL_MRCAP) >= 0);
        Assert.StartsWith("scene location3", Play(killRun, Location2_2));
    }

    /// <summary>A copy of the data folder as it is now, for a reader's own run of the blocks after it.</summary>
    private static void Keep(string folder, string copy)
    {
        if (Directory.Exists(copy))
        {
            Directory.Delete(copy, true);
        }
        foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(copy, Path.GetRelativePath(folder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}
