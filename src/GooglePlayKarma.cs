/*
 * Bridges the game to Google Play sign-in, achievements and cloud saved games. A single instance,
 * set in Start and kept across scenes, subscribes to the plugin's connection, achievement and
 * saved-game events. It exposes state enums that other code can poll while loads are in flight. A
 * branch save writes a snapshot whose description is the level name and a timestamp joined by '&',
 * and loading a snapshot reads that level name back to load its scene. The preference
 * GooglePlayConnectOnStart, written here and by the button controller, decides whether Start
 * connects automatically.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GooglePlayKarma : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it stays null until the first Start runs.
    /// </summary>
    public static GooglePlayKarma Instance;

    private GoogleSavesStates _googleSavesState = GoogleSavesStates.none;
    public GoogleSavesStates GoogleSavesState { get { return _googleSavesState; } protected set { _googleSavesState = value; } }

    private GoogleAchievementsStates _googleAchievementsState = GoogleAchievementsStates.none;
    public GoogleAchievementsStates GoogleAchievementsState { get { return _googleAchievementsState; } protected set { _googleAchievementsState = value; } }

    private int _loadActionsCount = 0;
    /// <summary>
    /// Incremented once per snapshot load result, whether it succeeded or failed.
    /// </summary>
    public int LoadActionsCount { get { return _loadActionsCount; } set { _loadActionsCount = value; } }

    /// <summary>
    /// Month/day/year with a 24-hour hour that has no leading zero, used for the timestamp part of
    /// snapshot descriptions.
    /// </summary>
    public const string TimeStampFormat = "MM/dd/yyyy H:mm:ss";

    public List<GP_SpanshotLoadResult> Loads = new List<GP_SpanshotLoadResult>();

    public enum GoogleSavesStates
    {
        none, loading, empty, hassaves, error
    }

    public enum GoogleAchievementsStates
    {
        none, loading, loaded, error
    }

    /// <summary>
    /// Indexed by reportAchievement, so valid achievement ids are 0 to 6, in this order.
    /// </summary>
    string[] GooglePlayAchivements = new string[] { 
    "achievement_astral_explorer", 
    "achievement_strange_things_smoker", 
    "achievement_astral_ninja", 
    "achievement_ghost_collector", 
    "achievement_merciful_invader", 
    "achievement_holy_guru", 
    "achievement_evil_guru" 
    };

    /// <summary>
    /// Bytes of the last successfully loaded snapshot. A failed load leaves the previous value in
    /// place.
    /// </summary>
    public byte[] CurrentLoad;

    // Use this for initialization
    void Start()
    {
        Debug.Log("ENGINE= Start Google Play Controller");

        Instance = this;

        // Defaults to 1, so a first launch connects. A NotSignedInException result or a manual
        // disconnect stores 0 and stops later automatic connects.
        if (PlayerPrefs.GetInt("GooglePlayConnectOnStart", 1) == 1)
            GooglePlayConnection.Instance.Connect();

        // Keeps the object and its subscriptions alive across scene loads, including the scene
        // load that ActionGameSaveLoaded starts.
        DontDestroyOnLoad(gameObject);

        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
        GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;
        GooglePlayManager.ActionAchievementsLoaded += OnAchievmnetsLoadedInfoListner;

        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
        GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;

        // If the connection already exists, the connected event has already fired, so the handler
        // is called directly.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }

        Debug.Log("ENGINE= Google Play Controller State::" + GooglePlayConnection.State);
    }


    void OnDestroy()
    {
        // Each group is unsubscribed only while its publisher is not yet destroyed.
        if (!GooglePlayConnection.IsDestroyed)
        {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }

        if (!GooglePlayManager.IsDestroyed)
        {
            GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
            GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
            GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;
            GooglePlayManager.ActionAchievementsLoaded -= OnAchievmnetsLoadedInfoListner;
        }

        if (!GooglePlaySavedGamesManager.IsDestroyed)
        {
            GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
        }

        Instance = null;
    }

    private void GetAccs()
    {
        GooglePlayManager.Instance.RetrieveDeviceGoogleAccounts();
    }

    private void RetrieveToken()
    {
        GooglePlayManager.Instance.LoadToken();
    }

    private void showAchievementsUI()
    {
        GooglePlayManager.Instance.ShowAchievementsUI();
        SA_StatusBar.text = "Showing Achievements UI";
    }

    public void loadAchievements()
    {
        GoogleAchievementsState = GoogleAchievementsStates.loading;

        // Subscribed on each call. OnAchievementsLoaded removes itself when the result arrives.
        GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;
        GooglePlayManager.Instance.LoadAchievements();

        SA_StatusBar.text = "Loading Achievements Data...";
    }

    public void reportAchievement(int achivementId)
    {
        // An id outside 0 to 6 throws IndexOutOfRangeException before any request is sent.
        GooglePlayManager.Instance.UnlockAchievement(GooglePlayAchivements[achivementId]);
        SA_StatusBar.text = "Reporting achievement_prime...";
    }

    private void revealAchievement()
    {
        GooglePlayManager.Instance.RevealAchievement("achievement_hidden_achievement_example");
        SA_StatusBar.text = "Revealing achievement_humble...";
    }

    private void OpenInbox()
    {
        GooglePlayManager.Instance.ShowRequestsAccepDialog();
    }

    public void clearDefaultAccount()
    {
        GooglePlusAPI.Instance.ClearDefaultAccount();
    }

    void OnAchievmnetsLoadedInfoListner(GooglePlayResult res)
    {

    }

    void OnAchievementsLoaded(GooglePlayResult result)
    {
        // Unsubscribes first, so the handler runs once for the loadAchievements call that added
        // it.
        GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;

        if (result.IsSucceeded)
        {
            GoogleAchievementsState = GoogleAchievementsStates.loaded;
            foreach (GPAchievement ach in GooglePlayManager.Instance.Achievements)
            {
                Debug.Log(ach.Id);
                Debug.Log(ach.Name);
                Debug.Log(ach.Description);
                Debug.Log(ach.Type);
                Debug.Log(ach.State);
                Debug.Log(ach.CurrentSteps);
                Debug.Log(ach.TotalSteps);
            }

            SA_StatusBar.text = "Total Achievement: " + GooglePlayManager.Instance.Achievements.Count;
            AN_PoupsProxy.showMessage("Achievments Loaded", "Total Achievements: " + GooglePlayManager.Instance.Achievements.Count, AndroidDialogTheme.THEME_HOLO_DARK);
        }
        else
        {
            GoogleAchievementsState = GoogleAchievementsStates.error;

            SA_StatusBar.text = result.Message;
            AN_PoupsProxy.showMessage("Achievments Loaded error: ", result.Message, AndroidDialogTheme.THEME_HOLO_DARK);
        }
    }

    void OnAchievementUpdated(GP_AchievementResult result)
    {
    }

    private void OnPlayerDisconnected()
    {
        Debug.Log("ENGINE= Google Play Services Disconnected");
        SA_StatusBar.text = "Player Disconnected";


    }

    private void OnPlayerConnected()
    {
        Debug.Log("ENGINE= Google Play Services Connected");
        SA_StatusBar.text = "Player Connected";


    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("Connected!");
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code);
            // Only this failure code clears the preference. Other failures keep it, so the next
            // launch tries again.
            if (result.code == GP_ConnectionResultCode.NotSignedInException)
                PlayerPrefs.SetInt("GooglePlayConnectOnStart", 0);
        }

        SA_StatusBar.text = "ConnectionResul:  " + result.code;
    }

    void ActionAvailableDeviceAccountsLoaded(List<string> accounts)
    {
        string ss = "Device contains following google accounts:\n";
        // Builds the text from the manager's stored account list, not from the accounts argument.
        foreach (string e in GooglePlayManager.Instance.deviceGoogleAccountList)
        {
            ss += e + "\n";
        }

        AndroidDialog d = AndroidDialog.Create("Accounts Loaded", ss, "Sign With Fitst one", "Do Nothing");
        d.ActionComplete += SighDialogComplete;


    }

    void SighDialogComplete(AndroidDialogResult res)
    {
        if (res == AndroidDialogResult.YES)
        {
            // Choosing YES signs in with the first account in that list.
            GooglePlayConnection.Instance.Connect(GooglePlayManager.Instance.deviceGoogleAccountList[0]);
        }

    }

    void ActionOAuthTokenLoaded(string token)
    {
        AN_PoupsProxy.showMessage("Token Loaded", GooglePlayManager.Instance.loadedAuthToken, AndroidDialogTheme.THEME_HOLO_DARK);
    }

    //---SAVED GAMES---

    public void Disconnect()
    {
        GooglePlayConnection.Instance.Disconnect();
    }  

    public void Connect()
    {
        GooglePlayConnection.Instance.Connect();
    }

    public void GoogleSave(string saveName, byte[] blob)
    {
        Debug.Log("GOOGLE= New  Game Save Requested, Creating new save..");
        StartCoroutine(MakeScreenshotAndSaveGameData(saveName, blob));
    }

    /// <summary>
    /// Unlike GoogleSave, this does not capture the screen. It uses the branch's stored screenshot
    /// and last level, so a later load can reopen that level.
    /// </summary>
    public void GetSaveAndSendToCloud(string saveName, byte[] blob, int id)
    {
        Debug.Log("GOOGLE= 2New  Game Save Requested, Creating new save..::" + saveName + "::" + blob.Length + "::" +id);
        // The level name comes from the world data of the branch given by id.
        var wData = SaveManager.Instance.LoadBranchWorldData(id);
        StartCoroutine(GetScreenshotAndSaveGameData(saveName, blob, id, wData.LastLevel));
    }

    public void LoadSavedGames()
    {
        Debug.Log("ENGINE= load saves from google cloud");

        // One-shot subscription that ActionAvailableGameSavesLoaded removes when the result
        // arrives.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
        SA_StatusBar.text = "Loading saved games.. ";

        // Pollers see loading until the callback sets hassaves, empty or error.
        GoogleSavesState = GoogleSavesStates.loading;
    }

    public void GetGoogleSave(string saveName)
    {
        // Loads the first snapshot whose title matches exactly. With no match, no request is sent
        // and no load callback follows.
        foreach (GP_SnapshotMeta m in GooglePlaySavedGamesManager.Instance.AvailableGameSaves)
        {
            if (m.Title == saveName)
            {
                GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(m.Title);
                break;
            }
        }
    }

    void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;

        if (res.IsSucceeded)
        {
            foreach (GP_SnapshotMeta meta in GooglePlaySavedGamesManager.Instance.AvailableGameSaves)
            {
                Debug.Log("Meta.Title: " + meta.Title);
                Debug.Log("Meta.Description: " + meta.Description);
                Debug.Log("Meta.CoverImageUrl): " + meta.CoverImageUrl);
                Debug.Log("Meta.LastModifiedTimestamp: " + meta.LastModifiedTimestamp);
                Debug.Log("Meta.TotalPlayedTime" + meta.TotalPlayedTime);
            }

            if (GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
            {
                GoogleSavesState = GoogleSavesStates.hassaves;
            }
            else
            {
                GoogleSavesState = GoogleSavesStates.empty;
            }

            return;
        }

        GoogleSavesState = GoogleSavesStates.error;
        AndroidMessage.Create("Fail", "Available Game Saves Load failed");
    }

    void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        Debug.Log("GOOGLE= ActionGameSaveLoaded: " + result.Message);


        // Counted before the success check, so failed loads also increase the count.
        LoadActionsCount++;

        if (result.IsSucceeded)
        {
            CurrentLoad = result.Snapshot.bytes;

            Debug.Log("GOOGLE= Snapshot.Title: " + result.Snapshot.meta.Title);
            Debug.Log("GOOGLE= Snapshot.Description: " + result.Snapshot.meta.Description);
            Debug.Log("GOOGLE= Snapshot.CoverImageUrl): " + result.Snapshot.meta.CoverImageUrl);
            Debug.Log("GOOGLE= Snapshot.LastModifiedTimestamp: " + result.Snapshot.meta.LastModifiedTimestamp);
            Debug.Log("GOOGLE= Snapshot.bytes.Length: " + result.Snapshot.bytes.Length);

            Debug.Log("GOOGLE= TODO:Start game from cloud save");

            // The description is "levelName&timestamp", so the text before the first '&' is the
            // scene name. If there is no '&', no scene is loaded.
            if (result.Snapshot.meta.Description.Contains("&"))
                Globals.Instance.LoadScene(result.Snapshot.meta.Description.Split('&')[0]);

        }
    }

    void ActionConflict(GP_SnapshotConflict result)
    {
        Debug.Log("GOOGLE= Conflict Detected: ");

        GP_Snapshot resoult = result.Snapshot;
        GP_Snapshot conflict = result.ConflictingSnapshot;

        // Keeps the snapshot with the newer modified time. Because the test is strict, equal
        // timestamps keep the first snapshot. For example, timestamps 100 and 200 resolve to the
        // one with 200.
        GP_Snapshot mostRecentSnapshotWins = resoult;

        if (resoult.meta.LastModifiedTimestamp < conflict.meta.LastModifiedTimestamp)
        {
            mostRecentSnapshotWins = conflict;
        }

        result.Resolve(mostRecentSnapshotWins);
    }

    /// <summary>
    /// Subscribed before each CreateNewSnapshot call and removed on the first result, which is only
    /// logged.
    /// </summary>
    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        Debug.Log("ActionGameSaveResult: " + result.Message);
    }

    void ActionNewGameSaveRequest()
    {
        Debug.Log("SAVE= New google save request");

        // A save request from the plugin is handed to SaveManager's automatic cloud save.
        SaveManager.Instance.SaveAutoToCloud();
    }

    IEnumerator MakeScreenshotAndSaveGameData(string saveName, byte[] blob)
    {
        // Waits for the end of the frame so that ReadPixels copies a fully rendered screen.
        yield return new WaitForEndOfFrame();

        //get Screenshot
        int width = Screen.width;
        int height = Screen.height;
        // Full-screen RGB24 texture without mipmaps, so no alpha is kept.
        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        Screenshot.Apply();

        //Get PlayingTime
        long TotalPlayedTime = 0;

        //Current Time
        string description = System.DateTime.Now.ToString(TimeStampFormat);

        //Save
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        // The description here holds only the timestamp, with no '&', so loading this snapshot
        // later loads no scene.
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(saveName, description, Screenshot, blob, TotalPlayedTime);

        // Frees the screenshot texture once CreateNewSnapshot returns.
        Object.Destroy(Screenshot);
    }

    IEnumerator GetScreenshotAndSaveGameData(string saveName, byte[] blob, int id, string levelName)
    {
        yield return new WaitForEndOfFrame();

        //get Screenshot
        int width = Screen.width;
        int height = Screen.height;

        // Reads screenshot.png from the branch's save folder instead of capturing the screen.
        Texture2D Screenshot = Helpers.LoadPNG(SaveManager.Instance.GetBranchSaveFolder(id) + "screenshot.png");

        //Get PlayingTime
        long TotalPlayedTime = 0;

        //Current Time
        string description = levelName + "&" + System.DateTime.Now.ToString(TimeStampFormat);

        //Save
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        Debug.Log("GOOGLE= Save process, screen::" + (Screenshot != null) + "::"+ System.DateTime.Now.ToLongTimeString());

        string cloudSaveFilename = saveName;

        // The description is the level name, '&' and the timestamp. For example, level Level2
        // gives "Level2&" plus the time, and ActionGameSaveLoaded's Split('&')[0] returns
        // "Level2".
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(cloudSaveFilename, description, Screenshot, blob, TotalPlayedTime);
        Object.Destroy(Screenshot);
    }
}
