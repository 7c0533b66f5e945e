/*
 * Logs into Game Center on Apple store builds and records achievements both locally and on the
 * current store's service. Instance creates a host GameObject if none exists, and enabling it
 * triggers the login. Unlocks are stored as PlayerPrefs keys named after the enum value, then
 * routed by Depo.StoreType to Steam, the Social API, or Google Play.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class AchivementsManager : MonoBehaviour
{
    public static AchivementsManager _instance;
    private bool _loginGC;

    public static AchivementsManager Instance
    { 
        get
        { 
            // Accessing Instance before any scene object exists creates a new GameObject, so this
            // getter never returns null.
            if (_instance == null)
                _instance = new GameObject("AchivementsManager").AddComponent<AchivementsManager>();
            return _instance;
        } 
    }

    private void OnDestroy()
    {
        // Only the current instance clears the static field, so destroying a second copy leaves
        // the live one registered.
        if (_instance == this)
            _instance = null;
    }

    private void OnEnable()
    {
        Debug.Log("ENGINE= Achivements init");

        Init();
    }

    public void Init()
    {
        // Only MacStore and AppStore log in here, and other store types do nothing.
        switch (Depo.StoreType)
        {
            case Depo.StoreTypes.MacStore:
            case Depo.StoreTypes.AppStore:
                LoginGameCentre();
                break;
        }
    }

    private void LoginGameCentre()
    {
        if (_loginGC)
            return;

        // The flag is set before authentication is attempted, so a failed login is not retried by
        // this instance.
        _loginGC = true;
        Debug.Log("Login game center");

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
                var userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);

                // Descriptions and achievements load only to log what the service returned, and
                // the results are not stored.
                Social.LoadAchievementDescriptions((descriptions) =>
                {
                    if (descriptions.Length > 0)
                    {
                        Debug.Log("Got " + descriptions.Length + " achievement descriptions");
                        string text = "Achievement Descriptions:\n";
                        foreach (IAchievementDescription i in descriptions)
                            text += "\t" + i.id + " " + i.title + " " + i.unachievedDescription + "\n";
                        Debug.Log(text);
                    }
                    else
                        Debug.Log("Failed to load achievement descriptions");
                });

                Social.LoadAchievements(achievements => {
                    if (achievements.Length > 0)
                    {
                        Debug.Log("Got " + achievements.Length + " achievements");
                    }
                    else
                        Debug.Log("Error: no achievements found");
                });

                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            }
            else
                Debug.Log("Authentication failed");
        });
    }

    public bool HasAchivement(AchivementTypes achivementType)
    {
        // Any stored value counts, because only the key's presence is checked, not the 1 written
        // by AddAchivement.
        return PlayerPrefs.HasKey(achivementType.ToString());
    }

    public void AddAchivement(AchivementTypes achivementType)
    {
        // The local record is written before platform reporting, so HasAchivement turns true even
        // if the report later fails.
        PlayerPrefs.SetInt(achivementType.ToString(), 1);
        switch (Depo.StoreType)
        {
            case Depo.StoreTypes.Steam:
                AddSteamAchivement(achivementType);
                break;

            case Depo.StoreTypes.AppStore:
            case Depo.StoreTypes.MacStore:
            // XboxLive also goes through the Social API path.
            case Depo.StoreTypes.XboxLive:
                AddGameCentreAchivement(achivementType);
                break;

            case Depo.StoreTypes.WindowsStore:
                Debug.LogError("Windows store achivement not implemented");
                break;

            case Depo.StoreTypes.GooglePlay:
                AddGooglePlayAchivement(achivementType);
                break;

        }
    }

    public enum AchivementTypes
    {
        ASTRAL_EXPLORER,
        STRANGE_THINGS_SMOKER,
        ASTRAL_NINJA,
        GHOST_COLLECTOR,
        MERCIFUL_INVADER,
        HOLY_GURU,
        EVIL_GURU
    }

    private void AddSteamAchivement(AchivementTypes achivementType)
    {}

    private void AddGameCentreAchivement(AchivementTypes achivementType)
    {
        Debug.Log("Try add achivement 1::" + achivementType);

        // Reporting needs an authenticated local user, and otherwise it logs and returns without
        // retrying.
        if (Social.localUser == null || !Social.localUser.authenticated)
        {
            Debug.LogError("Game Centre is not authenticated");
            return;
        }

        Debug.Log("Try add achivement 2");
        // The ID is built from the enum's numeric value, so GHOST_COLLECTOR (index 3) becomes
        // "ACHIEVEMENT_3".
        var achivementId = "ACHIEVEMENT_" + (int)achivementType;
        // 100.0 reports the achievement as fully complete.
        Social.ReportProgress(achivementId, 100.0, success =>
        {
            if (success)
                Debug.Log("Successfully reported progress::" + achivementId);
            else
                Debug.Log("Failed to report progress::" + achivementId);
        });
    }

    private void AddGooglePlayAchivement(AchivementTypes achivementType)
    {
        // Google Play receives the raw enum index, so the order of the enum values must match what
        // GooglePlayKarma expects.
        GooglePlayKarma.Instance.reportAchievement((int)achivementType);
    }
}
