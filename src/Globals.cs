/*
 * Holds scene-wide game state behind a singleton created on first access. Outside the Loader
 * scene, Start sets 30 fps, parses the scene name into CurrentLocation, loads the bundles an
 * AtlasLoader lists, then sets BundlesLoaded. The two load methods clear tweens over two frames,
 * then set a flag. Update reads that flag to load the target scene directly, or to load Loader
 * with Depo.NextLevel set. OnDestroy unloads every stored bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using System.IO;
using DG.Tweening;
using UnityEngine.Analytics;

public class Globals : MonoBehaviour
{
	public static Globals _instance;
	public GameObject PickedObject;
	public GameObject DragObject;
    
	public enum GameModes { Game, Cutscene, ActionScene };
	public GameModes GameMode = GameModes.Game;
	public bool AllLoaded = false;

	public Texture2D Alpha;
	public bool isFloorDisabled = false;

	public enum Locations { location1, location2, location3, location4, location5, location6, location7, location8, location6_2, location7_2, location_eyes, location_mouth, location_tonnel, MainMenu, location2_2 }
	public Locations CurrentLocation;

    public Dictionary<string, AssetBundle> LevelBundles = new Dictionary<string, AssetBundle>();

    public string PrevLocation;
	public string LastLocation;
	public bool IngameMainMenu;
    public bool wasdContol;

    public static Globals Instance
	{
		get
		{
			// With no instance, a new GameObject carrying a fresh Globals is created, so the
			// getter does not return null.
			if (_instance == null)
			{
				_instance = new GameObject("GlobalsSingltone").AddComponent<Globals>();
			}
			return _instance;
		}
	}

	private void OnDestroy()
	{
		// Only clears the static reference when it points at this object, so destroying a second
		// copy leaves the live one in place.
		if (_instance == this)
			_instance = null;

        ICollection<AssetBundle> list = LevelBundles.Values;
        foreach (var b in list)
        {
            
            // Unload(true) also destroys the objects loaded from each bundle.
            b.Unload(true);
        }
    }

    public bool BundlesLoaded;
    public bool AtlasesLoaded;
    private IEnumerator Start()
    {
        // In Loader this exits before loading, so BundlesLoaded stays false there.
        if (Application.loadedLevelName == "Loader")
        {
            Debug.Log("ENGINE= ERROR ! Globals in Loader");
            yield break;
        }

        if (Application.targetFrameRate != 30) 
			Application.targetFrameRate = 30;

        // The scene name must match a Locations member exactly, such as "location6_2"; Enum.Parse
        // throws on any other name.
        CurrentLocation = (Locations) Enum.Parse(typeof (Locations), Application.loadedLevelName);
        yield return new WaitForEndOfFrame();
        yield return LoadBundles(GetBundlesNamesForLoad());
        BundlesLoaded = true;

    }

    public IEnumerator WaitForLoad()
    {
        // Waits for both flags, then one extra frame before returning.
        while (!AllLoaded || !BundlesLoaded)
            yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    private string[] GetBundlesNamesForLoad()
    {
        AtlasLoader loader = UnityEngine.Object.FindObjectOfType<AtlasLoader>();
        return (loader != null) ? loader.LoadBundles : null;
    }

    private IEnumerator LoadBundles(string[] bundleNames)
    {
        Debug.Log("Start loading bundles");
        yield return new WaitForSeconds(1.0f);

        // Each bundle is tried from disk first, then through WWW from the same StreamingAssets
        // file. A bundle that fails both is logged, and the loop moves on.
        for (int i = 0; i < bundleNames.Length; i++)
        {
            string path = GetPathToStreamingAssets(bundleNames[i]);
            Debug.Log("path::" + path);
            AssetBundle bundle = null;

            // One try; on failure a 2 s wait, then the WWW fallback.
            for (int j = 0; j < 1; j++)
            {
                bundle = AssetBundle.LoadFromFile(path);
                if (bundle != null)
                {
                    Debug.Log("load bundle::" + bundle.name);
                    // Keyed by the bundle's own name rather than the file name passed in;
                    // Dictionary.Add throws if two bundles share a name.
                    LevelBundles.Add(bundle.name, bundle);
                    break;
                }

                Debug.LogError("Bundle load error::" + path);
                yield return new WaitForSeconds(2.0f);
            }


            if (bundle == null)
            {
                Debug.Log("Try to load bundle via WWW");

                WWW www = WWW.LoadFromCacheOrDownload(Application.streamingAssetsPath + "/" + bundleNames[i], 0);
                yield return www;
                yield return new WaitForEndOfFrame();
                bundle = www.assetBundle;
                if (bundle != null)
                {
                    LevelBundles.Add(bundle.name, bundle);
                }
                else
                {
                    Debug.Log("Bundle load via www error::" + www.error);
                }
                www.Dispose();

            }
        }
    }

    private string GetPathToStreamingAssets(string fileName)
    {
        string filePath = null;

        filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        
        return filePath;
    }

    public bool IsTransition
	{
		get 
		{
			Debug.Log ("ENGINE= Prev loc::" + PrevLocation);
			// Example: PrevLocation "location1", LastLocation "location2" and current scene
			// "location3" give true.
			if (string.IsNullOrEmpty (PrevLocation))
				return false;
			return LastLocation != Application.loadedLevelName;

		}
	}

    private bool _loadScene = false;
    private string _nextScene;
    private bool _skipLoading = false;

    public void LoadWithoutLoadingScreen(string sceneName)
    {
        _skipLoading = true;
        _nextScene = sceneName;
        StartCoroutine(PrepareLoad());
    }

    private IEnumerator PrepareLoad()
    {
        // Tweens are cleared, then killed a frame later, and the flag is set a frame after that.
        // Update therefore loads no sooner than two frames after the request.
        DOTween.Clear (true);
        yield return new WaitForEndOfFrame();
        DOTween.KillAll(false);
        yield return new WaitForEndOfFrame();
        _loadScene = true;
    }

	public void LoadScene(string sceneName)
	{       
        _skipLoading = false;
        _nextScene = sceneName;
        StartCoroutine(PrepareLoad());
    }

    void Update()
    {
        if (!_loadScene)
        {
            return;
        }
        _loadScene = false;
        if (_skipLoading)
        {
            UnityEngine.Resources.UnloadUnusedAssets();
            Application.LoadLevel(_nextScene);
        }
        else
        {
            // Besides unloading unused assets, the Loader path stores the target and the
            // transition start time in Depo and starts a 3 s sound fade to -80.
            Depo.NextLevel = _nextScene;
            UnityEngine.Resources.UnloadUnusedAssets();
            SoundManager.Instance.Mute(false);
            SoundManager.Instance.FadeAllSounds(0.0f, -80, 3.0f);
            Depo.TimeLevelTransition = Time.realtimeSinceStartup;
            Application.LoadLevel("Loader");
        }
    }

    public void AnalyticsEvent(string eventName, Dictionary<string, object> eventData)
    {
       Analytics.CustomEvent(eventName, eventData);
    }

    public void AnalyticsEvent(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }
}
