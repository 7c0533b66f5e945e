/*
 * Loads one asset bundle from StreamingAssets at start and keeps it for the life of this
 * persistent object. NextScene unloads the bundle together with every asset loaded from it. If the
 * load returns null, the error is logged, _bundle stays null and NextScene does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadBundlesFromRes : MonoBehaviour
{
    
    private AssetBundle _bundle;

    IEnumerator Start()
    {
        // The object survives scene changes, so _bundle stays reachable when NextScene is called
        // later.
        DontDestroyOnLoad(gameObject);
        string path = GetPathToStreamingAssets("miscanim.bundlekarma");
        AssetBundle commonBundle = null;
        commonBundle = AssetBundle.LoadFromFile(path);
        
        if (commonBundle != null)
        {
            Debug.Log("load bundle::"+commonBundle.name);
            _bundle = commonBundle;
        }else
        {
            Debug.LogError("Bundle load error::" +path);
            yield return new WaitForSeconds(2);
        }

        yield return new WaitForEndOfFrame();
    }

    string GetPathToStreamingAssets(string fileName)
    {
        string path = null;

        path = Path.Combine(Application.streamingAssetsPath, fileName);
        
        return path;
    }
    
    public void NextScene()
    {
        if (_bundle != null)
        {
            // Passing true also unloads objects already loaded from the bundle.
            _bundle.Unload(true);
        }
    }
}
