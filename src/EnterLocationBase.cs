/*
 * Drives the entry sequence for a gameplay scene. EnterStart covers the screen in black and waits
 * for saves, bundles and atlases. It then runs one of two caller-supplied coroutines, depending on
 * whether a save exists for this scene, and fades the cover out. FirstStartDefault and LoadDefault
 * are stock versions of those two coroutines. CurrentLevelHasSave and LoadDefault check the same
 * sources in the same order: debug save, then cloud blob, then card, then slot 0.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnterLocationBase : MonoBehaviour 
{
	public float FadeDelay = 0.5f;
	public float FadeDuration = 0.5f;
  

    /// <summary>
    /// Both coroutines are passed in unstarted, and only the one matching the save check is started
    /// here.
    /// </summary>
    public  IEnumerator EnterStart(IEnumerator firstStart, IEnumerator loadLevel)
    {
		Debug.Log("ENGINE= START LOCATION");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_OPEN_LOCATION, new Dictionary<string, object> {{ "Location", Application.loadedLevelName }});

        // Every running tween is killed before the cover goes up, so no tween from earlier keeps
        // running during this setup.
        DOTween.Init();
        DOTween.KillAll(false);

		UIManagerNew.Instance.ActivateCover (true, Color.black);
        yield return new WaitForEndOfFrame ();
        yield return SaveManager.Instance.WaitForLoad ();

        // Polls once per frame until both flags are set; Globals sets BundlesLoaded at the end of
        // its Start coroutine.
        while (!Globals.Instance.BundlesLoaded || !Globals.Instance.AtlasesLoaded)
        {
            yield return new WaitForEndOfFrame();
        }

        SaveManager.Instance.LoadGlobal ();
		Debug.Log ("ENGINE= Save manager loaded");
        Debug.Break();           
        if (!CurrentLevelHasSave ()) 
		{			
			Globals.Instance.AnalyticsEvent (AnalyticsEvents.EVENT_ENTER_LOCATION_FIRST_TIME, new Dictionary<string, object> {{ "Location", Application.loadedLevelName }});
			yield return StartCoroutine (firstStart);
		} else 
		{
            yield return StartCoroutine (loadLevel);			
		}
        // The fade-out starts FadeDelay seconds later and lasts FadeDuration. With the defaults of
        // 0.5 and 0.5, the cover is gone about 1 s after loading ends.
        Delay.Instance.InvokeWithDelay(() =>
        {

            UIManagerNew.Instance.MakeFade(false, FadeDuration);
        }, FadeDelay);

        // Set at once rather than when the delayed fade ends; Globals.WaitForLoad waits on this
        // flag.
        Globals.Instance.AllLoaded = true;
		Debug.Log ("ENGINE= ALL LOADED");
	}
	
    public IEnumerator FirstStartDefault(String startHelp = "na", bool astral = true)
    {
		Debug.Log ("LOCAL= Start first time");

        SoundManager.Instance.ResetSoundManager();

        // The sound manager is reset and its effects are reloaded. The loop then holds this
        // coroutine until SoundManagerReady is set.
        SoundManager.Instance.LoadSfx();
        while (!SoundManager.Instance.SoundManagerReady)
        {
            yield return new WaitForEndOfFrame();
        }

        FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
        SaveManager.Instance.Load(0);
        Cursor.visible = true;
        Pip.Instance.isActive = false;
		HelpManager.Instance.WaitForHelp (startHelp);
        if (astral)
        { AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral); }
    }
	
    public IEnumerator LoadDefault(int cardId)
    {
        Debug.Log("LOCAL= Load level::" +Application.loadedLevelName);

        SoundManager.Instance.LoadSfx();
        while (!SoundManager.Instance.SoundManagerReady)
        {
            yield return new WaitForEndOfFrame();
        }
        
		Cursor.visible = true;
		// Same order of precedence as CurrentLevelHasSave, so this loads from the source that
		// check found.
		if (Depo.DebugLoad) 
		{
			Debug.Log ("ENGINE= Debug load::" + Depo.DebugLoadId);
			Depo.DebugLoad = false;
			SaveManager.Instance.DebugLoad (Depo.DebugLoadId);
            Debug.Break();           
        } else 
        {
            if (GooglePlayKarma.Instance.CurrentLoad != null && GooglePlayKarma.Instance.CurrentLoad.Length > 0)
            {
                Debug.Log("Load from blob::" + GooglePlayKarma.Instance.CurrentLoad.Length);
                SaveManager.Instance.LoadBlob(GooglePlayKarma.Instance.CurrentLoad);
                // The blob is cleared after use, so a later entry does not load it again; yield
                // break skips the card and slot-0 paths.
                GooglePlayKarma.Instance.CurrentLoad = null;
                yield break;
            }

            if (Depo.LoadCard) 
		    {
			    Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_LOAD_CARD, new Dictionary<string, object> {{ "CardId", Depo.LoadCardBranchId }, { "Location", Application.loadedLevelName }});
                // The flag is cleared so a later entry falls back to slot 0, and ClearCardsOnSave
                // keeps the branch id that was loaded.
                Depo.LoadCard = false;
			    SaveManager.Instance.Load (Depo.LoadCardBranchId);
			    Depo.ClearCardsOnSave = Depo.LoadCardBranchId;
		    } else
            {
                SaveManager.Instance.Load(0);
            }
        }        
	}
	
	/// <summary>
	/// In the debug case only the folder's existence is checked, for example root + "DebugSaves/3/"
	/// for id 3. A non-empty blob counts as a save without its content being read.
	/// </summary>
	private bool CurrentLevelHasSave()
	{
		if (Depo.DebugLoad) {
			Debug.Log ("ENGINE= has debug save::" + Depo.DebugLoadId);
			string debugSavePath = SaveManager.Instance.GetRootSaveFolder + "DebugSaves/" + Depo.DebugLoadId + "/";
			DirectoryInfo d = new DirectoryInfo (debugSavePath);
			return d.Exists;
		}

		if (GooglePlayKarma.Instance != null && GooglePlayKarma.Instance.CurrentLoad != null && GooglePlayKarma.Instance.CurrentLoad.Length > 0)
		{
			Debug.Log ("ENGINE= has blob save::" + GooglePlayKarma.Instance.CurrentLoad.Length);
			return true;
		}

		if (Depo.LoadCard) 
		{
			Debug.Log ("ENGINE= has card save::" + Depo.LoadCardBranchId);
			return SaveManager.Instance.LevelHasSaves (Depo.LoadCardBranchId, Application.loadedLevelName);
		} else 
		{
			Debug.Log ("ENGINE= has auto save");
			return SaveManager.Instance.LevelHasSaves (0, Application.loadedLevelName);
		}
	}
}
