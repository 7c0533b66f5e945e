// Stand-in for Stan's Assets' GooglePlayManager: achievements, accounts and tokens.
// Google Play never signs in here, so there are no achievements and no token. LoadAchievements,
// UnlockAchievement and RevealAchievement report failure on the next frame (a coroutine on the
// manager's object) through ActionAchievementsLoaded / ActionAchievementUpdated.
// RetrieveDeviceGoogleAccounts reports, on the next frame, the machine's Google accounts: none.
// LoadToken never loads a token (ActionOAuthTokenLoaded is not raised); the UI calls only log.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    private const string NotConnected = "Google Play is not connected (no network)";

    private readonly List<GPAchievement> _achievements = new List<GPAchievement>();
    private readonly List<string> _deviceGoogleAccountList = new List<string>();

    public static event Action<GooglePlayResult> ActionAchievementsLoaded;

    public static event Action<GP_AchievementResult> ActionAchievementUpdated;

    public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;

    public static event Action<string> ActionOAuthTokenLoaded;

    public List<GPAchievement> Achievements
    {
        get { return _achievements; }
    }

    public List<string> deviceGoogleAccountList
    {
        get { return _deviceGoogleAccountList; }
    }

    public string loadedAuthToken
    {
        get { return null; }
    }

    public void LoadAchievements()
    {
        StartCoroutine(NextFrame(delegate
        {
            if (ActionAchievementsLoaded != null)
            {
                ActionAchievementsLoaded(new GooglePlayResult(false, NotConnected));
            }
        }));
    }

    public void UnlockAchievement(string achievementId)
    {
        Debug.Log("GooglePlayManager: unlock " + achievementId + ": " + NotConnected);
        RaiseAchievementFailed();
    }

    public void RevealAchievement(string achievementId)
    {
        Debug.Log("GooglePlayManager: reveal " + achievementId + ": " + NotConnected);
        RaiseAchievementFailed();
    }

    public void RetrieveDeviceGoogleAccounts()
    {
        StartCoroutine(NextFrame(delegate
        {
            if (ActionAvailableDeviceAccountsLoaded != null)
            {
                ActionAvailableDeviceAccountsLoaded(_deviceGoogleAccountList);
            }
        }));
    }

    public void LoadToken()
    {
        Debug.Log("GooglePlayManager: token not loaded: " + NotConnected);
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("GooglePlayManager: achievements UI not shown: " + NotConnected);
    }

    public void ShowRequestsAccepDialog()
    {
        Debug.Log("GooglePlayManager: requests dialog not shown: " + NotConnected);
    }

    private void RaiseAchievementFailed()
    {
        StartCoroutine(NextFrame(delegate
        {
            if (ActionAchievementUpdated != null)
            {
                ActionAchievementUpdated(new GP_AchievementResult(false, NotConnected));
            }
        }));
    }

    private static IEnumerator NextFrame(Action raise)
    {
        yield return null;
        raise();
    }
}
