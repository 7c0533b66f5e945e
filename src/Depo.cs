/*
 * Static holder for values that outlive scene loads: the pending level and load-card choices,
 * debug-load flags, settings, purchase state and the store type. Because these fields sit on a
 * static class rather than a scene object, any scene can read what an earlier one set.
 */
using System;
using UnityEngine;

public static class Depo {
    public static string NextLevel;
    public static int LoadCardBranchId;
    public static bool LoadCard;
    public static int ClearCardsOnSave;
    public static bool DebugLoad;
    public static int DebugLoadId;
    public static float TimeLevelTransition;
    public static bool AfterLoc2_2;
    public static bool CanSkipIntro;
    public static bool StandaloneLog;
    public static bool MusicOff;
    public static bool Purchased;    
    public static Settings CurrentSettings;
    public static bool Development;
    
    public const float DefaultSoundFadeTime = 3f;
    
    public enum StoreTypes {
        None,
        Steam,
        AppStore,
        GooglePlay,
        MacStore,
        WindowsStore,
        XboxLive
    };

    /// <summary>
    /// MacStore unless code assigns another store type.
    /// </summary>
    public static StoreTypes StoreType = StoreTypes.MacStore;

    public static string FinishGameMark = "finishgame";

    public static int Version = 2;
}
