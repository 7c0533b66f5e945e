/*
 * Tests the game's online services in a world where sign-in and cloud saves fail and the store
 * stays unpaid. Three helpers each start a fresh world and bring it to the point a test needs:
 * MenuOnline to the main menu, SellerAsking to location4's seller, and Rate to the tunnel's
 * rate-me stars. Tests then act through the managers or typed commands and read back PlayerPrefs,
 * connection and save states, recorded analytics events, open popups and opened URLs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Achievements, Google Play sign-in and cloud saves, buying the ticket, analytics and rate-me.
/// Google Play never signs in here, cloud saves are unavailable and the store answers
/// unpaid unless the test pays.
/// </summary>
public class ServicesTests
{
    [Fact]
    public void AnAchievementIsRecordedAndReportedToGooglePlayOnce()
    {
        MenuOnline();
        int reports = 0;
        // The counting handler is removed in finally, so a failing step cannot leave it attached
        // to the static event.
        Action<GP_AchievementResult> count = result => reports++;
        GooglePlayManager.ActionAchievementUpdated += count;
        try
        {
            AchivementsManager.Instance.AddAchivement(AchivementsManager.AchivementTypes.GHOST_COLLECTOR);
            // A second of simulated time passes before the report count is read.
            Simulation.RunSeconds(1);
        }
        finally
        {
            GooglePlayManager.ActionAchievementUpdated -= count;
        }

        Assert.Equal(Depo.StoreTypes.GooglePlay, Depo.StoreType);
        Assert.Equal(1, PlayerPrefs.GetInt("GHOST_COLLECTOR", 0));
        Assert.True(AchivementsManager.Instance.HasAchivement(AchivementsManager.AchivementTypes.GHOST_COLLECTOR));
        Assert.False(AchivementsManager.Instance.HasAchivement(AchivementsManager.AchivementTypes.HOLY_GURU));
        // Exactly one report is expected for the single added achievement, and its PlayerPrefs key
        // holds 1.
        Assert.Equal(1, reports);
    }

    [Fact]
    public void SigningInFromTheMenuEndsDisconnected()
    {
        MainMenuStart menu = MenuOnline();

        // The press must print nothing. The three seconds after it let the sign-in attempt end.
        Assert.Equal("", Program.Run("press GPButton"));
        Simulation.RunSeconds(3);

        // Sign-in fails, yet the connect-on-start preference is still set to 1, the saves image
        // turns gray, and no exception is logged.
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
        Assert.Equal(1, PlayerPrefs.GetInt("GooglePlayConnectOnStart", 0));
        Assert.Equal(Color.gray, menu.GPButtonCtrl.GoogleSavesImage.color);
        Assert.Empty(Simulation.Exceptions);
    }

    [Fact]
    public void CloudSavesAreUnavailableAndTheLocalSaveStays()
    {
        MenuOnline();
        Simulation.LoadScene("location1");
        // Globals.Instance is checked for null first because the scene may not have created it
        // yet.
        TestWorld.RunUntil(() => Globals.Instance != null && Globals.Instance.AllLoaded, 30, "location1 loaded");
        SaveManager.Instance.Save(0);
        Simulation.RunSeconds(1);
        string blob = SaveManager.Instance.GetBranchSaveFolder(0) + "blob.sav";
        // The bytes kept from before the cloud calls prove that neither the failed save nor the
        // sync changed the local blob.
        byte[] before = File.ReadAllBytes(blob);

        GP_SpanshotLoadResult saved = null;
        // The result stays null if the event never fires, which the NotNull assertion then
        // catches.
        Action<GP_SpanshotLoadResult> keep = result => saved = result;
        GooglePlaySavedGamesManager.ActionGameSaveResult += keep;
        bool synced = false;
        try
        {
            SaveManager.Instance.SaveAutoToCloud();
            Simulation.RunSeconds(1);
            // The sync callback is still expected to run even though the save failed, and
            // GoogleSavesState ends at error.
            SaveManager.Instance.SyncWithGoogleSaves(() => synced = true);
            Simulation.RunSeconds(1);
        }
        finally
        {
            GooglePlaySavedGamesManager.ActionGameSaveResult -= keep;
        }

        Assert.NotNull(saved);
        Assert.False(saved.IsSucceeded);
        Assert.True(synced);
        Assert.Equal(GooglePlayKarma.GoogleSavesStates.error, GooglePlayKarma.Instance.GoogleSavesState);
        Assert.Equal(before, File.ReadAllBytes(blob));
    }

    [Fact]
    public void OfflineTheSellerAsksAndBuyingNeedsTheInternet()
    {
        SO_loc4_Billeter seller = SellerAsking();
        // NotReachable is set only after the seller is asking. Purchase then must open the connect
        // popup, add no ticket and send no buy-ticket event.
        Simulation.SetInternetReachability(NetworkReachability.NotReachable);

        Assert.Contains(Analytics.SentEvents, e => e.Name == AnalyticsEvents.EVENT_BILLETER_APPEAR);
        seller.Purchase();
        Simulation.RunSeconds(1);

        Assert.Contains(AndroidPopUpBase.OpenPopups, p => p.Message == "Please connect to the Internet to continue.");
        Assert.False(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Ticket));
        Assert.DoesNotContain(Analytics.SentEvents, e => e.Name == AnalyticsEvents.EVENT_BUY_TICKET);
    }

    [Fact]
    public void TheMenuStartSendsGameStartWithThePlatform()
    {
        TestWorld.Start();
        // The wait ends at the first GameStart event. Single then requires it to be the only one,
        // with Platform equal to "Linux".
        TestWorld.RunUntil(() => Analytics.SentEvents.Any(e => e.Name == AnalyticsEvents.EVENT_GAME_START), 20, "the GameStart event");

        Analytics.SentEvent start = Analytics.SentEvents.Single(e => e.Name == AnalyticsEvents.EVENT_GAME_START);
        Assert.Equal("Linux", start.Data["Platform"]);
    }

    [Fact]
    public void RatingAboveThreeOpensTheStorePage()
    {
        // Single and Empty work here because each Rate call starts a fresh world. Five stars open
        // exactly one store page, and two stars then open none.
        Rate(5);
        Assert.Equal(5, Analytics.SentEvents.Single(e => e.Name == AnalyticsEvents.EVENT_RATEME).Data["stars"]);
        Assert.Equal(new[] { "market://details?id=com.ralrorel.karmaincarnation1" }, Simulation.OpenedUrls);

        Rate(2);
        Assert.Equal(2, Analytics.SentEvents.Single(e => e.Name == AnalyticsEvents.EVENT_RATEME).Data["stars"]);
        Assert.Empty(Simulation.OpenedUrls);
    }

    /// <summary>
    /// The main menu online: it makes GooglePlayKarma; returns once its buttons show.
    /// </summary>
    private static MainMenuStart MenuOnline()
    {
        TestWorld.Start();
        MainMenuStart menu = UnityEngine.Object.FindObjectOfType<MainMenuStart>();
        // Waits until GooglePlayKarma exists and the credits button is active, then lets two more
        // seconds pass.
        TestWorld.RunUntil(() => GooglePlayKarma.Instance != null && menu.ButtonCredits.activeSelf, 20, "the menu's buttons");
        Simulation.RunSeconds(2);
        return menu;
    }

    /// <summary>
    /// location4 entered afresh offline, Pip past the money mark: the seller appears and asks for
    /// money. (Purchase is what its purchase bubble's click calls.)
    /// </summary>
    private static SO_loc4_Billeter SellerAsking()
    {
        TestWorld.Start();
        // Purchased is reset before the scene loads. Pip is placed at x = -31 on the floor, and
        // the wait ends when the seller is in Money with its purchase bubble enabled.
        Depo.Purchased = false;
        Simulation.LoadScene("location4");
        Pip.Instance.PlacePip(-31f, Location4Play.FloorY, Directions.RIGHT);
        SO_loc4_Billeter seller = UnityEngine.Object.FindObjectOfType<SO_loc4_Billeter>();
        TestWorld.RunUntil(() => seller.State == SO_loc4_Billeter.States.Money && seller.PurchaseCB.Enabled, 20, "the seller asking");
        return seller;
    }

    /// <summary>
    /// A fresh tunnel: its first cutscene shows the rate-me; the player taps the star of that count.
    /// </summary>
    private static void Rate(int stars)
    {
        TestWorld.Start();
        Simulation.LoadScene("location_tonnel");
        SO_com_RateMe rateMe = UnityEngine.Object.FindObjectOfType<SO_com_RateMe>();
        TestWorld.RunUntil(() => rateMe.ClickStars.All(s => s.activeSelf), 40, "the stars");
        // ClickStars is zero-based, so a rating of 5 taps ClickStars[4]. That star must be
        // inactive a second later.
        Tap(rateMe.ClickStars[stars - 1]);
        Simulation.RunSeconds(1);
        Assert.False(rateMe.ClickStars[stars - 1].activeSelf);
    }

    private static void Tap(GameObject target)
    {
        // The screen point is written with the invariant culture, so a locale's decimal comma
        // cannot break the tap command's two numbers.
        Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
        Program.Run("tap " + point.x.ToString(CultureInfo.InvariantCulture) + " " + point.y.ToString(CultureInfo.InvariantCulture));
    }
}
