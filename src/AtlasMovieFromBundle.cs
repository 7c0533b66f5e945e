/*
 * Plays a tk2d animation whose library is loaded from an asset bundle in StreamingAssets, named
 * after the loaded scene and the animator's flAssetName. Only Play(onComplete, onStart) plays. It
 * preloads first when needed, switches the animator's library and waits for playback to end.
 * Unload swaps in EmptyAnimation before unloading the bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AtlasMovieFromBundle : MonoBehaviour, IAtlasMovie
{
    public bool Enabled;

    public bool AtlasMovieEnabled
    {
        get { return Enabled; }
    }

    public tk2dSpriteAnimation EmptyAnimation;

    private AssetBundle _bundle;
    private AnimationHolder _animHolder;
    private tk2dSpriteAnimator _animator;

    private bool _preloaded;
    private bool _playing;

    public void Play()
    {
        Debug.LogError("Atlas movie from bundle play only async");
    }

    public void Play(Action onComplete, float hideDelay)
    {
        Debug.LogError("Atlas movie from bundle play only async");
    }

    public void Play(Action onComplete)
    {
        Debug.LogError("Atlas movie from bundle play only async");
    }

    public void Play(Action onComplete, Action onStart)
    {
        StartCoroutine(PlayProcess(onComplete, onStart));
    }

    public YieldInstruction Preload(Action onComplete)
    {
        return StartCoroutine(PreloadProcess(onComplete));
    }

    public void Unload(Action onComplete)
    {
        StartCoroutine(UnloadProcess(onComplete));
    }

    private IEnumerator PlayProcess(Action onComplete, Action onStart)
    {
        if (!_preloaded)
        {
            // Yielding the enumerator runs the preload inline, so the library is assigned only
            // after it finishes.
            yield return PreloadProcess(null);
        }

        _animator.Library = _animHolder.AnimationLink;
        _animator.DefaultClipId = _animator.flClipId;
        // Plays the clip with id 0 of the bundled library.
        _animator.Play(_animator.GetClipById(0));

        if (onStart != null)
        {
            onStart();
        }

        _playing = true;

        // Polls each frame; onComplete runs once the animator stops playing or is destroyed.
        while (_animator != null && _animator.Playing)
        {
            yield return new WaitForEndOfFrame();
        }
        _playing = false;

        if (onComplete != null) onComplete();
    }

    private IEnumerator UnloadProcess(Action onComplete)
    {
        // The callback still runs when nothing was loaded, so a caller waiting on it is released.
        if (!_preloaded)
        {
            Debug.LogError("Can`t unload, because bundle not loaded");
            if (onComplete != null) onComplete();
            yield break;
        }

        _preloaded = false;

        // The empty library drops the animator's references to bundle assets before the bundle is
        // unloaded.
        _animator.Library = EmptyAnimation;
        _animator.Play("empty");

        // One-second pauses separate switching libraries, unloading the bundle with its loaded
        // objects, releasing unused assets and collecting garbage.
        yield return new WaitForSeconds(1);

        _bundle.Unload(true);

        yield return new WaitForSeconds(1);

        Resources.UnloadUnusedAssets();

        yield return new WaitForSeconds(1);

        GC.Collect();

        if (onComplete != null) onComplete();
    }

    private IEnumerator PreloadProcess(Action onComplete)
    {
        _animator = GetComponent<tk2dSpriteAnimator>();
        
        var path = Path.Combine(Application.streamingAssetsPath,
                        "Animations/" + Application.loadedLevelName + "_" + _animator.flAssetName + ".bundle");

        Debug.LogError("Bundle path::" + path);

        var www = WWW.LoadFromCacheOrDownload(path, 0);
        yield return www;
        yield return new WaitForEndOfFrame();

        _bundle = new AssetBundle();
        _bundle = www.assetBundle;
        Debug.Log("www::" + www.assetBundle);

        var req = _bundle.LoadAssetAsync(_animator.flAssetName, typeof (AnimationHolder));
        yield return req;

        // On a missing asset the coroutine ends with _preloaded still false and without calling
        // onComplete.
        if (req.asset == null)
        {
            Debug.LogError("Asset is null::" + name);
            yield break;
        }

        _animHolder = req.asset as AnimationHolder;
        
        // The WWW is disposed only after the holder asset has been taken from its bundle.
        www.Dispose();

        _preloaded = true;

        if (onComplete != null) onComplete();
    }

}
