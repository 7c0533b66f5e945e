/*
 * Plays the animator's clip after atlas textures, taken from bundles already held in
 * Globals.Instance.LevelBundles, are assigned to the first material of each listed sprite
 * collection. LoadProcess fetches the textures, Unload clears and releases them, and
 * PrepareAndPlay loads on demand, plays, and then fires the callbacks. A shared _busy flag makes a
 * play, load or unload that starts while a load or unload is running return without doing
 * anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class AtlasMoviePreloaded : MonoBehaviour, IAtlasMovie
{
    public bool Enabled;
    public bool OnDisableUnload;
    public bool DefferedUnload;
    public bool Horns;

    /// <summary>
    /// Parallel to SpriteCollections: entry i names the bundle that holds atlas i.
    /// </summary>
    public string[] BundleNames;
    public tk2dSpriteCollectionData[] SpriteCollections;
    
    public bool AtlasMovieEnabled
    {
        get { return Enabled; }
    }


    private tk2dSpriteAnimator _animator;
    private bool _loaded;
    private bool _init;
    /// <summary>
    /// True while a load or unload is in progress.
    /// </summary>
    private bool _busy;
    private Action _onComplete;
    /// <summary>
    /// Every load request made so far; Unload uses it to release the loaded textures.
    /// </summary>
    private List<AssetBundleRequest> _requests = new List<AssetBundleRequest>();
    private float _hideAfterPlay = -1;

    private IEnumerator PrepareAndPlay(Action onStart)
    {
        Debug.Log("ENGINE= Play atlas movie 2::" + name);
        
        // A play requested during a load or unload is dropped rather than queued, and its
        // callbacks never run.
        if (_busy)
        {
            Debug.Log("Stop prepare and play, because busy::" + transform.parent.name + "::" + name);
            yield break;
        }
        Debug.Log("ENGINE= Play atlas movie 3::" + name);
        
        // Kept hidden while atlases may still be loading.
        GetComponent<Renderer>().enabled = false;

        if (!_init)
        {
            Init();
        }

        if (!_loaded)
        {
            yield return LoadProcess();            
        }
        
        Debug.Log("ENGINE= Play atlas movie 4::" + name);

        this.gameObject.SetActive(true);
        GetComponent<Renderer>().enabled = true;

        _animator.Play();
        if (onStart != null) onStart();

        while (_animator != null && _animator.Playing)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_onComplete != null) _onComplete();

        if (_hideAfterPlay >= 0)
        {
            Delay.Instance.InvokeWithDelay(() => { gameObject.SetActive(false); }, _hideAfterPlay);
        }
    }

    public void Unload(Action onComplete = null)
    {
        if (_busy)
        {
            Debug.Log("Stop unload, because busy");
            return;
        }

        _busy = true;
        
        for (var i = 0; i < SpriteCollections.Length; i++)
        {
            // Clears the material references before the textures are released.
            SpriteCollections[i].materials[0].mainTexture = (null);
        }
        for (var i = 0; i < _requests.Count; i++)
        {
            Resources.UnloadAsset(_requests[i].asset);
        }

        // With DefferedUnload the flags clear at once and unused assets are left for a later
        // release. Otherwise _busy stays set for one second, until UnloadUnusedAssets has been
        // called.
        if (DefferedUnload)
        {
            _loaded = false;
            _busy = false;
            if (onComplete != null) onComplete();
        }
        else
        {
            Delay.Instance.InvokeWithDelay(() =>
            {
                Resources.UnloadUnusedAssets();
                _loaded = false;
                _busy = false;
                if (onComplete != null) onComplete();
            }, 1);
        }
    }

    public IEnumerator LoadProcess(Action onComplete = null)
    {
        Debug.Log("ENGINE= Start load process 1::" + transform.parent.name + "::" + name);

        if (_busy)
        {
            Debug.Log("ENGINE= Stop load, because busy");
            yield break;
        }

        Debug.Log("ENGINE= Start load process 2::" + transform.parent.name + "::" + name);

        _busy = true;

        for (var i = 0; i < SpriteCollections.Length; i++)
        {
            AssetBundle bundle = null;

            Globals.Instance.LevelBundles.TryGetValue(BundleNames[i], out bundle);
            // The texture's asset name is "atlas0_" plus the collection's name.
            var req = bundle.LoadAssetAsync<Texture2D>("atlas0_"+ SpriteCollections[i].name);
            
            // Atlases load one after another, polling once per frame.
            while (!req.isDone)
                yield return new WaitForEndOfFrame();

            _requests.Add(req);
            SpriteCollections[i].materials[0].mainTexture =
            (Texture2D) req.asset;
        }
        
        Debug.Log("ENGINE= load atlases finish::" + transform.parent.name + "::" + name);

        _loaded = true;
        _busy = false;

        // onComplete does not run when the busy check above ends the coroutine early.
        if (onComplete != null) onComplete();
    }

    private IEnumerator UnloadProcess()
    {
        if (_busy)
        {
            Debug.Log("Stop unload, because busy");
            yield break;
        }

        for (var i = 0; i < SpriteCollections.Length; i++)
        {
            SpriteCollections[i].materials[0].mainTexture = (null);
        }

        for (var i = 0; i < _requests.Count; i++)
        {
            Resources.UnloadAsset(_requests[i].asset);
        }

        yield return new WaitForEndOfFrame();

        Resources.UnloadUnusedAssets();

        _loaded = false;
    }

    public void Init(Action onComplete = null)
    {
        if (!_init)
        {
            _animator = GetComponent<tk2dSpriteAnimator>();
            
            // The callback runs before _init is set.
            if(onComplete != null) onComplete();
            
            _init = true;
        }
    }

    public YieldInstruction Preload(Action onComplete = null)
    {
        var y = Delay.Instance.InvokeWaitUntil(null, () => !_loaded);
        // Loads only when needed; when already loaded, onComplete runs at once.
        if (!_init)
        {
            Init(() =>
            {
                StartCoroutine(LoadProcess(onComplete));
            });
        } else if (!_loaded)
        {
            StartCoroutine(LoadProcess(onComplete));            
        } else
        {
            if(onComplete != null) onComplete();
        }
        return y;
    }

    [ContextMenu("Play")]
    public void Play()
    {
        Debug.Log("ENGINE= Play atlas movie0::" + name);
        
        _hideAfterPlay = -1;
        _onComplete = null;
        StartCoroutine(PrepareAndPlay(null));

    }

    public void Play(Action onComplete)
    {
        Debug.Log("ENGINE= Play atlas movie00::" + name);
        
        _hideAfterPlay = -1;
        _onComplete = onComplete;
        StartCoroutine(PrepareAndPlay(null));
    }

    public void Play(Action onComplete, Action onStart)
    {
        Debug.Log("ENGINE= Play atlas movie::" + name);
        
        _hideAfterPlay = -1;
        _onComplete = onComplete;
        StartCoroutine(PrepareAndPlay(onStart));
    }

    public void Play(Action onComplete, float hideDelay)
    {
        Debug.Log("ENGINE= Play atlas movie000::" + name);
        
        _hideAfterPlay = hideDelay;
        _onComplete = onComplete;
        StartCoroutine(PrepareAndPlay(null));
    }

    void OnDestroy()
    {
    }

    void OnDisable()
    {
        if (OnDisableUnload) Unload();
        // Deactivation stops running coroutines, so _busy is cleared here rather than left set by
        // an interrupted load. This also clears it during a delayed unload's one-second wait.
        _busy = false;
    }
}
