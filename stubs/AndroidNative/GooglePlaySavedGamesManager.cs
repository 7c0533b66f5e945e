// Stand-in for Stan's Assets' GooglePlaySavedGamesManager: saved games in the cloud.
// Cloud saves are unavailable here (Google Play never signs in): AvailableGameSaves stays empty;
// LoadAvailableSavedGames, LoadSpanshotByName and CreateNewSnapshot report failure on the next
// frame (a coroutine on the manager's object) through ActionAvailableGameSavesLoaded,
// ActionGameSaveLoaded and ActionGameSaveResult. ActionConflict and ActionNewGameSaveRequest are
// never raised; ShowSavedGamesUI only logs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
    private const string Unavailable = "Cloud saves are unavailable: Google Play is not connected (no network)";

    private readonly List<GP_SnapshotMeta> _availableGameSaves = new List<GP_SnapshotMeta>();

    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

    public static event Action<GP_SnapshotConflict> ActionConflict;

    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;

    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

    public static event Action ActionNewGameSaveRequest;

    public List<GP_SnapshotMeta> AvailableGameSaves
    {
        get { return _availableGameSaves; }
    }

    public void LoadAvailableSavedGames()
    {
        StartCoroutine(NextFrame(delegate
        {
            if (ActionAvailableGameSavesLoaded != null)
            {
                ActionAvailableGameSavesLoaded(new GooglePlayResult(false, Unavailable));
            }
        }));
    }

    public void LoadSpanshotByName(string name)
    {
        Debug.Log("GooglePlaySavedGamesManager: load " + name + ": " + Unavailable);
        StartCoroutine(NextFrame(delegate
        {
            if (ActionGameSaveLoaded != null)
            {
                ActionGameSaveLoaded(new GP_SpanshotLoadResult(false, Unavailable, null));
            }
        }));
    }

    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
    {
        Debug.Log("GooglePlaySavedGamesManager: save " + name + ": " + Unavailable);
        StartCoroutine(NextFrame(delegate
        {
            if (ActionGameSaveResult != null)
            {
                ActionGameSaveResult(new GP_SpanshotLoadResult(false, Unavailable, null));
            }
        }));
    }

    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
    {
        Debug.Log("GooglePlaySavedGamesManager: saved games UI \"" + title + "\" not shown: " + Unavailable);
    }

    private static IEnumerator NextFrame(Action raise)
    {
        yield return null;
        raise();
    }
}
