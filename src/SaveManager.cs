/*
 * Saves the game's state as binary files under persistentDataPath/Saves/ and restores it, and
 * mirrors the same data into one keyed blob per branch for Google Play sync. Save writes the
 * global table, then branch-wide world data, then per-level object and common data. Each section
 * goes both to its own .sav file and into the shared _binaryBlob table, which CreateOrUpdateBlob
 * merges into blob.sav before clearing it. Load, DebugLoad and LoadBlob read the sections back in
 * the order global, world, common, objects, from files or from a deserialized blob. Scene objects
 * are found through SaveObserver's arrays and matched to saved entries by name (level objects by
 * name plus array index), so saving and loading must see the same arrays in the same order. Cloud
 * sync compares local branch blobs with remote snapshots, then either uploads blobs or writes
 * pulled blobs back out as regular files.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;
using UnityEngine.UI;
using DG.Tweening;

using SA.Common.Pattern;



/// <summary>
/// A scene component reached through the static Instance. The singletons it reads without null
/// checks (SaveObserver, InventoryController, Pip, SoundManager, FollowingCamera and others) must
/// exist whenever Save or Load runs.
/// </summary>
public class SaveManager : MonoBehaviour 
{
	
	/// <summary>
	/// Set in Awake and cleared in OnDisable, so it is null while the component is disabled.
	/// ClearCardsOnSave reaches the branch helpers through it.
	/// </summary>
	public static SaveManager Instance;
	
	/// <summary>
	/// Stays false until the end of the first frame after Start begins. WaitForLoad polls this
	/// flag.
	/// </summary>
	public bool Ready;
	
	[SerializeField] private bool _savesEnabled;
	[SerializeField] private bool _loadsEnabled;
	/// <summary>
	/// When true, Save schedules DebugSave 0.1 seconds later, which writes an extra numbered
	/// snapshot under Saves/DebugSaves/.
	/// </summary>
	private bool _debugSaves = false;
	
	/// <summary>
	/// Absolute root of all save data, with a trailing slash. Branch and level folders are built by
	/// appending to it, and Global.sav sits directly inside it.
	/// </summary>
	public string GetRootSaveFolder
	{
		get { return Application.persistentDataPath + "/Saves/"; }
	}
	
	public bool DebugSaves
	{
		get { return _debugSaves; }
	}
	
	/// <summary>
	/// Branch ids are the names of the numbered subfolders of the save root. Id 0 is the auto
	/// branch and 1 to 7 are card branches, so BRANCH_LEV2 maps to folder 1. ClearCardsOnSave
	/// deletes up to branch 7, while the cloud code scans folders 0 to 8.
	/// </summary>
	public const int BRANCH_AUTO		= 0;
	public const int BRANCH_LEV2		= 1;
	public const int BRANCH_LEV3		= 2;
	public const int BRANCH_LEV4		= 3;
	public const int BRANCH_LEV5		= 4;
	public const int BRANCH_LEV6		= 5;
	public const int BRANCH_LEV7		= 6;
	public const int BRANCH_LEV8		= 7;
	
	private void Awake()
	{
		Instance = this;
	}
	
	
	private void OnDisable()
	{
		Instance = null;
	}
	
	/// <summary>
	/// Runs as a coroutine. Ready becomes true only after the first frame has finished, so code
	/// waiting in WaitForLoad resumes no earlier than the end of that frame.
	/// </summary>
	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		
		Ready = true;
	}
	
	// WAIT FOR LOAD
	public IEnumerator WaitForLoad()
	{
		// Yield this from a coroutine to hold it until Ready is set. It re-checks once at each end
		// of frame and finishes at once if Ready is already true.
		while (!Ready)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	// INSPECTORS ////////////////////////////////////////////////
	
	public string GetLevelSaveFolder(int branch, string level)
	{
		// Example: branch 2 and level "L1" give <persistentDataPath>/Saves/2/L1/. The scene name
		// makes each level's object files separate inside one branch.
		string folder = GetBranchSaveFolder(branch)+level+"/";
		return folder;
	}
	
	public string GetBranchSaveFolder(int branch)
	{
		return GetRootSaveFolder + branch.ToString()+"/";
	}
	
	public void InspectSaveDirectory(string path)
	{
		// Creates the folder, including any missing parents, when it is absent; otherwise it only
		// logs. SaveGlobal, SaveWorld, SaveObjects and SaveCommon each call it before writing, so
		// their callers need not create folders.
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
			Debug.Log("SAVE= Create dir for saves::"+path);
		}
		else
		{
			Debug.Log("SAVE= Dir already exist::"+path);
		}
	}
	
	
	// RESETS /////////////////////////////////////////////////
	
	public void Reset()
	{
		// Reset is also a MonoBehaviour message that the Unity editor sends when the component is
		// reset in the Inspector, so that action wipes every save as well.
		ClearSaves();
	}
	
	// SAVES //////////////////////////////////////////////////
	
	[ContextMenu("Clear saves")]
	public void ClearSaves()
	{
		// Wipes Unity's asset cache, every PlayerPrefs key and the whole Saves tree, which
		// includes all branches, debug snapshots and Global.sav. GlobalSaves in memory keeps its
		// current contents, so a later SaveGlobal writes it back to disk.
		Caching.CleanCache();
		PlayerPrefs.DeleteAll();
		DirectoryInfo saves = new DirectoryInfo(Application.persistentDataPath+"/Saves");
		if (saves.Exists)
		{
			// Delete(true) removes the folder recursively. The Exists check matters because
			// deleting a missing directory throws.
			saves.Delete(true);
		}
		Debug.Log("Saves deleted");
	}
	
	[ContextMenu("Test save")]
	public void TestSaveScreen()
	{
	}
	
	/// <summary>
	/// Writes the current game to one branch, in a fixed order. Card handling runs first, since it
	/// may replace branch 0 as a whole. Then come Global.sav and the world, object and common
	/// files, each also added to _binaryBlob, and finally blob.sav. Example: Save(0) in level L1
	/// writes Saves/Global.sav, Saves/0/WorldData.sav and its siblings, Saves/0/L1/Objects.sav and
	/// its siblings, and Saves/0/blob.sav.
	/// </summary>
	public void Save(int branch = BRANCH_AUTO, bool makeCapture = true)
	{
		Debug.Log("SAVE= Save to branch::"+branch);
        
		// Depo.ClearCardsOnSave holds a card branch id, and any non-zero value triggers
		// ClearCardsOnSave before this save writes anything. Load, LoadBlob and DebugLoad reset it
		// to 0.
		if (Depo.ClearCardsOnSave != 0)
		{
			ClearCardsOnSave(Depo.ClearCardsOnSave);
		}
		
		// Save global data
		SaveGlobal();
		
		// Get save folders
		string levelFolder = GetLevelSaveFolder(branch, Application.loadedLevelName);
		// Only the level folder includes the scene name. Branch-wide files go straight into the
		// branch folder.
		string branchFolder = GetBranchSaveFolder(branch);
		
		// Capture screenshot
		if (makeCapture)
		    Application.CaptureScreenshot("Saves/"+branch.ToString()+"/screenshot.png");
		
		// Save world
		SaveWorld(branchFolder);
		
		// Save objects
		SaveObjects(levelFolder);
		
		// Save common objects (depends on level)
		SaveCommon(levelFolder);
		
		// Merges the sections just written over the existing blob.sav, so keys this save did not
		// produce, such as other levels' sections, survive in the branch blob.
		CreateOrUpdateBlob(branchFolder);
		
		// The section writers only add or replace keys. Clearing here keeps sections from this
		// save from reaching the next save's blob, including a save to a different branch.
		_binaryBlob.Clear();
		
		if(_debugSaves)
            Delay.Instance.InvokeWithDelay(() => { DebugSave(); }, 0.1f);
	}
	
	/// <summary>
	/// Writes a numbered snapshot outside the branch tree, without a blob.sav. The LastDebugSave
	/// counter in GlobalSaves, read with -1 as the default, picks the folder: the first run gives
	/// idx 100 and stores 0, the next gives 101 and stores 1. SaveGlobal writes the counter to disk
	/// before the snapshot is written. DebugLoad takes the folder number, such as 100, not the
	/// counter.
	/// </summary>
	private void DebugSave()
	{
		int lastDebugSave = (int)Helpers.GetOrDef(GlobalSaves, "LastDebugSave", -1);
		int idx = 100 + lastDebugSave + 1;
		string debugSavesDir = GetRootSaveFolder + "DebugSaves/"+idx + "/";
		InspectSaveDirectory(debugSavesDir);
		Helpers.AddOrReplace(GlobalSaves, "LastDebugSave", lastDebugSave + 1);
		SaveGlobal();
		
		// Get save folders
		string levelFolder = debugSavesDir + Application.loadedLevelName + "/";
		
		// Capture screenshot
		Application.CaptureScreenshot(debugSavesDir + "screenshot.png");
		
		// Save world
		SaveWorld(debugSavesDir);
		
		// Save objects
		SaveObjects(levelFolder);
		
		// Save common objects (depends on level)
		SaveCommon(levelFolder);
	}
	
	/// <summary>
	/// First copies card branch cardId over the auto branch 0, then deletes every higher card
	/// branch up to 7. Example: cardId 3 turns Saves/0/ into a fresh copy of Saves/3/ and deletes
	/// branches 4, 5, 6 and 7. Branches below cardId are untouched. Value 6 deletes only branch 7,
	/// and 7 or any value outside 1 to 6 deletes nothing.
	/// </summary>
	private void ClearCardsOnSave(int cardId)
	{
		Debug.Log("SAVE= clear cards on save::"+cardId);
		Debug.Break();
		
		Instance.SaveCardToAuto(cardId);

		switch (cardId)
		{
			case 1:
				Instance.DeleteBranch(2);
				Instance.DeleteBranch(3);
				Instance.DeleteBranch(4);
				Instance.DeleteBranch(5);
				Instance.DeleteBranch(6);
				Instance.DeleteBranch(7);
			break;
			case 2:
				Instance.DeleteBranch(3);
				Instance.DeleteBranch(4);
				Instance.DeleteBranch(5);
				Instance.DeleteBranch(6);
				Instance.DeleteBranch(7);
			break;
			case 3:
				Instance.DeleteBranch(4);
				Instance.DeleteBranch(5);
				Instance.DeleteBranch(6);
				Instance.DeleteBranch(7);
			break;
			case 4:
				Instance.DeleteBranch(5);
				Instance.DeleteBranch(6);
				Instance.DeleteBranch(7);
			break;
			case 5:
				Instance.DeleteBranch(6);
				Instance.DeleteBranch(7);
			break;
			case 6:
				Instance.DeleteBranch(7);
			break;
		}
	}
	
	// LOADS //////////////////////////////////////////////////
	
	public void DebugLoad(int branch)
	{
		// Loads a snapshot written by DebugSave. Here branch is the numbered folder under
		// DebugSaves (100 and up), not a branch id. Both Depo values are reset first, so a Save
		// after this load does not run ClearCardsOnSave.
		Depo.LoadCard = false;
		Depo.ClearCardsOnSave = 0;
		
		string debugSavesDir = GetRootSaveFolder + "DebugSaves/"+branch + "/";
		string levelFolder = debugSavesDir + Application.loadedLevelName + "/";
	
		// Uses the same order as Load: global table, world, common, then objects, all read from
		// the snapshot folder instead of a branch.
		LoadGlobal();
		LoadWorld(debugSavesDir);
		LoadCommon(levelFolder);
		LoadObjects(levelFolder);
	}
	
	/// <summary>
	/// Restores a branch into the current scene. Only the current level's folder is read, so other
	/// levels stored in the branch are not applied. The reset means a Save after this load will not
	/// copy or delete card branches.
	/// </summary>
	public void Load(int branch = BRANCH_AUTO)
	{
		Debug.Log("SAVE= Load START");
		
		Depo.ClearCardsOnSave = 0;
		
		string levelFolder = GetLevelSaveFolder(branch, Application.loadedLevelName);
		string branchFolder = GetBranchSaveFolder(branch);

		// Common data is applied before object states. If PipData is missing, LoadCommon returns
		// early and skips the rest of the common data, but LoadObjects still runs.
		LoadGlobal();
		LoadWorld(branchFolder);
		LoadCommon(levelFolder);
		LoadObjects(levelFolder);
	}
	
	/// <summary>
	/// Does the same restore as Load, but from a blob in the format CreateOrUpdateBlob writes. The
	/// bytes must deserialize to a Hashtable. Level sections are looked up under "&lt;current
	/// level&gt;:&lt;Kind&gt;" keys and world sections under plain keys.
	/// </summary>
	public void LoadBlob(byte[] blob)
	{
		Debug.Log("SAVE= Load from blob START");
		
		Depo.ClearCardsOnSave = 0;
		
		Hashtable blobTable = BinarySaver.BytesToObject(blob) as Hashtable;

		LoadGlobalFromBlob(blobTable);
		LoadWorldFromBlob(blobTable);
		LoadCommonFromBlob(blobTable);
		LoadObjectsFromBlob(blobTable);
	}
	
	// BLOB /////////////////////////////////////////////////////
	
	public void CreateOrUpdateBlob(string branchFolder)
	{
		// Keys already in _binaryBlob win; an old entry is added only when this save produced no
		// value for its key. Example: the old blob has L1:Objects and L2:Objects, and a save in L2
		// replaces L2:Objects while keeping L1:Objects. If the old file does not deserialize to a
		// Hashtable, it is simply replaced.
		string filename = branchFolder + "blob.sav";
		if (File.Exists(filename))
		{
			Hashtable oldBlob = BinarySaver.BytesToObject(File.ReadAllBytes(filename)) as Hashtable;
			if (oldBlob != null)
			{
				foreach (DictionaryEntry entry in oldBlob)
				{
					if (!_binaryBlob.ContainsKey(entry.Key))
						_binaryBlob.Add(entry.Key, entry.Value);
				}
			}
			// The old file is deleted before the merged table is written, so the new blob replaces
			// it on disk.
			File.Delete(filename);
		}
		BinarySaver.Save(_binaryBlob, filename);
	}
	
	/// <summary>
	/// Writes only the current _binaryBlob contents to blob.sav and drops whatever the old file
	/// held. Unlike CreateOrUpdateBlob, no sections from other levels survive.
	/// </summary>
	public void CreateBlob(string branchFolder)
	{
		string filename = branchFolder + "blob.sav";
		if (File.Exists(filename))
		{
			File.Delete(filename);
		}
		BinarySaver.Save(_binaryBlob, filename);
	}
	
	/// <summary>
	/// Expands a cloud blob back into the per-file layout that Load reads, using the snapshot title
	/// as the branch folder name. A "Level:Kind" key becomes
	/// &lt;branch&gt;/&lt;Level&gt;/&lt;Kind&gt;.sav, "Global" goes to the root Global.sav, and any
	/// other key becomes &lt;branch&gt;/&lt;key&gt;.sav. Example: key "L1:Objects" under title "2"
	/// writes Saves/2/L1/Objects.sav. The method contains no waits, so all writing happens in one
	/// step.
	/// </summary>
	private IEnumerator ConvertBlobToRegularSave(string branch, byte[] blob, string imageUrl)
	{
		Debug.Log("Start converting blob to save");
		
		string branchPath = GetRootSaveFolder+"/"+branch;
		
		// The title comes from the remote snapshot, so it is resolved and must stay inside the
		// save root. A title such as ".." that resolves outside the root skips the whole blob.
		if (!IsInsideFolder(branchPath, GetRootSaveFolder))
		{
			Debug.Log("SAVE= Skip cloud save with invalid title::"+branch);
			yield break;
		}
		
		InspectSaveDirectory(branchPath);
		
		Hashtable blobTable = BinarySaver.BytesToObject(blob) as Hashtable;
		// Top-level keys are copied into a string array, so every key in the blob must be a
		// string. Save writes only string keys at this level.
		string[] keys = new string[blobTable.Keys.Count];
		
		blobTable.Keys.CopyTo(keys, 0);
		
		for (int i = 0; i < keys.Length; i++)
		{
			// Splitting on ':' gives two parts for level sections. One part, or three or more,
			// falls to the else branch, which uses only the first part as the file name.
			string[] s = keys[i].Split(new char[]{':'});
			
			if (s.Length == 2)
			{
				// level
				string levelPath = branchPath + "/" + s[0];
				string levelFile = levelPath+"/"+s[1]+".sav";
				// Both the level folder and the file must resolve inside the branch folder. A key
				// whose level or kind escapes it is skipped on its own, without dropping the rest
				// of the blob.
				if (!IsInsideFolder(levelPath, branchPath) || !IsInsideFolder(levelFile, branchPath))
				{
					Debug.Log("SAVE= Skip blob entry with invalid key::"+keys[i]);
					continue;
				}
				InspectSaveDirectory(levelPath);
				BinarySaver.Save(blobTable[keys[i]], levelFile);
			}
			else
			{
				// global
				string globalFile = (s[0] == "Global" ? GetRootSaveFolder : branchPath +"/") + s[0] + ".sav";
				// The Global path is fixed at the root, so only the other plain keys, such as
				// Inventory or WorldData, need the containment check. Those land in the branch
				// folder, where LoadWorld reads them.
				if (s[0] != "Global" && !IsInsideFolder(globalFile, branchPath))
				{
					Debug.Log("SAVE= Skip blob entry with invalid key::"+keys[i]);
					continue;
				}
				BinarySaver.Save(blobTable[keys[i]], globalFile);
			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// Makes both paths absolute, gives each exactly one trailing separator, then compares by
	/// ordinal prefix, so ".." segments are resolved and a sibling folder does not count. Example:
	/// folder .../Saves/2 becomes .../Saves/2/ and path .../Saves/2/L1/Objects.sav becomes
	/// .../Saves/2/L1/Objects.sav/, which matches, while .../Saves/20/x/ does not. The folder
	/// itself counts as inside. The comparison is case-sensitive, and any exception from path
	/// resolution returns false.
	/// </summary>
	private bool IsInsideFolder(string path, string folder)
	{
		try
		{
			string fullPath = Path.GetFullPath(path);
			string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPathWithSep = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return fullPathWithSep.StartsWith(fullFolder, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}
	
	public void SyncWithGoogleSaves(Action onComplete)
    {
        // Starts cloud sync as a coroutine on this component, so it stops if the GameObject is
        // deactivated or destroyed.
        StartCoroutine(SyncGoogleSavesProc(onComplete));
    }
    
	/// <summary>
	/// Chooses one direction per sync. With local saves, an empty remote gets a push, and a remote
	/// with saves is compared (1 pulls, 2 pushes, 0 changes nothing). Without local saves, remote
	/// saves are pulled. Every exit path, including a missing GooglePlayKarma, passes onComplete to
	/// Helpers.InvokeIfNotNull with the same argument.
	/// </summary>
	private IEnumerator SyncGoogleSavesProc(Action onComplete)
	{
	    if (GooglePlayKarma.Instance == null)
	    {
	        Debug.Log("Google play karma is NULL");
	        Helpers.InvokeIfNotNull(onComplete, false);
	        yield break;
	    }
	    
	    GooglePlayKarma.Instance.LoadSavedGames();
	    
	    // After LoadSavedGames, the state is polled once per frame until it is no longer loading.
	    // Any final state other than empty or hassaves leads straight to onComplete.
	    while (GooglePlayKarma.Instance.GoogleSavesState == GooglePlayKarma.GoogleSavesStates.loading)
        {
            yield return new WaitForEndOfFrame();
        }
	    
	    //Get local saves
	    if (HasSave)
	    {
	        // Local saves here means Global.sav exists at the save root, whether or not any branch
	        // has a blob.
	        Debug.Log("Has saves:: true");
	        
	        if (GooglePlayKarma.Instance.GoogleSavesState == GooglePlayKarma.GoogleSavesStates.empty)
            {
                Debug.Log("Push saves to google");
                yield return PushSavesToGoogle();
            }
            else if (GooglePlayKarma.Instance.GoogleSavesState == GooglePlayKarma.GoogleSavesStates.hassaves)
            {
                Debug.Log("Compare saves");
                // A result of 0 matches no case, so neither side changes.
                switch(CompareSavesWithGoogle())
                {
                    case 1://pull google
                    {
                        Debug.Log("Pull saves from google");
                        yield return PullSavesFromGoogle();
                    }
                    break;
                    
                    case 2://push local
                    {
                        Debug.Log("Push saves to google");
                        yield return PushSavesToGoogle();
                    }
                    break;
                }
            }    
	    }
	    else   //Don`t have local saves
	    {
	        Debug.Log("Has saves:: false");
	        
	        if (GooglePlayKarma.Instance.GoogleSavesState == GooglePlayKarma.GoogleSavesStates.hassaves)
            {
                yield return PullSavesFromGoogle();
            }
	    }
	    
	    Helpers.InvokeIfNotNull(onComplete, false);
	}
	
	/// <summary>
	/// Passes each local blob.sav in folders 0 to 8 to GoogleSave, together with its folder number
	/// as text. Folders without a blob are skipped. The calls are issued back to back with no
	/// waiting between them.
	/// </summary>
	private IEnumerator PushSavesToGoogle()
    {
        Debug.Log("ENGINE= push saves to google");
        
        for(int i = 0; i < 9; i++)
        {
            string branch = GetBranchSaveFolder(i);
            if(!Directory.Exists(branch) ||  !File.Exists(branch+"/blob.sav"))
                continue;
            
            byte[] blob = File.ReadAllBytes(branch+"/blob.sav");
            GooglePlayKarma.Instance.GoogleSave(i.ToString(), blob);
        }
        yield break;
    }
    
    public void SaveAutoToCloud()
    {
        // Sends only the auto branch blob (folder 0), together with the current scene name. It
        // returns with a log when the folder or its blob.sav is missing, so it has to follow a
        // Save to branch 0 to send fresh data. GooglePlayKarma.Instance must exist.
        string branch = GetBranchSaveFolder(0);
        if(!Directory.Exists(branch))
        {
            Debug.Log("SAVE= Can`t save to cloud, save directory not exist");
            return;
        }
        if (!File.Exists(branch+"/blob.sav"))
        {
            Debug.Log("SAVE= Can`t save to cloud, blob not exist");
            return;
        }
        
        byte[] blob = File.ReadAllBytes(branch+"/blob.sav");
        GooglePlayKarma.Instance.GetSaveAndSendToCloud(Application.loadedLevelName, blob, 0);
    }
	
	private IEnumerator PullSavesFromGoogle()
    {
        // Requests every remote snapshot by title, one per frame, then waits for GooglePlayKarma's
        // LoadActionsCount to reach the number of remote saves. The counter is reset to 0 first so
        // earlier requests are not counted. When all have arrived, each loaded snapshot is written
        // to disk through ConvertBlobToRegularSave, with its title as the branch folder.
        Debug.Log("ENGINE= pull saves form google");
        GooglePlayKarma.Instance.LoadActionsCount = 0;
        for (int i = 0; i < Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count; i++)
        {
            var s = Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[i];
            Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(s.Title);
            
            yield return new WaitForEndOfFrame();
        }
        
        float wait = 0;
        
        // Timeout trace: wait grows by 1 after each one-second pause, and the pull gives up once
        // it exceeds _googleSavesWaitTime, so with 10 it stops after the eleventh second. Giving
        // up skips conversion entirely and leaves local files unchanged.
        while (GooglePlayKarma.Instance.LoadActionsCount < Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count)
        {
            yield return new WaitForSeconds(1);
            wait++;
            if (wait > _googleSavesWaitTime)
            {
                yield break;
            }
        }
        
        // Iterates GooglePlayKarma's Loads list rather than AvailableGameSaves, so only snapshots
        // that actually loaded are converted.
        for (int i = 0; i < GooglePlayKarma.Instance.Loads.Count; i++)
        {
            Debug.Log("Blob to regular save::" + i + "::"+GooglePlayKarma.Instance.Loads.Count);
            yield return ConvertBlobToRegularSave(GooglePlayKarma.Instance.Loads[i].Snapshot.meta.Title, GooglePlayKarma.Instance.Loads[i].Snapshot.bytes, GooglePlayKarma.Instance.Loads[i].Snapshot.meta.CoverImageUrl);
        }
    }
    
    /// <summary>
    /// Number of one-second waits PullSavesFromGoogle allows for snapshots to arrive before it
    /// abandons the pull.
    /// </summary>
    private float _googleSavesWaitTime = 10;
    
    private int CompareSavesWithGoogle()
    {
        // Returns 1 to pull, 2 to push and 0 to leave both sides alone. The side with more
        // branches wins only if it is also newer, and on equal counts the newer side wins.
        // Example: 3 remote snapshots, 2 local blobs and a remote time later than Global.sav give
        // 1. The same counts with a newer local file give 0.
        Debug.Log("ENGINE= compare saves with google");
        if (Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count > LocalBranchCount())
        {
            return isLocalSaveLast() ? 0 : 1;
        }
        if (Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count < LocalBranchCount())
        {
            return isLocalSaveLast() ? 2 : 0;
        }
        
        return isLocalSaveLast() ? 2 : 1;
    }
    
    private int LocalBranchCount()
    {
        // Counts folders 0 to 8 that hold blob.sav, the same range PushSavesToGoogle uploads. Each
        // call rescans the disk.
        int count = 0;
        for (int i = 0; i < 9; i++)
        {
            if (File.Exists(GetBranchSaveFolder(i) + "blob.sav"))
                count++;
        }
        return count;
    }
    
    private bool isLocalSaveLast()
    {
        // Compares only the first remote snapshot. Its Description must hold a time in the form
        // MM/dd/yyyy H:mm:ss, or ParseExact throws. That time is compared with the last write time
        // of Global.sav, which is local time, and both are compared as plain clock values. Equal
        // times count as remote being newer.
        var dateTimeGoogle = DateTime.ParseExact(Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0].Description, "MM/dd/yyyy H:mm:ss", CultureInfo.InvariantCulture);
        var dateTimeLocal = File.GetLastWriteTime(GetRootSaveFolder+"Global.sav");
        if (DateTime.Compare(dateTimeGoogle, dateTimeLocal) < 0)
        {
            return true;
        }
        else
        {
            return false;
        }
        
    }	
	
	
	
	private void SaveObjects(string path)
	{
		// Captures every level object SaveObserver lists into one Hashtable per kind, keyed by
		// object name plus the object's index in its observer array. Load rebuilds the same keys,
		// so renaming an object or reordering an array orphans its saved entry. Null slots are
		// skipped but still use up their index. Each table goes to its own file in the level
		// folder and into _binaryBlob under "<level>:<Kind>".
		InspectSaveDirectory(path);
		//list of simple objects. position, scale, rotation, active/deactive
		Hashtable simpleObjectList = new Hashtable();
		
		// MultiObjectAnimation
		Hashtable multiObjAnimList = new Hashtable();
		
		// ClickArea logic. Respond to mouse clicks.
		Hashtable clickAreas = new Hashtable();
		
		// ClickBubble logic.
		Hashtable clickBubbles = new Hashtable();
		
		Hashtable _colliders = new Hashtable();
		Hashtable _sprites = new Hashtable();
		Hashtable _animators = new Hashtable();

		for (int i = SaveObserver.Instance.SimpleColliders.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.SimpleColliders[a] == null) continue;
			
			// The index suffix keeps same-named objects apart. Example: two colliders named "Leaf"
			// at indices 2 and 5 become "Leaf2" and "Leaf5".
			string name = SaveObserver.Instance.SimpleColliders[a].name+a.ToString();
			
			ColliderData cData = new ColliderData(SaveObserver.Instance.SimpleColliders[a]);
			_colliders.Add(name, cData);
		}

		for (int i = SaveObserver.Instance.Sprites.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.Sprites[a] == null) continue;
			
			string name = SaveObserver.Instance.Sprites[a].name + a.ToString();

			SpriteData sData = new SpriteData(SaveObserver.Instance.Sprites[a]);
			_sprites.Add(name, sData);
		}

		for (int i = SaveObserver.Instance.Animators.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.Animators[a] == null) continue;

			string name = SaveObserver.Instance.Animators[a].name+a.ToString();
			AnimatorData aData = new AnimatorData(SaveObserver.Instance.Animators[a]);
			_animators.Add(name, aData);
		}
		
		for (int i = SaveObserver.Instance.MultiAnimations.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.MultiAnimations[a] == null) continue;

			string name = SaveObserver.Instance.MultiAnimations[a].name+a.ToString();
			
			Debug.Log("SAVE= Save Multi Animation Object::"+name+", current::"+SaveObserver.Instance.MultiAnimations[a].CurrentAnimation);
			
			MultiAnimData mData = new MultiAnimData(SaveObserver.Instance.MultiAnimations[a]);
			multiObjAnimList.Add(name, mData);
		}
		
		for (int i = SaveObserver.Instance.ClickBubbles.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.ClickBubbles[a] == null) continue;

			string name = SaveObserver.Instance.ClickBubbles[a].name+a.ToString();
			
			ClickBubbleData cData = new ClickBubbleData(SaveObserver.Instance.ClickBubbles[a]);
			clickBubbles.Add(name, cData);
		}
		
		for (int i = SaveObserver.Instance.ClickAreas.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.ClickAreas[a] == null) continue;

			string name = SaveObserver.Instance.ClickAreas[a].name+a.ToString();
			
			ClickAreaData cData = new ClickAreaData(SaveObserver.Instance.ClickAreas[a]);
			clickAreas.Add(name, cData);
		}
		
		for (int i = SaveObserver.Instance.SimpleObjects.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.SimpleObjects[a] == null) continue;

			string name = SaveObserver.Instance.SimpleObjects[a].name+a.ToString();
			
			TransformData oData = new TransformData(SaveObserver.Instance.SimpleObjects[a].transform);
			Debug.Log("SAVE= Save Object::"+SaveObserver.Instance.SimpleObjects[a].name+"::"+SaveObserver.Instance.SimpleObjects[a].transform.position);
			simpleObjectList.Add(name, oData);
		}
		
		
		// The type lists name the element types stored in each table. LoadObjects passes the same
		// list for each file, so keep the two sides in step.
		BinarySaver.Save(multiObjAnimList, path + "Multi.sav", new Type[] {typeof(MultiAnimData), typeof(TransformData)});
		BinarySaver.Save(clickAreas, path + "Areas.sav", new Type[] {typeof(ClickAreaData)});
		BinarySaver.Save(clickBubbles, path + "Bubbles.sav", new Type[] {typeof(ClickBubbleData)});
		BinarySaver.Save(simpleObjectList, path + "Objects.sav", new Type[] {typeof(TransformData)});
		BinarySaver.Save(_colliders, path + "Colliders.sav", new Type[] {typeof(ColliderData)});
		BinarySaver.Save(_sprites, path + "Sprites.sav", new Type[] {typeof(SpriteData)});
		BinarySaver.Save(_animators, path + "Animators.sav", new Type[] {typeof(AnimatorData)});
		
		// Blob keys join the scene name and the file kind, so "L1:Multi" stands for Multi.sav of
		// level L1. ConvertBlobToRegularSave turns such a key back into L1/Multi.sav.
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":Multi", multiObjAnimList);
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":Areas", clickAreas);
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":Bubbles", clickBubbles);
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":Objects", simpleObjectList);
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":Colliders", _colliders);
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":Sprites", _sprites);
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":Animators", _animators);
	}
	
	private void SaveCommon(string path)
	{
		// Snapshots the per-level singletons into one file each in the level folder and into
		// _binaryBlob: Pip, sound, abilities, camera, help, scene events, level flags and, when
		// present, the astral controller. Every one except AstralController is read without a null
		// check. LoadCommon reads the same files back.
		InspectSaveDirectory(path);
		PipData pipData = new PipData(Pip.Instance);
		BinarySaver.Save(pipData, path + "PipData.sav");
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":PipData", pipData);

		SoundData soundData = new SoundData(SoundManager.Instance);
		BinarySaver.Save(soundData, path + "SoundData.sav", new Type[] {typeof(KeyValue), typeof(ChannelData), typeof(SaveTable)});
		Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":SoundData", soundData);
		
		AbilitiesData abilities = new AbilitiesData(AbilityManager.Instance);
		BinarySaver.Save(abilities, path + "AbilitiesData.sav");
        Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":AbilitiesData", abilities);

        CameraData cameraData = new CameraData(FollowingCamera.Instance);
        BinarySaver.Save(cameraData, path + "CameraData.sav");
        Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":CameraData", cameraData);

        HelpData helpData = new HelpData(HelpManager.Instance);
        BinarySaver.Save(helpData, path + "HelpData.sav");
        Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":HelpData", helpData);

        // SceneManagerData and LevelData take no argument. Their constructors read
        // SceneEventsManager.Instance and BottomRightIndicatorController.Instance directly.
        SceneManagerData sceneData = new SceneManagerData();
        BinarySaver.Save(sceneData, path + "SceneManager.sav");
        Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":SceneManager", sceneData);
        
        LevelData levelData = new LevelData();
        BinarySaver.Save(levelData, path + "LevelData.sav");
        Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":LevelData", levelData);

       // AstralData is written only when an AstralController exists. The loaders treat a missing
       // entry as nothing to restore.
       if(AstralController.Instance != null)
       {
           AstralData astralData = new AstralData(AstralController.Instance);
           BinarySaver.Save(astralData, path + "AstralData.sav");
           Helpers.AddOrReplace(_binaryBlob, Application.loadedLevelName+":AstralData", astralData);
       }
	}
	
	//global data
	public void SaveGlobal()
    {
        // Marks the current scene as saved with a "HasSave<level>" key and records it under
        // "Level". It then writes the whole GlobalSaves table to the root Global.sav, which every
        // branch shares and whose presence HasSave checks. The same table object goes into the
        // blob under "Global".
        InspectSaveDirectory(GetRootSaveFolder);
        
        Debug.Log("SAVE= Save Has Save::"+GlobalSaves);
        Helpers.AddOrReplace(GlobalSaves, "HasSave"+Application.loadedLevelName, true);
        Helpers.AddOrReplace(GlobalSaves, "Level", Application.loadedLevelName);
        
        BinarySaver.Save(GlobalSaves, GetRootSaveFolder + "Global.sav");
        
        Helpers.AddOrReplace(_binaryBlob, "Global", GlobalSaves);
    }
	
	//world data
	public void SaveWorld(string path)
	{
		// Writes the branch-wide data that is not tied to a level: inventory item types, world
		// multi-object animations, the world events list and WorldData. These sit directly in the
		// branch folder and in the blob under plain keys.
		InspectSaveDirectory(path);
		
		Debug.Log("SAVE= Save world::"+path);

		// Only the item types are stored. LoadWorld re-adds items from these types through
		// InventoryController.Add.
		InventoryController.InventoryItem.ItemTypes[] invItems = new InventoryController.InventoryItem.ItemTypes[InventoryController.Instance.Items.Count];
		for (int i = 0; i < InventoryController.Instance.Items.Count; i++)
		{
			Debug.Log("SAVE= Save inventory item::"+InventoryController.Instance.Items[i].ItemType.ToString());
			invItems[i] = InventoryController.Instance.Items[i].ItemType;
		}

		BinarySaver.Save(invItems, path + "Inventory.sav");
		Helpers.AddOrReplace(_binaryBlob, "Inventory", invItems);

		// Unlike level objects, world animations are keyed by name alone, so their names must be
		// unique, because Hashtable.Add throws on a repeated key.
		Hashtable worldMulti = new Hashtable();
		for (int i = SaveObserver.Instance.WorldMultiAnimations.Length, a = 0; a < i; a++)
		{
			if (SaveObserver.Instance.WorldMultiAnimations[a] == null) continue;
			string name = SaveObserver.Instance.WorldMultiAnimations[a].name;
			MultiAnimData multiData = new MultiAnimData(SaveObserver.Instance.WorldMultiAnimations[a]);
			worldMulti.Add(name, multiData);
		}

		BinarySaver.Save(worldMulti, path + "WorldMulti.sav", new Type[] {typeof(MultiAnimData), typeof(TransformData)});
		Helpers.AddOrReplace(_binaryBlob, "WorldMulti", worldMulti);

		// Keys are the list indices 0 to n-1 as ints. LoadWorld relies on this when it reads
		// entries back with worldEvents[i] for i below Count.
		Hashtable worldEvents = new Hashtable();
		for (int i = 0; i < WorldEvents.Instance.WorldEventsList.Count; i++)
		{
			worldEvents.Add(i, WorldEvents.Instance.WorldEventsList[i]);
		}

		BinarySaver.Save(worldEvents, path + "WorldEvents.sav");
		Helpers.AddOrReplace(_binaryBlob, "WorldEvents", worldEvents);

		// The branch's previous WorldData decides PrevLevel. Moving to another level shifts the
		// old LastLevel into PrevLevel, staying keeps the old PrevLevel, and a first save uses the
		// current level. Example: last saved in A and now saving in B gives PrevLevel A and
		// LastLevel B; saving again in B keeps PrevLevel A.
		WorldData worldData = new WorldData();
		WorldData wData = BinarySaver.Load(path + "WorldData.sav", typeof(WorldData)) as WorldData;
		if (wData != null)
		{
			if (Application.loadedLevelName != wData.LastLevel)
			{
				Debug.Log("SAVE= Save world data, new location");
				worldData.PrevLevel = wData.LastLevel;
			}
			else
			{
				Debug.Log("SAVE= Save world data, same location");
				worldData.PrevLevel = wData.PrevLevel;
			}
		}
		else
		{
			//accures if player is new
			Debug.Log("SAVE= Save world data, first time");
			worldData.PrevLevel = Application.loadedLevelName;
		}
		
		//world
		worldData.SpikesCount = Pip.Instance.SpikesCount;
		
		//inventory
		worldData.Amulet1 = new UIImageData(InventoryController.Instance.Amulet1);
		worldData.Amulet2 = new UIImageData(InventoryController.Instance.Amulet2);
		worldData.Amulet3 = new UIImageData(InventoryController.Instance.Amulet3);
		worldData.Hand = new UIImageData(InventoryController.Instance.Hand);
		worldData.HandOn = new UIImageData(InventoryController.Instance.HandOn);
		worldData.Amulet1on = new UIImageData(InventoryController.Instance.Amulet1on);
		worldData.InventoryEnabled = InventoryController.Instance.Enabled;
		worldData.LastLevel = Application.loadedLevelName;
		
		// LoadBranchWorldData reads this file with the same UIImageData type list.
		BinarySaver.Save(worldData, path + "WorldData.sav", new Type[] {typeof(UIImageData)});
		Helpers.AddOrReplace(_binaryBlob, "WorldData", worldData);
		Debug.Log("SAVE= Save world data, last level::"+worldData.LastLevel+", prev loc::"+worldData.PrevLevel);
	}
	
	//global
	public void LoadGlobal()
    {
        // Replaces the in-memory GlobalSaves with Global.sav when that file exists; otherwise the
        // current table is kept.
        Debug.Log("SAVE= Load global");
        if(HasSave)
            GlobalSaves = BinarySaver.Load(GetRootSaveFolder + "Global.sav", typeof(Hashtable)) as Hashtable;
    }
    
    public void LoadGlobalFromBlob(Hashtable blobTable)
    {
        // The HasSave gate checks the file on disk, not the blob, so without a local Global.sav
        // the blob's global table is ignored. With the file present, GlobalSaves becomes whatever
        // "Global" holds, or null if the key is missing.
        Debug.Log("SAVE= Load global from blob");
        if(HasSave)
            GlobalSaves = blobTable["Global"] as Hashtable;
    }
	
	//world
	public void LoadWorld(string path)
	{
		// Applies the branch-wide data. Inventory items go through InventoryController.Add one by
		// one, and world events are appended to WorldEventsList, so what the scene already holds
		// is not cleared first.
		Debug.Log("SAVE= Load World::"+path);
		// Inventory items
		InventoryController.InventoryItem.ItemTypes[] items = BinarySaver.Load(path + "Inventory.sav", typeof(InventoryController.InventoryItem.ItemTypes[])) as InventoryController.InventoryItem.ItemTypes[];
		if (items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				Debug.Log("SAVE= Load item to inventory::"+items[i].ToString());
				InventoryController.Instance.Add(items[i]);
			}
		}
		
		Hashtable worldMulti = BinarySaver.Load(path + "WorldMulti.sav", typeof(SaveTable), new Type[] {typeof(MultiAnimData), typeof(TransformData)}) as Hashtable;
		if (worldMulti != null)
		{
			for (int i = SaveObserver.Instance.WorldMultiAnimations.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.WorldMultiAnimations[a] == null) continue;
				string name = SaveObserver.Instance.WorldMultiAnimations[a].name;
				// Entries are looked up by the object's name. A missing entry skips only that
				// object.
				MultiAnimData mData = (MultiAnimData)worldMulti[name];

				if (mData == null) continue;
				
				// A saved current animation that was not playing is activated and frozen on the
				// saved sprite id, and a playing one is restarted with Play. An empty name means
				// nothing was active at save time, so the object is disabled.
				if (!string.IsNullOrEmpty(mData.CurrentAnimation))
				{
					if (!mData.CurrentAnimationPlaying)
					{
						SaveObserver.Instance.WorldMultiAnimations[a].ActivateAnimation(mData.CurrentAnimation, true);
						SaveObserver.Instance.WorldMultiAnimations[a].CurrentAnimation.Sprite.SetSprite(mData.CurrentAnimationSpriteId);
					}
					else
					{
						SaveObserver.Instance.WorldMultiAnimations[a].Play(mData.CurrentAnimation);
					}
				}
				else
				{
					SaveObserver.Instance.WorldMultiAnimations[a].Disable();
				}
				
				// add anims
				for (int j = 0; j < SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators.Length; j++)
				{
					// This loop and the two after it index the saved arrays by the object's
					// current AddAnimators, Sprites and Objects counts, so the saved arrays must
					// be at least that long.
					if (mData.AddAnimationsEnabled[j])
					{
						SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].gameObject.SetActive(true);
						SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].SetFrame(mData.AddAnimationFrame[j]);
						if (mData.AddAnimationPlaying[j])
						{
							SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].Play();
						}
					}
					else
					{
						SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].gameObject.SetActive(false);
					}
				}

				// sprites
				for (int j = 0; j < SaveObserver.Instance.WorldMultiAnimations[a].Sprites.Length; j++)
				{
					SaveObserver.Instance.WorldMultiAnimations[a].Sprites[j].gameObject.SetActive(mData.SpritesEnabled[j]);
				
					Debug.Log("SAVE= Load WMOA::"+SaveObserver.Instance.WorldMultiAnimations[a].name+", sprite::"+SaveObserver.Instance.WorldMultiAnimations[a].Sprites[j].name+", active::"+mData.SpritesEnabled[j]);
				}

				// objects + trasform
				for (int j = 0; j < SaveObserver.Instance.WorldMultiAnimations[a].Objects.Length; j++)
				{
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].SetActive(mData.ObjectsEnabled[j]);
					
					TransformData td = mData.ObjectsTransform[j];
					
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].transform.localPosition = new Vector3(td.PositionX, td.PositionY, td.PositionZ);
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].transform.localScale = new Vector3(td.ScaleX, td.ScaleY, td.ScaleZ);
					// Position and scale are restored as local values, but rotation is set as
					// world rotation, matching how TransformData captures it.
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].transform.rotation = new Quaternion(td.RotationX, td.RotationY, td.RotationZ, td.RotationW);
				}
			}
		}
		
		Hashtable worldEvents = BinarySaver.Load(path + "WorldEvents.sav", typeof(SaveTable)) as Hashtable;
		if (worldEvents != null)
		{
			for (int i = 0; i < worldEvents.Count; i++)
			{
				// Each saved event is rebuilt through the WorldEvent constructor from its five
				// fields, rather than adding the deserialized object itself.
				WorldEvents.WorldEvent we = (WorldEvents.WorldEvent)worldEvents[i];
				WorldEvents.Instance.WorldEventsList.Add(new WorldEvents.WorldEvent(we.EventName, we.Tag, we.BoolData, we.IntData, we.StrData));
			}
		}

		WorldData wData = BinarySaver.Load(path + "WorldData.sav", typeof(WorldData)) as WorldData;
		if (wData != null)
		{
			// If the save was made in another level, that level becomes PrevLocation; if it was
			// made here, the saved PrevLevel carries over. Example: a save made in A and loaded
			// into B gives PrevLocation A, while loading it into A gives the PrevLevel stored with
			// that save.
			if (wData.LastLevel != Application.loadedLevelName)
			{
				Globals.Instance.PrevLocation = wData.LastLevel;
			}
			else
			{
				Globals.Instance.PrevLocation = wData.PrevLevel;
			}
			
			Globals.Instance.LastLocation = wData.LastLevel;
			
			//world
			Pip.Instance.SpikesCount = wData.SpikesCount;

			//inventory
			InventoryController.Instance.Amulet1.gameObject.SetActive(wData.Amulet1.isActive);
			InventoryController.Instance.Amulet1.color = wData.Amulet1.GetColor;
			InventoryController.Instance.Amulet2.gameObject.SetActive(wData.Amulet2.isActive);
			InventoryController.Instance.Amulet2.color = wData.Amulet2.GetColor;
			InventoryController.Instance.Amulet3.gameObject.SetActive(wData.Amulet3.isActive);
			InventoryController.Instance.Amulet3.color = wData.Amulet3.GetColor;
			InventoryController.Instance.Hand.gameObject.SetActive(wData.Hand.isActive);
			InventoryController.Instance.Hand.color = wData.Hand.GetColor;
			InventoryController.Instance.HandOn.gameObject.SetActive(wData.HandOn.isActive);
			InventoryController.Instance.HandOn.color = wData.HandOn.GetColor;
			InventoryController.Instance.Amulet1on.gameObject.SetActive(wData.Amulet1on.isActive);
			InventoryController.Instance.Amulet1on.color = wData.Amulet1on.GetColor;
			InventoryController.Instance.Enabled = wData.InventoryEnabled;
			Debug.Log("SAVE= Load inventory enabled::"+wData.InventoryEnabled);
		}
		else
		{
			// With no WorldData the branch is treated as new and the current scene becomes
			// LastLocation. PrevLocation is left unchanged.
			Globals.Instance.LastLocation = Application.loadedLevelName;
		}
	}

	public void LoadWorldFromBlob(Hashtable blobTable)
	{
		// Mirrors LoadWorld but reads the plain blob keys Inventory, WorldMulti, WorldEvents and
		// WorldData instead of files. A change to either method needs the same change in the
		// other.
		Debug.Log("SAVE= Load World from blob");
		// Inventory items
		InventoryController.InventoryItem.ItemTypes[] items = blobTable["Inventory"] as InventoryController.InventoryItem.ItemTypes[];
		if (items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				Debug.Log("SAVE= Load item to inventory::"+items[i].ToString());
				InventoryController.Instance.Add(items[i]);
			}
		}
		
		Hashtable worldMulti = blobTable["WorldMulti"] as Hashtable;
		if (worldMulti != null)
		{
			for (int i = SaveObserver.Instance.WorldMultiAnimations.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.WorldMultiAnimations[a] == null) continue;
				string name = SaveObserver.Instance.WorldMultiAnimations[a].name;
				MultiAnimData mData = (MultiAnimData)worldMulti[name];

				if (mData == null) continue;
				
				if (!string.IsNullOrEmpty(mData.CurrentAnimation))
				{
					if (!mData.CurrentAnimationPlaying)
					{
						SaveObserver.Instance.WorldMultiAnimations[a].ActivateAnimation(mData.CurrentAnimation, true);
						SaveObserver.Instance.WorldMultiAnimations[a].CurrentAnimation.Sprite.SetSprite(mData.CurrentAnimationSpriteId);
					}
					else
					{
						SaveObserver.Instance.WorldMultiAnimations[a].Play(mData.CurrentAnimation);
					}
				}
				else
				{
					SaveObserver.Instance.WorldMultiAnimations[a].Disable();
				}
				
				// add anims
				for (int j = 0; j < SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators.Length; j++)
				{
					if (mData.AddAnimationsEnabled[j])
					{
						SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].gameObject.SetActive(true);
						SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].SetFrame(mData.AddAnimationFrame[j]);
						if (mData.AddAnimationPlaying[j])
						{
							SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].Play();
						}
					}
					else
					{
						SaveObserver.Instance.WorldMultiAnimations[a].AddAnimators[j].gameObject.SetActive(false);
					}
				}

				// sprites
				for (int j = 0; j < SaveObserver.Instance.WorldMultiAnimations[a].Sprites.Length; j++)
				{
					SaveObserver.Instance.WorldMultiAnimations[a].Sprites[j].gameObject.SetActive(mData.SpritesEnabled[j]);
				
					Debug.Log("SAVE= Load WMOA::"+SaveObserver.Instance.WorldMultiAnimations[a].name+", sprite::"+SaveObserver.Instance.WorldMultiAnimations[a].Sprites[j].name+", active::"+mData.SpritesEnabled[j]);
				}

				// objects + trasform
				for (int j = 0; j < SaveObserver.Instance.WorldMultiAnimations[a].Objects.Length; j++)
				{
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].SetActive(mData.ObjectsEnabled[j]);
					
					TransformData td = mData.ObjectsTransform[j];
					
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].transform.localPosition = new Vector3(td.PositionX, td.PositionY, td.PositionZ);
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].transform.localScale = new Vector3(td.ScaleX, td.ScaleY, td.ScaleZ);
					SaveObserver.Instance.WorldMultiAnimations[a].Objects[j].transform.rotation = new Quaternion(td.RotationX, td.RotationY, td.RotationZ, td.RotationW);
				}
			}
		}
		
		Hashtable worldEvents = blobTable["WorldEvents"] as Hashtable;
		if (worldEvents != null)
		{
			for (int i = 0; i < worldEvents.Count; i++)
			{
				WorldEvents.WorldEvent we = (WorldEvents.WorldEvent)worldEvents[i];
				WorldEvents.Instance.WorldEventsList.Add(new WorldEvents.WorldEvent(we.EventName, we.Tag, we.BoolData, we.IntData, we.StrData));
			}
		}

		WorldData wData = blobTable["WorldData"] as WorldData;
		if (wData != null)
		{
			if (wData.LastLevel != Application.loadedLevelName)
			{
				Globals.Instance.PrevLocation = wData.LastLevel;
			}
			else
			{
				Globals.Instance.PrevLocation = wData.PrevLevel;
			}
			
			Globals.Instance.LastLocation = wData.LastLevel;
			
			//world
			Pip.Instance.SpikesCount = wData.SpikesCount;

			//inventory
			InventoryController.Instance.Amulet1.gameObject.SetActive(wData.Amulet1.isActive);
			InventoryController.Instance.Amulet1.color = wData.Amulet1.GetColor;
			InventoryController.Instance.Amulet2.gameObject.SetActive(wData.Amulet2.isActive);
			InventoryController.Instance.Amulet2.color = wData.Amulet2.GetColor;
			InventoryController.Instance.Amulet3.gameObject.SetActive(wData.Amulet3.isActive);
			InventoryController.Instance.Amulet3.color = wData.Amulet3.GetColor;
			InventoryController.Instance.Hand.gameObject.SetActive(wData.Hand.isActive);
			InventoryController.Instance.Hand.color = wData.Hand.GetColor;
			InventoryController.Instance.HandOn.gameObject.SetActive(wData.HandOn.isActive);
			InventoryController.Instance.HandOn.color = wData.HandOn.GetColor;
			InventoryController.Instance.Amulet1on.gameObject.SetActive(wData.Amulet1on.isActive);
			InventoryController.Instance.Amulet1on.color = wData.Amulet1on.GetColor;
			InventoryController.Instance.Enabled = wData.InventoryEnabled;
			Debug.Log("SAVE= Load inventory enabled::"+wData.InventoryEnabled);
		}
		else
		{
			Globals.Instance.LastLocation = Application.loadedLevelName;
		}
	}
	
    //GLOBAL

    //Save file has some levels
    public bool LevelHasSave
    {
        get
        {
        	// True once SaveGlobal has run in this level for the loaded GlobalSaves, whichever
        	// branch it saved to. GlobalSaves must not be null.
        	bool savedLevel = GlobalSaves.ContainsKey("HasSave"+Application.loadedLevelName);
        	Debug.Log("SAVE= LevelHasSave::"+Application.loadedLevelName+"::"+savedLevel);
        	return savedLevel;
        }
    }
    
    public bool LevelHasSaves(int branchId, string levelName)
    {
        // Checks only that the level folder exists in the branch, not which files it holds.
        DirectoryInfo levelSaves = new DirectoryInfo(GetLevelSaveFolder(branchId, levelName));
        return levelSaves.Exists;
    }

    public void RemoveGlobalSave(string key)
    {
        // Removes the key from memory only. Global.sav keeps it until the next SaveGlobal writes
        // the table.
        if(GlobalSaves.ContainsKey(key))
		{
			GlobalSaves.Remove(key);
			Debug.Log("SAVE= Remove global save::"+key);
		}
    }

    // Any save exist
    public bool HasSave
    {
        // Any save means Global.sav exists at the root; branch folders are not consulted. Each
        // read also writes a log line.
        get 
        {
            bool hasSave = File.Exists(GetRootSaveFolder + "Global.sav");
            Debug.Log("SAVE= Has Global Saves::"+GetRootSaveFolder + "Global.sav::"+hasSave);
            return hasSave;
        }
    }
    
    public bool HasSaveBranch(int branch)
    {
        // A branch counts as present when its folder exists, even if the folder is empty.
        return Directory.Exists(GetBranchSaveFolder(branch));
    }

	// OTHER ////////////////////////////////////////////////////

	// Get data from card
	public WorldData LoadBranchWorldData(int branch)
	{
		// Reads one branch's WorldData without applying it to the scene. The result is whatever
		// the loader returns for that path.
		string path = GetBranchSaveFolder(branch);
		WorldData data = BinarySaver.Load(path + "WorldData.sav", typeof(WorldData), new Type[] {typeof(UIImageData)}) as WorldData;
		return data;
	}

	// COMMON LOAD //

	private void LoadObjects(string path)
	{
		// Reads all seven level tables first, then applies each kind only if its table loaded.
		// Objects are matched by the same name-plus-index keys SaveObjects built. Objects without
		// saved data keep their scene state.
		Hashtable _colliders = BinarySaver.Load(path + "Colliders.sav", typeof(SaveTable), new Type[] {typeof(ColliderData)}) as Hashtable;
		Hashtable _sprites = BinarySaver.Load(path + "Sprites.sav", typeof(SaveTable), new Type[] {typeof(SpriteData)}) as Hashtable;
		Hashtable _animators = BinarySaver.Load(path + "Animators.sav", typeof(SaveTable), new Type[] {typeof(AnimatorData)}) as Hashtable;

		Hashtable objList = BinarySaver.Load(path + "Objects.sav", typeof(SaveTable), new Type[] {typeof(TransformData)}) as Hashtable;
		Hashtable multiAnimList = BinarySaver.Load(path + "Multi.sav", typeof(SaveTable), new Type[] {typeof(MultiAnimData), typeof(TransformData)}) as Hashtable;
		Hashtable clickAreas = BinarySaver.Load(path + "Areas.sav", typeof(SaveTable), new Type[] {typeof(ClickAreaData)}) as Hashtable;
		Hashtable clickBubbles = BinarySaver.Load(path + "Bubbles.sav", typeof(SaveTable), new Type[] {typeof(ClickBubbleData)}) as Hashtable;

		if (_colliders != null)
		{
			for (int i = SaveObserver.Instance.SimpleColliders.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.SimpleColliders[a] == null) continue;
				string name = SaveObserver.Instance.SimpleColliders[a].name+a.ToString();
				ColliderData data = (ColliderData)_colliders[name];
				if (data == null) continue;
				SaveObserver.Instance.SimpleColliders[a].enabled = data.Enabled;
			}
		}
		
		if (_sprites != null)
		{
			Debug.Log("SAVE= Load sprites count::"+_sprites.Count+", path::"+path);
			for (int i = SaveObserver.Instance.Sprites.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.Sprites[a] == null)
				{
					continue;
				}
				string name = SaveObserver.Instance.Sprites[a].name + a.ToString();
				SpriteData data = (SpriteData)_sprites[name];
				if (data == null)
				{
					continue;
				}
				SaveObserver.Instance.Sprites[a].scale = new Vector3(data.ScaleX, data.ScaleY, data.ScaleZ);
				SaveObserver.Instance.Sprites[a].color = new Color(data.ColorR, data.ColorG, data.ColorB, data.ColorA);
				SaveObserver.Instance.Sprites[a].gameObject.SetActive(data.Enabled);
				
                SaveObserver.Instance.Sprites[a].FlipX = data.FlipX;
                SaveObserver.Instance.Sprites[a].FlipY = data.FlipY;
			}
		}
		
		if (_animators != null)
		{
			for (int i = SaveObserver.Instance.Animators.Length, a = 0; a < i; a++)
			{
				string name = SaveObserver.Instance.Animators[a].name + a.ToString();
				AnimatorData data = (AnimatorData)_animators[name];
				
				if (data == null) continue;

				if (data.Enabled)
				{
					SaveObserver.Instance.Animators[a].gameObject.SetActive(true);
					// A playing animator with a clip restarts: a saved frame of 0 uses Play, and
					// any other frame resumes with PlayFromFrame. Stopped animators get their
					// default clip from the saved sprite name and id and show that sprite, so they
					// appear as they were.
					if (data.isPlaying && !string.IsNullOrEmpty(data.ClipName))
					{
						if (data.Frame == 0)
						{
							SaveObserver.Instance.Animators[a].Play(data.ClipName);
						}
						else
						{
							SaveObserver.Instance.Animators[a].PlayFromFrame(data.ClipName, data.Frame);
						}
					}
					else
					{
						SaveObserver.Instance.Animators[a].DefaultClipId = SaveObserver.Instance.Animators[a].GetClipIdBySpriteNameAndId(data.SpriteName, data.SpriteId);
						SaveObserver.Instance.Animators[a].Sprite.SetSprite(data.SpriteId);
					}
				}
				else
				{
					// Disabled animators are stopped before they are deactivated.
					SaveObserver.Instance.Animators[a].Stop();
					SaveObserver.Instance.Animators[a].gameObject.SetActive(false);
				}
			}
		}

		if (objList != null)
		{
			for (int i = SaveObserver.Instance.SimpleObjects.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.SimpleObjects[a] == null) continue;

				string name = SaveObserver.Instance.SimpleObjects[a].name+a.ToString();
				TransformData t = (TransformData)objList[name];

				Debug.Log("SAVE= load object::"+name+"::tdata::"+t);
				if (t == null)
					continue;

				SaveObserver.Instance.SimpleObjects[a].transform.localPosition = new Vector3(t.PositionX, t.PositionY, t.PositionZ);
				SaveObserver.Instance.SimpleObjects[a].transform.localScale = new Vector3(t.ScaleX, t.ScaleY, t.ScaleZ);
				SaveObserver.Instance.SimpleObjects[a].transform.rotation = new Quaternion(t.RotationX, t.RotationY, t.RotationZ, t.RotationW);
				SaveObserver.Instance.SimpleObjects[a].SetActive(t.Active);
			}
		}
		
		if (multiAnimList != null)
		{
			for (int i = SaveObserver.Instance.MultiAnimations.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.MultiAnimations[a] == null) continue;

				string name = SaveObserver.Instance.MultiAnimations[a].name+a.ToString();
				MultiAnimData data = (MultiAnimData)multiAnimList[name];
				if (data == null) continue;
				
				Debug.Log("SAVE= load current anim::"+name+", "+data.CurrentAnimation);

				if (SaveObserver.Instance.MultiAnimations[a] == null)
				{
					Debug.Log("SAVE= Multi anim object is NULL::"+data.CurrentAnimation);
					continue;
				}
				
				if (!string.IsNullOrEmpty(data.CurrentAnimation))
				{
					if (!data.CurrentAnimationPlaying)
					{
						SaveObserver.Instance.MultiAnimations[a].ActivateAnimation(data.CurrentAnimation, true);
						Debug.Log("SAVE= current anim not playing::"+name+", "+data.CurrentAnimation+"::"+SaveObserver.Instance.MultiAnimations[a].CurrentAnimation.Sprite+"::"+data.CurrentAnimationSpriteId);
						SaveObserver.Instance.MultiAnimations[a].CurrentAnimation.Sprite.SetSprite(data.CurrentAnimationSpriteId);
					}
					else
					{
						SaveObserver.Instance.MultiAnimations[a].Play(data.CurrentAnimation);
					}
				}
				else
				{
					SaveObserver.Instance.MultiAnimations[a].Disable();
				}
				
				// add anims
				for (int j = 0; j < SaveObserver.Instance.MultiAnimations[a].AddAnimators.Length; j++)
				{
					// When the scene has more AddAnimators than the save recorded, the extra ones
					// are skipped and keep their scene state.
					if (j >= data.AddAnimationsEnabled.Length) continue;
					
					Debug.Log("LOAD= load add anim::"+SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].name+", is active::"+data.AddAnimationsEnabled[j]+", playing::"+data.AddAnimationPlaying[j]);
					if (data.AddAnimationsEnabled[j])
					{
						// Additional animators are activated, played and looked up through the
						// parent by their GameObject name.
						SaveObserver.Instance.MultiAnimations[a].ActivateAdditional(SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name, true);
						SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].SetFrame(data.AddAnimationFrame[j]);
						if (data.AddAnimationPlaying[j])
						{
							SaveObserver.Instance.MultiAnimations[a].PlayAdditional(SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name);
						}
						else
						{
							Debug.Log("LOAD= add anim static info::"+SaveObserver.Instance.MultiAnimations[a].name+",:"+SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name+",:"+data.AddAnimationSpriteId + ",:"+j+",:"+SaveObserver.Instance.MultiAnimations[a].gameObject.activeSelf);
							// A stopped additional animator gets the saved sprite id, on top of
							// the frame set just above.
							SaveObserver.Instance.MultiAnimations[a].GetAdditional(SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name).Sprite.spriteId = data.AddAnimationSpriteId[j];
						}
					}
					else
					{
						SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.SetActive(false);
					}
				}

				// sprites
				for (int j = 0; j < SaveObserver.Instance.MultiAnimations[a].Sprites.Length; j++)
				{
					SaveObserver.Instance.MultiAnimations[a].Sprites[j].gameObject.SetActive(data.SpritesEnabled[j]);
				}

				// objects + trasform
				for (int j = 0; j < SaveObserver.Instance.MultiAnimations[a].Objects.Length; j++)
				{
					// Stops at the saved count when the scene has more Objects than were recorded.
					if (data.ObjectsEnabled.Length <= j)
					{
						break;
					}
					SaveObserver.Instance.MultiAnimations[a].Objects[j].SetActive(data.ObjectsEnabled[j]);
					
					TransformData td = data.ObjectsTransform[j];
					
					SaveObserver.Instance.MultiAnimations[a].Objects[j].transform.localPosition = new Vector3(td.PositionX, td.PositionY, td.PositionZ);
					SaveObserver.Instance.MultiAnimations[a].Objects[j].transform.localScale = new Vector3(td.ScaleX, td.ScaleY, td.ScaleZ);
					SaveObserver.Instance.MultiAnimations[a].Objects[j].transform.rotation = new Quaternion(td.RotationX, td.RotationY, td.RotationZ, td.RotationW);
				}
			}
		}
		
		// Both the GameObject's active state and the component's enabled flag are restored, since
		// ClickAreaData captures them separately.
		if (clickAreas != null)
		{
			for (int i = SaveObserver.Instance.ClickAreas.Length, a = 0; a < i; a++)
			{
				string name = SaveObserver.Instance.ClickAreas[a].name+a.ToString();
				
				ClickAreaData data = (ClickAreaData)clickAreas[name];
				if (data == null) continue;

				SaveObserver.Instance.ClickAreas[a].gameObject.SetActive(data.ObjectActive);
				SaveObserver.Instance.ClickAreas[a].enabled = data.Enabled;
			}
		}
		
		if (clickBubbles != null)
		{
			for (int i = SaveObserver.Instance.ClickBubbles.Length, a = 0; a < i; a++)
			{
				string name = SaveObserver.Instance.ClickBubbles[a].name+a.ToString();
				
				ClickBubbleData data = (ClickBubbleData)clickBubbles[name];
				if (data == null) continue;

				SaveObserver.Instance.ClickBubbles[a].Enabled = data.Enabled;
			}
		}
	}
	
	private void LoadObjectsFromBlob(Hashtable blobTable)
	{
		// Blob version of LoadObjects: the seven tables come from "<current level>:<Kind>" keys.
		// Its Objects loop reads the saved arrays at every scene index, so they must be at least
		// as long as the scene's Objects array.
		Hashtable _colliders = blobTable[Application.loadedLevelName+":Colliders"] as Hashtable;
		Hashtable _sprites = blobTable[Application.loadedLevelName+":Sprites"] as Hashtable;
		Hashtable _animators = blobTable[Application.loadedLevelName+":Animators"] as Hashtable;

		Hashtable objList = blobTable[Application.loadedLevelName+":Objects"] as Hashtable;
		Hashtable multiAnimList = blobTable[Application.loadedLevelName+":Multi"] as Hashtable;
		Hashtable clickAreas = blobTable[Application.loadedLevelName+":Areas"] as Hashtable;
		Hashtable clickBubbles = blobTable[Application.loadedLevelName+":Bubbles"] as Hashtable;

		if (_colliders != null)
		{
			for (int i = SaveObserver.Instance.SimpleColliders.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.SimpleColliders[a] == null) continue;
				string name = SaveObserver.Instance.SimpleColliders[a].name+a.ToString();
				ColliderData data = (ColliderData)_colliders[name];
				if (data == null) continue;
				SaveObserver.Instance.SimpleColliders[a].enabled = data.Enabled;
			}
		}
		
		if (_sprites != null)
		{
			Debug.Log("SAVE= Load sprites from blob count::"+_sprites.Count);
			for (int i = SaveObserver.Instance.Sprites.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.Sprites[a] == null)
					continue;
				
				string name = SaveObserver.Instance.Sprites[a].name + a.ToString();
				SpriteData data = (SpriteData)_sprites[name];
				if (data == null)
					continue;

				SaveObserver.Instance.Sprites[a].scale = new Vector3(data.ScaleX, data.ScaleY, data.ScaleZ);
				SaveObserver.Instance.Sprites[a].color = new Color(data.ColorR, data.ColorG, data.ColorB, data.ColorA);
				SaveObserver.Instance.Sprites[a].gameObject.SetActive(data.Enabled);
				
                SaveObserver.Instance.Sprites[a].FlipX = data.FlipX;
                SaveObserver.Instance.Sprites[a].FlipY = data.FlipY;
			}
		}
		
		if (_animators != null)
		{
			for (int i = SaveObserver.Instance.Animators.Length, a = 0; a < i; a++)
			{
				string name = SaveObserver.Instance.Animators[a].name + a.ToString();
				AnimatorData data = (AnimatorData)_animators[name];
				
				if (data == null) continue;

				if (data.Enabled)
				{
					SaveObserver.Instance.Animators[a].gameObject.SetActive(true);
					if (data.isPlaying && !string.IsNullOrEmpty(data.ClipName))
					{
						if (data.Frame == 0)
						{
							SaveObserver.Instance.Animators[a].Play(data.ClipName);
						}
						else
						{
							SaveObserver.Instance.Animators[a].PlayFromFrame(data.ClipName, data.Frame);
						}
					}
					else
					{
						SaveObserver.Instance.Animators[a].DefaultClipId = SaveObserver.Instance.Animators[a].GetClipIdBySpriteNameAndId(data.SpriteName, data.SpriteId);
						SaveObserver.Instance.Animators[a].Sprite.SetSprite(data.SpriteId);
					}
				}
				else
				{
					SaveObserver.Instance.Animators[a].Stop();
					SaveObserver.Instance.Animators[a].gameObject.SetActive(false);
				}
			}
		}

		if (objList != null)
		{
			for (int i = SaveObserver.Instance.SimpleObjects.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.SimpleObjects[a] == null) continue;

				string name = SaveObserver.Instance.SimpleObjects[a].name+a.ToString();
				TransformData t = (TransformData)objList[name];

				Debug.Log("SAVE= load object::"+name+"::tdata::"+t);
				if (t == null)
					continue;

				SaveObserver.Instance.SimpleObjects[a].transform.localPosition = new Vector3(t.PositionX, t.PositionY, t.PositionZ);
				SaveObserver.Instance.SimpleObjects[a].transform.localScale = new Vector3(t.ScaleX, t.ScaleY, t.ScaleZ);
				SaveObserver.Instance.SimpleObjects[a].transform.rotation = new Quaternion(t.RotationX, t.RotationY, t.RotationZ, t.RotationW);
				SaveObserver.Instance.SimpleObjects[a].SetActive(t.Active);
			}
		}
		
		if (multiAnimList != null)
		{
			for (int i = SaveObserver.Instance.MultiAnimations.Length, a = 0; a < i; a++)
			{
				if (SaveObserver.Instance.MultiAnimations[a] == null) continue;

				string name = SaveObserver.Instance.MultiAnimations[a].name+a.ToString();
				MultiAnimData data = (MultiAnimData)multiAnimList[name];
				if (data == null) continue;
				
				Debug.Log("SAVE= load current anim::"+name+", "+data.CurrentAnimation);

				if (SaveObserver.Instance.MultiAnimations[a] == null)
				{
					Debug.Log("SAVE= Multi anim object is NULL::"+data.CurrentAnimation);
					continue;
				}
				
				if (!string.IsNullOrEmpty(data.CurrentAnimation))
				{
					if (!data.CurrentAnimationPlaying)
					{
						SaveObserver.Instance.MultiAnimations[a].ActivateAnimation(data.CurrentAnimation, true);
						SaveObserver.Instance.MultiAnimations[a].CurrentAnimation.Sprite.SetSprite(data.CurrentAnimationSpriteId);
					}
					else
					{
						SaveObserver.Instance.MultiAnimations[a].Play(data.CurrentAnimation);
					}
				}
				else
				{
					SaveObserver.Instance.MultiAnimations[a].Disable();
				}
				
				// add anims
				for (int j = 0; j < SaveObserver.Instance.MultiAnimations[a].AddAnimators.Length; j++)
				{
					if (j >= data.AddAnimationsEnabled.Length) continue;
					
					Debug.Log("LOAD= load add anim::"+SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].name+", is active::"+data.AddAnimationsEnabled[j]+", playing::"+data.AddAnimationPlaying[j]);
					if (data.AddAnimationsEnabled[j])
					{
						SaveObserver.Instance.MultiAnimations[a].ActivateAdditional(SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name, true);
						SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].SetFrame(data.AddAnimationFrame[j]);
						if (data.AddAnimationPlaying[j])
						{
							SaveObserver.Instance.MultiAnimations[a].PlayAdditional(SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name);
						}
						else
						{
							Debug.Log("LOAD= add anim static info::"+SaveObserver.Instance.MultiAnimations[a].name+",:"+SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name+",:"+data.AddAnimationSpriteId + ",:"+j+",:"+SaveObserver.Instance.MultiAnimations[a].gameObject.activeSelf);
							SaveObserver.Instance.MultiAnimations[a].GetAdditional(SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.name).Sprite.spriteId = data.AddAnimationSpriteId[j];
						}
					}
					else
					{
						SaveObserver.Instance.MultiAnimations[a].AddAnimators[j].gameObject.SetActive(false);
					}
				}

				// sprites
				for (int j = 0; j < SaveObserver.Instance.MultiAnimations[a].Sprites.Length; j++)
				{
					SaveObserver.Instance.MultiAnimations[a].Sprites[j].gameObject.SetActive(data.SpritesEnabled[j]);
				}

				// objects + trasform
				for (int j = 0; j < SaveObserver.Instance.MultiAnimations[a].Objects.Length; j++)
				{
					SaveObserver.Instance.MultiAnimations[a].Objects[j].SetActive(data.ObjectsEnabled[j]);
					
					TransformData td = data.ObjectsTransform[j];
					
					SaveObserver.Instance.MultiAnimations[a].Objects[j].transform.localPosition = new Vector3(td.PositionX, td.PositionY, td.PositionZ);
					SaveObserver.Instance.MultiAnimations[a].Objects[j].transform.localScale = new Vector3(td.ScaleX, td.ScaleY, td.ScaleZ);
					SaveObserver.Instance.MultiAnimations[a].Objects[j].transform.rotation = new Quaternion(td.RotationX, td.RotationY, td.RotationZ, td.RotationW);
				}
			}
		}
		
		if (clickAreas != null)
		{
			for (int i = SaveObserver.Instance.ClickAreas.Length, a = 0; a < i; a++)
			{
				string name = SaveObserver.Instance.ClickAreas[a].name+a.ToString();
				
				ClickAreaData data = (ClickAreaData)clickAreas[name];
				if (data == null) continue;

				SaveObserver.Instance.ClickAreas[a].gameObject.SetActive(data.ObjectActive);
				SaveObserver.Instance.ClickAreas[a].enabled = data.Enabled;
			}
		}
		
		if (clickBubbles != null)
		{
			for (int i = SaveObserver.Instance.ClickBubbles.Length, a = 0; a < i; a++)
			{
				string name = SaveObserver.Instance.ClickBubbles[a].name+a.ToString();
				
				ClickBubbleData data = (ClickBubbleData)clickBubbles[name];
				if (data == null) continue;

				SaveObserver.Instance.ClickBubbles[a].Enabled = data.Enabled;
			}
		}
	}
	
	private void LoadCommon(string path)
	{
		// Restores the per-level singletons from the level folder. PipData acts as the marker:
		// without it the method logs an error and returns. After that point every file except
		// AstralData must be present, because the others are used without null checks.
		PipData pipData = BinarySaver.Load(path + "PipData.sav", typeof(PipData)) as PipData;
		
		if (pipData == null)
		{
		    Debug.LogError("SAVE= No common data::"+path);
		    return;
		}
		
		// Pip is placed from the saved x, y and direction, then rotated about z by the saved
		// angle.
		Pip.Instance.PlacePip(pipData.PosX, pipData.PosY, pipData.Dir);
		Pip.Instance.transform.rotation = Quaternion.Euler(new Vector3(0, 0, pipData.Angle));
		Pip.Instance.isActive = pipData.isActive;
		Pip.Instance.isAnimIdleDisabled = pipData.isAnimIdleDisabled;

		if (pipData.isVisible)
		{
			Pip.Instance.Show();
		}
		else
		{
			Pip.Instance.Hide();
		}

		SoundData soundData = BinarySaver.Load(path + "SoundData.sav", typeof(SoundData), new Type[] {typeof(KeyValue), typeof(ChannelData), typeof(SaveTable)}) as SoundData;
		SoundManager.Instance.SfxVolume = soundData.SfxVolume;
		SoundManager.Instance.MusVolume = soundData.MusVolume;
		SoundManager.Instance.ApplyVolume();

		if (soundData.IsMusicPlaying)
		{
			SoundManager.Instance.PlayMusic(soundData.MusicClipName);
			Debug.Log("SAVE= Load music::"+soundData.MusicClipName);
		}

		// Channels other than mus and sfx are re-created with their mixer group, pan, pitch and
		// volume. Only sounds that were both playing and looping are restarted.
		foreach (ChannelData channel in soundData.Channels.Values)
		{
			Debug.Log("SAVE= LoadChannel::"+channel.ChannelName+", clip::"+channel.ClipName);
			SoundManager.Instance.AddChannel(channel.ChannelName, channel.MixerGroup);

			SoundManager.Instance.SetChannelPan(channel.ChannelName, channel.Pan);
			SoundManager.Instance.SetChannelPitch(channel.ChannelName, channel.Pitch);
			SoundManager.Instance.GetChannelAudio(channel.ChannelName).volume = channel.Volume;

			if (channel.IsPlaying && channel.Loop)
			{
				SoundManager.Instance.PlaySoundLoop(channel.ChannelName, channel.ClipName);
			}
		}

		AbilitiesData abilities = BinarySaver.Load(path + "AbilitiesData.sav", typeof(AbilitiesData)) as AbilitiesData;
		AbilityManager.Instance.AbilitiesList = abilities.AbilitiesList;
		AbilityManager.Instance.ShowHidenAbilities();
		Debug.Log("SAVE= Load ability::"+abilities.AbilitiesList[0]);
		
		CameraData camData = BinarySaver.Load(path + "CameraData.sav", typeof(CameraData)) as CameraData;
		// FollowSpeed and FreeViewSpeed are stored in CameraData but not applied here.
		FollowingCamera.Instance.Zoom = camData.Zoom;
		FollowingCamera.Instance.ZoomSpeed = camData.ZoomSpeed;
		FollowingCamera.Instance.TraectoryHeight = camData.TraectoryHeight;
		FollowingCamera.Instance.TraectoryHeightOffset = camData.TraectoryHeightOffset;
		FollowingCamera.Instance.DragDropEnabled = camData.DragDropEnabled;
		FollowingCamera.Instance.ForceZoom = camData.Zoom;
		FollowingCamera.Instance.transform.localPosition = new Vector3(camData.PosX, camData.PosY, camData.PosZ);

		HelpData helpData = BinarySaver.Load(path + "HelpData.sav", typeof(HelpData)) as HelpData;
		
		HelpManager.Instance.CurrentTag = helpData.CurrentTag;
		// Per-item help flags are applied only when the saved count equals the current HelpItems
		// count. Example: 5 saved flags and 6 items skip the loop, while CurrentTag and
		// HelpEnabled are still restored.
		if (helpData.AlreadyShown.Length == HelpManager.Instance.HelpItems.Count)
		{
			for (int i = 0; i < helpData.AlreadyShown.Length; i++)
			{
				HelpManager.Instance.HelpItems[i].AlreadyShown = helpData.AlreadyShown[i];
				HelpManager.Instance.HelpItems[i].Disabled = helpData.Disabled[i];
			}
		}
		HelpManager.Instance.HelpEnabled = helpData.HelpEnabled;
		
		// HelpManager.Load runs only when help is enabled and a tag was saved.
		if (helpData.HelpEnabled && !string.IsNullOrEmpty(helpData.CurrentTag))
		{
		    HelpManager.Instance.Load();
		}

		SceneManagerData sceneData = BinarySaver.Load(path + "SceneManager.sav", typeof(SceneManagerData)) as SceneManagerData;
		// Scene events are cleared and rebuilt from the parallel Events and States arrays, so the
		// manager ends with exactly the saved list.
		SceneEventsManager.Instance.Clear();
		for (int i = 0; i < sceneData.Events.Length; i++)
		{
			SceneEventsManager.Instance.Events.Add(sceneData.Events[i]);
			SceneEventsManager.Instance.EventStates.Add(sceneData.States[i]);
			Debug.Log("Load event::"+sceneData.Events[i]+",:"+ sceneData.States[i]);
		}
		

		LevelData levelData = BinarySaver.Load(path + "LevelData.sav", typeof(LevelData)) as LevelData;
		BottomRightIndicatorController.Instance.HelpEnabled = levelData.HelpEnabled;

		AstralData astralData = BinarySaver.Load(path + "AstralData.sav", typeof(AstralData)) as AstralData;
		// A missing AstralData means nothing to restore. When it is present,
		// AstralController.Instance must exist.
		if (astralData != null)
		{
			AstralController.Instance.SetSettings(astralData.Size, astralData.Speed, astralData.Filter, astralData.DisableInCutscenes, astralData.Mute, astralData.SwitchShaders);
		}
	}
	
	private void LoadCommonFromBlob(Hashtable blobTable)
	{
		// Blob version of LoadCommon, reading "<current level>:<Kind>" keys. It has the same early
		// return without PipData and needs the other sections to exist in the same way.
		PipData pipData = blobTable[Application.loadedLevelName+":PipData"] as PipData;
		
		if (pipData == null)
		{
		    Debug.LogError("SAVE= No common data in blob ::PipData::");
		    return;
		}
		
		Pip.Instance.PlacePip(pipData.PosX, pipData.PosY, pipData.Dir);
		Pip.Instance.transform.rotation = Quaternion.Euler(new Vector3(0, 0, pipData.Angle));
		Pip.Instance.isActive = pipData.isActive;
		Pip.Instance.isAnimIdleDisabled = pipData.isAnimIdleDisabled;

		if (pipData.isVisible)
		{
			Pip.Instance.Show();
		}
		else
		{
			Pip.Instance.Hide();
		}

		SoundData soundData = blobTable[Application.loadedLevelName+":SoundData"] as SoundData;
		SoundManager.Instance.SfxVolume = soundData.SfxVolume;
		SoundManager.Instance.MusVolume = soundData.MusVolume;
		SoundManager.Instance.ApplyVolume();

		if (soundData.IsMusicPlaying)
		{
			SoundManager.Instance.PlayMusic(soundData.MusicClipName);
			Debug.Log("SAVE= Load music::"+soundData.MusicClipName);
		}

		foreach (ChannelData channel in soundData.Channels.Values)
		{
			Debug.Log("SAVE= LoadChannel::"+channel.ChannelName+", clip::"+channel.ClipName);
			SoundManager.Instance.AddChannel(channel.ChannelName, channel.MixerGroup);

			SoundManager.Instance.SetChannelPan(channel.ChannelName, channel.Pan);
			SoundManager.Instance.SetChannelPitch(channel.ChannelName, channel.Pitch);
			SoundManager.Instance.GetChannelAudio(channel.ChannelName).volume = channel.Volume;

			if (channel.IsPlaying && channel.Loop)
			{
				SoundManager.Instance.PlaySoundLoop(channel.ChannelName, channel.ClipName);
			}
		}

		AbilitiesData abilities = blobTable[Application.loadedLevelName+":AbilitiesData"] as AbilitiesData;
		AbilityManager.Instance.AbilitiesList = abilities.AbilitiesList;
		AbilityManager.Instance.ShowHidenAbilities();
		Debug.Log("SAVE= Load ability::"+abilities.AbilitiesList[0]);
		
		CameraData camData = blobTable[Application.loadedLevelName+":CameraData"] as CameraData;
		FollowingCamera.Instance.Zoom = camData.Zoom;
		FollowingCamera.Instance.ZoomSpeed = camData.ZoomSpeed;
		FollowingCamera.Instance.TraectoryHeight = camData.TraectoryHeight;
		FollowingCamera.Instance.TraectoryHeightOffset = camData.TraectoryHeightOffset;
		FollowingCamera.Instance.DragDropEnabled = camData.DragDropEnabled;
		FollowingCamera.Instance.ForceZoom = camData.Zoom;
		FollowingCamera.Instance.transform.localPosition = new Vector3(camData.PosX, camData.PosY, camData.PosZ);

		HelpData helpData = blobTable[Application.loadedLevelName+":HelpData"] as HelpData;
		HelpManager.Instance.CurrentTag = helpData.CurrentTag;
		if (helpData.AlreadyShown.Length == HelpManager.Instance.HelpItems.Count)
		{
			for (int i = 0; i < helpData.AlreadyShown.Length; i++)
			{
				HelpManager.Instance.HelpItems[i].AlreadyShown = helpData.AlreadyShown[i];
				HelpManager.Instance.HelpItems[i].Disabled = helpData.Disabled[i];
			}
		}
		HelpManager.Instance.HelpEnabled = helpData.HelpEnabled;
		
		if (helpData.HelpEnabled && !string.IsNullOrEmpty(helpData.CurrentTag))
		{
		    HelpManager.Instance.Load();
		}

		SceneManagerData sceneData = blobTable[Application.loadedLevelName+":SceneManager"] as SceneManagerData;
		SceneEventsManager.Instance.Clear();
		for (int i = 0; i < sceneData.Events.Length; i++)
		{
			SceneEventsManager.Instance.Events.Add(sceneData.Events[i]);
			SceneEventsManager.Instance.EventStates.Add(sceneData.States[i]);
			Debug.Log("Load event::"+sceneData.Events[i]+",:"+ sceneData.States[i]);
		}
		

		LevelData levelData = blobTable[Application.loadedLevelName+":LevelData"] as LevelData;
		BottomRightIndicatorController.Instance.HelpEnabled = levelData.HelpEnabled;

		AstralData astralData = blobTable[Application.loadedLevelName+":AstralData"] as AstralData;
		if (astralData != null)
		{
			AstralController.Instance.SetSettings(astralData.Size, astralData.Speed, astralData.Filter, astralData.DisableInCutscenes, astralData.Mute, astralData.SwitchShaders);
		}
	}

	public void DeleteBranch(int branchId)
	{
		// Deletes a branch folder and everything in it; a missing folder is left alone. Global.sav
		// at the root is not touched.
		DirectoryInfo branchSaves = new DirectoryInfo(GetBranchSaveFolder(branchId));
		if (branchSaves.Exists)
		{
			branchSaves.Delete(true);
			Debug.Log("SAVE= Saves deleted for branch::"+branchId);
		}
	}
	
	public void DeleteLevel(int branchId, string levelName)
	{
		// Deletes one level's folder inside a branch. Branch-wide files and blob.sav stay, so the
		// blob can still hold that level's sections.
		DirectoryInfo branchSaves = new DirectoryInfo(GetLevelSaveFolder(branchId, levelName));
		if (branchSaves.Exists)
		{
			branchSaves.Delete(true);
			Debug.Log("SAVE= Saves deleted for level::"+branchId);
		}
	}
	
	/// <summary>
	/// Makes branch 0 a copy of a card branch. The old auto folder is deleted first, so files found
	/// only in branch 0 do not survive. Example: SaveCardToAuto(3) leaves Saves/0/ with exactly the
	/// contents of Saves/3/.
	/// </summary>
	public void SaveCardToAuto(int cardBranch)
	{
		//Delete old auto saves
		DeleteBranch(0);
		//Creata new auto branch folder
		InspectSaveDirectory(GetBranchSaveFolder(0));
		//copy selected branch to auto branch
		Copy(GetBranchSaveFolder(cardBranch), GetBranchSaveFolder(0));
	}
	
	public void CopyAutoSaveToCard(int cardBranch)
	{
		// Copies branch 0 over a card branch without deleting first: matching files are
		// overwritten and files found only in the card branch remain.
		Copy(GetBranchSaveFolder(0), GetBranchSaveFolder(cardBranch));
	}
	
	public void Copy(string sourceDirectory, string targetDirectory)
    {
        DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
        DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

        CopyAll(diSource, diTarget);
    }
    
    public void CopyAll(DirectoryInfo source, DirectoryInfo target)
    {
        // Recursive copy: target folders are created as needed and existing files are overwritten.
        // The source must exist, since listing a missing directory throws.
        Directory.CreateDirectory(target.FullName);

        // Copy each file into its new directory.
        foreach (FileInfo fi in source.GetFiles())
        {
            fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
        }

        // Copy each subdirectory using recursion.
        foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
        {
            DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
            
            CopyAll(diSourceSubDir, nextTargetSubDir);
        }
    }
    
	/// <summary>
	/// A single key and value pair. SaveTable.GetByIndex returns one, and SaveCommon's sound save
	/// lists it among the known types.
	/// </summary>
	[Serializable]
	public class KeyValue
	{
		public object Key;
		public object Value;

		public KeyValue() { }

		public KeyValue(object key, object value)
		{
			Key = key;
			Value = value;
		}
	}

	/// <summary>
	/// A dictionary stored as two parallel lists, where index i of Key pairs with index i of Value.
	/// Lookups are linear scans that compare keys with Equals.
	/// </summary>
	[Serializable]
	public class SaveTable
	{
		public List<object> Key = new List<object>();
		public List<object> Value = new List<object>();

		public SaveTable() { }

		public void Add(object key, object value)
		{
			// Add does not check for an existing key. Duplicates are kept, and lookups find the
			// first one.
			if (Key == null)
			{
				Key = new List<object>();
				Value = new List<object>();
			}
			Key.Add(key);
			Value.Add(value);
		}

		public KeyValue GetByIndex(int index)
		{
			return new KeyValue(Key[index], Value[index]);
		}

		/// <summary>
		/// Returns def only when the key is absent. A present key returns its value even if that
		/// value is null.
		/// </summary>
		public object GetOrDef(object key, object def)
		{
			bool contains = Key.Contains(key);
			if (contains)
			{
				return Value[Key.IndexOf(key)];
			}
			return def;
		}

		public bool ContainsKey(object key)
		{
			return Key.Contains(key);
		}

		public void AddOrReplace(object key, object value)
		{
			bool contains = ContainsKey(key);
			if (contains)
			{
				Value[Key.IndexOf(key)] = value;
			}
			else
			{
				Add(key, value);
			}
		}
		
		/// <summary>
		/// Reading a missing key returns null. Writing requires the key to exist, because IndexOf
		/// gives -1 and setting index -1 throws; use AddOrReplace to insert.
		/// </summary>
		public object this[object key]
        {
         get
         {
         	int idx = Key.IndexOf(key);
            if(idx < 0)
            {
                return null;
            }
            return Value[idx];
         }
         set { Value[Key.IndexOf(key)] = value; }
        }

        public int Count
        {
            get { return Key.Count; }
        }
        
        public void Remove(object key)
        {
        	// The key must exist: for a missing key IndexOf returns -1 and RemoveAt(-1) throws.
        	int removeIdx = Key.IndexOf(key);
        	Key.RemoveAt(removeIdx);
        	Value.RemoveAt(removeIdx);
        }
	}

	/// <summary>
	/// Branch-wide progress. PrevLevel and LastLevel drive Globals' previous and last locations,
	/// and six UIImageData fields record the inventory images' visibility and colour.
	/// </summary>
	[Serializable]
	public class WorldData
	{
		public string PrevLevel;
		public string LastLevel;
		public int SpikesCount;
		public UIImageData Amulet1;
		public UIImageData Amulet2;
		public UIImageData Amulet3;
		public UIImageData Hand;
		public UIImageData Amulet1on;
		public UIImageData HandOn;
		public bool InventoryEnabled;
	}
	
	/// <summary>
	/// Value copy of a UI Image's visibility and colour. isActive comes from Image.IsActive(),
	/// which is false when the image is inactive in the hierarchy or disabled. LoadWorld restores
	/// it with SetActive on the GameObject.
	/// </summary>
	[Serializable]
    public struct UIImageData
    {
        public bool isActive;
        public float ColorR;
        public float ColorG;
        public float ColorB;
        public float ColorA;

        public UIImageData(Image image)
        { 
            isActive = image.IsActive();
            ColorR = image.color.r;
            ColorG = image.color.g;
            ColorB = image.color.b;
            ColorA = image.color.a;
        }

        public Color GetColor { get { return new Color(ColorR, ColorG, ColorB, ColorA);  } }
    }
	
	/// <summary>
	/// Settings of the astral controller. LoadCommon passes them back to SetSettings in the order
	/// Size, Speed, Filter, DisableInCutscenes, Mute, SwitchShaders.
	/// </summary>
	[Serializable]
	public class AstralData
	{
		public float Size;
		public float Speed;
		public float Filter;
		public bool DisableInCutscenes;
		public bool Mute;
		public bool SwitchShaders;

		public AstralData()
		{
		}

		public AstralData(AstralController astralCtrl)
		{
			Size = astralCtrl.AstralSize;
			Speed = astralCtrl.AstralSpeed;
			Filter = astralCtrl.FilterIntensity;
			DisableInCutscenes = astralCtrl.DisableInCutscene;
			Mute = astralCtrl.Mute;
			SwitchShaders = astralCtrl.SwitchShaders;
		}
	}
	
	[Serializable]
	public class LevelData
	{
	    public bool HelpEnabled;
	    
		/// <summary>
		/// The parameterless constructor reads BottomRightIndicatorController.Instance, so creating
		/// one needs that component to exist.
		/// </summary>
		public LevelData()
		{
		    HelpEnabled = BottomRightIndicatorController.Instance.HelpEnabled;
		}
	}
	
	[Serializable]
	public class BoxColliderData
	{
		public float CenterX;
		public float CenterY;
		public float CenterZ;
		public float SizeX;
		public float SizeY;
		public float SizeZ;
		public bool Trigger;
		public bool Enabled;

		public BoxColliderData() { }

		public BoxColliderData(BoxCollider c)
		{
			Enabled = c.enabled;
			SizeX = c.size.x;
			SizeY = c.size.y;
			SizeZ = c.size.z;
			CenterX = c.center.x;
			CenterY = c.center.y;
			CenterZ = c.center.z;
			Trigger = c.isTrigger;
		}
	}

	[Serializable]
	public class RendererData
	{
		public bool Enabled;

		public RendererData() { }

		public RendererData(MeshRenderer r)
		{
			Enabled = r.enabled;
		}
	}

	/// <summary>
	/// Position and scale are local, but rotation is the world rotation, and Active is activeSelf.
	/// The loaders apply Active only to simple objects; multi-animation objects take their active
	/// state from ObjectsEnabled.
	/// </summary>
	[Serializable]
	public class TransformData
	{
		public float PositionX;
		public float PositionY;
		public float PositionZ;
		public float RotationX;
		public float RotationY;
		public float RotationZ;
		public float RotationW;
		public float ScaleX;
		public float ScaleY;
		public float ScaleZ;
		public bool Active;

		public TransformData() { }

		public TransformData(Transform t)
		{
			PositionX = t.localPosition.x;
			PositionY = t.localPosition.y;
			PositionZ = t.localPosition.z;
			RotationX = t.rotation.x;
			RotationY = t.rotation.y;
			RotationZ = t.rotation.z;
			RotationW = t.rotation.w;
			ScaleX = t.localScale.x;
			ScaleY = t.localScale.y;
			ScaleZ = t.localScale.z;
			Active = t.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// SpriteName stays null when the sprite has no current definition. The loaders restore scale,
	/// colour, active state and flips, but not the name.
	/// </summary>
	[Serializable]
	public class SpriteData
	{
		public string SpriteName;
		public float ScaleX;
		public float ScaleY;
		public float ScaleZ;
		public float ColorR;
		public float ColorG;
		public float ColorB;
		public float ColorA;
		public bool Enabled;
		public bool FlipX;
		public bool FlipY;

		public SpriteData() { }

		public SpriteData(tk2dSprite spr)
		{
			if (spr.GetCurrentSpriteDef() != null)
			{
				SpriteName = spr.GetCurrentSpriteDef().name;
			}
			
			ScaleX = spr.scale.x;
			ScaleY = spr.scale.y;
			ScaleZ = spr.scale.z;
			ColorR = spr.color.r;
			ColorG = spr.color.g;
			ColorB = spr.color.b;
			ColorA = spr.color.a;
			Enabled = spr.gameObject.activeSelf;
			
			FlipX = spr.FlipX;
			FlipY = spr.FlipY;
		}
	}

	/// <summary>
	/// ClipName falls back to the default clip when no clip is current, and Frame is the animator's
	/// PreviousFrame. The loaders treat a Frame of 0 as starting from the beginning, and Enabled is
	/// activeSelf of the animator's GameObject.
	/// </summary>
	[Serializable]
	public class AnimatorData
	{
		public string ClipName;
		public int Frame;
		public int SpriteId;
		public bool Enabled;
		public bool isPlaying;
		public string SpriteName;
		public AnimatorData() { }

		public AnimatorData(tk2dSpriteAnimator animator)
		{
			if (animator.CurrentClip != null)
			{
				ClipName = animator.CurrentClip.name;
			}
			else
			{
				ClipName = animator.DefaultClip.name;
			}
			
			Frame = animator.PreviousFrame;
			
			Enabled = animator.gameObject.activeSelf;
			isPlaying = animator.Playing;
			SpriteId = animator.Sprite.spriteId;
				
			SpriteName = animator.Sprite.CurrentSprite.name;
		}
	}
	
	/// <summary>
	/// Only x and y of the local position are saved, and Angle is the z Euler angle of the local
	/// rotation. isVisible is whether the sprite animator's GameObject is active.
	/// </summary>
	[Serializable]
	public class PipData
	{
		public Directions Dir;
		public bool isActive;
		public bool isVisible;
		public float PosX;
		public float PosY;
		public float Angle;
		public bool isAnimIdleDisabled;

		public PipData() { }

		public PipData(Pip pip)
		{
			Dir = pip.Direction;
			isActive = pip.isActive;
			isVisible = pip.SpriteAnimator.gameObject.activeSelf;
			PosX = pip.transform.localPosition.x;
			PosY = pip.transform.localPosition.y;
			isAnimIdleDisabled = pip.isAnimIdleDisabled;
			Angle = pip.transform.localRotation.eulerAngles.z;
		}
	}

	/// <summary>
	/// Channels maps channel names to ChannelData. Music is stored separately, as a playing flag
	/// plus the clip name on the "mus" channel.
	/// </summary>
	[Serializable]
	public class SoundData
	{
		public float SfxVolume;
		public float MusVolume;
		public bool IsMusicPlaying;
		public string MusicClipName;
		public string MusicClip;
		public Hashtable Channels = new Hashtable();

		public SoundData() { }

		public SoundData(SoundManager soundManager)
		{
			foreach (KeyValuePair<string, AudioSource> channel in soundManager.Channels)
			{
				// Because "mus" and "sfx" are left out, LoadCommon never re-creates them with
				// AddChannel; music comes back through PlayMusic instead.
				if (channel.Key == "mus" || channel.Key == "sfx")
					continue;

				ChannelData cData = new ChannelData(channel.Value, channel.Key);
				Channels.Add(channel.Key, cData);
				Debug.Log("SAVE= SaveChannel::"+channel.Key);
			}

			SfxVolume = soundManager.SfxVolume;
			MusVolume = soundManager.MusVolume;
			Debug.Log("SAVE= music is playing::"+soundManager.isMusicPlayed);

			if (soundManager.isMusicPlayed)
			{
				IsMusicPlaying = true;
				MusicClipName = soundManager.GetChannelClipName("mus");
			}
		}
	}

	/// <summary>
	/// ClipName stays null when the source has no clip. MixerGroup holds only the group's name, and
	/// the source must have an output mixer group, since that name is read unconditionally.
	/// </summary>
	[Serializable]
	public class ChannelData
	{
		public string ChannelName;
		public string ClipName;
		public float Volume;
		public float Pan;
		public float Pitch;
		public bool Loop;
		public bool IsPlaying;
		public string MixerGroup;

		public ChannelData() { }

		public ChannelData(AudioSource channel, string channelName)
		{
			ChannelName = channelName;
			if (channel.clip != null)
			{
				ClipName = channel.clip.name;
			}
			Volume = channel.volume;
			Pan = channel.panStereo;
			Pitch = channel.pitch;
			Loop = channel.loop;
			IsPlaying = channel.isPlaying;
			MixerGroup = channel.outputAudioMixerGroup.name;
		}
	}

	[Serializable]
	public class AbilitiesData
	{
		public bool[] AbilitiesList;

		public AbilitiesData() { }

		public AbilitiesData(AbilityManager manager)
		{
			AbilitiesList = manager.AbilitiesList;
		}
	}
	
	[Serializable]
	public class CameraData
	{
		public float PosX;
		public float PosY;
		public float PosZ;
		public float Zoom;
		public float FollowSpeed;
		public float FreeViewSpeed;
		public float ZoomSpeed;
		public bool TraectoryHeight;
		public float TraectoryHeightOffset;
		public bool DragDropEnabled;

		public CameraData() { }

		public CameraData(FollowingCamera cam)
		{
			PosX = cam.transform.localPosition.x;
			PosY = cam.transform.localPosition.y;
			PosZ = cam.transform.localPosition.z;
			Zoom = cam.Zoom;
			ZoomSpeed = cam.ZoomSpeed;
			FollowSpeed = cam.FollowSpeed;
			FreeViewSpeed = cam.FreeViewSpeed;
			TraectoryHeight = cam.TraectoryHeight;
			TraectoryHeightOffset = cam.TraectoryHeightOffset;
			DragDropEnabled = cam.DragDropEnabled;
		}
		
	}

	/// <summary>
	/// AlreadyShown and Disabled follow HelpManager.HelpItems index for index. LoadCommon applies
	/// them only when the counts still match.
	/// </summary>
	[Serializable]
	public class HelpData
	{
		public string CurrentTag;
		public bool[] AlreadyShown;
		public bool[] Disabled;
		public bool HelpEnabled;
		public HelpData() { }

		public HelpData(HelpManager help)
		{
			CurrentTag = help.CurrentTag;
			HelpEnabled = help.HelpEnabled;
			AlreadyShown = new bool[help.HelpItems.Count];
			Disabled = new bool[help.HelpItems.Count];
			for (int i = 0; i < help.HelpItems.Count; i++)
			{
				AlreadyShown[i] = help.HelpItems[i].AlreadyShown;
				Disabled[i] = help.HelpItems[i].Disabled;
			}
		}
	}

	[Serializable]
	public class ClickBubbleData
	{
		public bool Enabled;

		public ClickBubbleData() { }

		public ClickBubbleData(ClickBubble clickBubble)
		{
			Enabled = clickBubble.Enabled;
		}
	}

	[Serializable]
	public class ClickAreaData
	{
		public bool Enabled;
		public bool ObjectActive;

		public ClickAreaData() { }

		public ClickAreaData(ClickArea clickArea)
		{
			Enabled = clickArea.enabled;
			ObjectActive = clickArea.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// Snapshot of a MultiObjectAnimation: its active current animation, per-index flags for its
	/// Sprites, AddAnimators and Objects, and each object's TransformData. The arrays take the
	/// object's array lengths at save time, and the loaders read them index for index.
	/// </summary>
	[Serializable]
	public class MultiAnimData
	{
		public string CurrentAnimation;
		public int CurrentAnimationFrame;
		public bool CurrentAnimationPlaying;
		public int CurrentAnimationSpriteId;

		public bool[] SpritesEnabled;
		public bool[] AddAnimationsEnabled;
		public int[] AddAnimationFrame;
		public bool[] AddAnimationPlaying;
		public int[] AddAnimationSpriteId;
		public bool[] ObjectsEnabled;
		public TransformData[] ObjectsTransform;

		public MultiAnimData() { }

		public MultiAnimData(MultiObjectAnimation multiAnim)
		{
			// CurrentAnimation stays null unless a current animation exists and its GameObject is
			// active, and the loaders read null as "disable". Clips whose wrap mode is not Once
			// are marked as playing, so looping animations resume with Play rather than freezing.
			if (multiAnim.CurrentAnimation != null && multiAnim.CurrentAnimation.gameObject.activeSelf)
			{
				CurrentAnimation = multiAnim.CurrentAnimation.gameObject.name;
				CurrentAnimationFrame = multiAnim.CurrentAnimation.PreviousFrame;
				CurrentAnimationPlaying = multiAnim.CurrentAnimation.Playing;
				CurrentAnimationSpriteId = multiAnim.CurrentAnimation.Sprite.spriteId;
				
				if (multiAnim.CurrentAnimation.DefaultClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Once)
					CurrentAnimationPlaying = true;
			}
			
			//sprites
			SpritesEnabled = new bool[multiAnim.Sprites.Length];
			for (int i = 0; i < multiAnim.Sprites.Length; i++)
			{
				SpritesEnabled[i] = multiAnim.Sprites[i].gameObject.activeSelf;
			}
			
			// add anims
			AddAnimationsEnabled = new bool[multiAnim.AddAnimators.Length];
			AddAnimationFrame = new int[multiAnim.AddAnimators.Length];
			AddAnimationPlaying = new bool[multiAnim.AddAnimators.Length];
			AddAnimationSpriteId = new int[multiAnim.AddAnimators.Length];
			for (int i = 0; i < multiAnim.AddAnimators.Length; i++)
			{
				AddAnimationsEnabled[i] = multiAnim.AddAnimators[i].gameObject.activeSelf;
				
				// Frame, playing flag and sprite id are recorded only for active additional
				// animators. Inactive ones keep 0 and false, which the loaders do not read,
				// because those entries are deactivated.
				if (multiAnim.AddAnimators[i].gameObject.activeSelf)
				{
					AddAnimationFrame[i] = multiAnim.AddAnimators[i].PreviousFrame;
					AddAnimationPlaying[i] = multiAnim.AddAnimators[i].Playing;
					AddAnimationSpriteId[i] = multiAnim.AddAnimators[i].Sprite.spriteId;
				}
			}
			
			// objects
			ObjectsEnabled = new bool[multiAnim.Objects.Length];
			ObjectsTransform = new TransformData[multiAnim.Objects.Length];
			for (int i = 0; i < multiAnim.Objects.Length; i++)
			{
				ObjectsEnabled[i] = multiAnim.Objects[i].activeSelf;
				ObjectsTransform[i] = new TransformData(multiAnim.Objects[i].transform);
			}
		}
	}

	[Serializable]
	public class ColliderData
	{
		public bool Enabled;

		public ColliderData() { }

		public ColliderData(Collider col)
		{
			Enabled = col.enabled;
		}
	}
	
	[Serializable]
	public class SceneManagerData
	{
		public string[] Events;
		public bool[] States;

		/// <summary>
		/// Snapshots SceneEventsManager's Events and EventStates into parallel arrays. EventStates
		/// must have at least as many entries as Events.
		/// </summary>
		public SceneManagerData()
		{
			int length = SceneEventsManager.Instance.Events.Count;
			Events = new string[length];
			States = new bool[length];
			for (int i = 0; i < length; i++)
			{
				Events[i] = SceneEventsManager.Instance.Events[i];
				States[i] = SceneEventsManager.Instance.EventStates[i];
			}
		}
	}
	
	//global
	public Hashtable GlobalSaves = new Hashtable();
	
	//screen/testing current save
	private string _saveLog = string.Empty;
	
	//screen/testing current load
	private string _loadLog = string.Empty;
	
	//save data container
	private Hashtable _binaryBlob = new Hashtable();
}
