/*
 * Plays a multi-atlas tk2d clip in the same way as AtlasMovie, but reads each atlas as a TextAsset
 * from Resources and decodes it into one of two reused textures. InitAndPlay maps atlases to
 * resource paths and first frames, decodes the first atlas, then starts Loader. LateUpdate steps
 * the clip and swaps the slots at each atlas boundary, stalling until the next slot is filled.
 * Setup happens once per component, and OnDestroy frees the two textures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class AtlasMovieFromBytes : MonoBehaviour
{
    public string Link;
    public int Loop = 1;

    private List<int> _keys = new List<int>();
    private List<string> _links = new List<string>();
    private tk2dSpriteAnimator _animator;
    private Texture2D _tex1;
    private Texture2D _tex2;
    private int _frame;
    private bool _start;
    private Renderer _renderer;
    private bool _isTex1Ready;
    private bool _isTex2Ready;
    private bool _isTex2;
    private int _step;
    private bool _loading = true;
    private float _fpsDelay;
    private float _frameTime;
    private int _framesCount;
    private bool _newTex;
    private int _currentLoop;
    private tk2dSpriteAnimationClip _clip;
    private Action _onComplete;

    private IEnumerator InitAndPlay()
    {
        // Nothing resets _animator, so later Play calls skip setup, though Play(onComplete) still
        // replaces the callback.
        if (_animator == null)
        {
            _animator = GetComponent<tk2dSpriteAnimator>();
            _clip = _animator.DefaultClip;
            _framesCount = _clip.frames.Length;
            var sc = _clip.frames[0].spriteCollection;
            var atlasCount = 0;
            // Each atlas spans as many frames as its collection has valid sprite definitions;
            // collections of 10 and 5 in a 15-frame clip give keys 0 and 10.
            for (var k = 0; k < _framesCount;)
            {
                _links.Add(Link + "_atlas" + atlasCount);
                _keys.Add(k);

                k += SpritesCount(sc);
                if (_clip.frames.Length <= k)
                {
                    break;
                }

                sc = _clip.frames[k].spriteCollection;
                atlasCount++;
            }

            // These two textures are reused for every atlas; LoadImage resizes them to each
            // decoded image.
            _tex1 = new Texture2D(1, 1, TextureFormat.ARGB32, false, true);
            _tex2 = new Texture2D(1, 1, TextureFormat.ARGB32, false, true);
            _renderer = GetComponent<Renderer>();
            _renderer.sharedMaterial.mainTexture = _tex1;
            _fpsDelay = 1f / _clip.fps;

            yield return StartCoroutine(LoadFirstAtlas());

            gameObject.SetActive(true);

            yield return new WaitForEndOfFrame();

            StartCoroutine(Loader());
        }
    }

    private int SpritesCount(tk2dSpriteCollectionData sc)
    {
        var c = 0;
        for (var i = 0; i < sc.spriteDefinitions.Length; i++)
        {
            // Only definitions reporting Valid count toward the atlas's frame span.
            if (sc.spriteDefinitions[i].Valid)
                c += 1;
        }
        return c;
    }
    
    [ContextMenu("Test")]
    void Test()
    {
    }

    /// <summary>
    /// Runs synchronously despite being a coroutine, so the first atlas is already decoded into
    /// _tex1 when InitAndPlay continues.
    /// </summary>
    private IEnumerator LoadFirstAtlas()
    {
        _renderer.sharedMaterial.mainTexture = Globals.Instance.Alpha;

        var t = Resources.Load<TextAsset>(_links[_step]);
            _tex1.LoadImage(t.bytes);
        
        Debug.Log("LoadImage:" + this.name);
        
        _renderer.sharedMaterial.mainTexture = _tex1;
        _isTex1Ready = true;
        // Makes the first LateUpdate tick put _tex1 on the material and move to the second atlas.
        _newTex = true;
        _loading = false;
        yield break;
    }

    [ContextMenu("Play")]
    public void Play()
    {
        StartCoroutine(InitAndPlay());
    }

    public void Play(Action onComplete)
    {
        _onComplete = onComplete;
        StartCoroutine(InitAndPlay());
    }

    void OnDestroy()
    {
        // Passing true allows DestroyImmediate to destroy the textures even when they count as
        // assets.
        if (_tex2 != null) DestroyImmediate(_tex2, true);
        if (_tex1 != null) DestroyImmediate(_tex1, true);
    }

    void LateUpdate()
    {
        // The next step time is set before any stall, so a stalled boundary is retried one
        // interval later.
        if (Time.time < _frameTime) return;
        _frameTime = Time.time + _fpsDelay;

        // At an atlas's first frame, advancing waits for the slot that should hold it.
        if (_step <= _keys.Count - 1)
            if (_frame == _keys[_step])
            {
                if (!_isTex2)
                {
                    if (!_isTex1Ready)
                    {
                        _loading = true;
                    }
                    else
                    {
                        _loading = false;
                        _newTex = true;
                    }
                }
                else
                {
                    if (!_isTex2Ready)
                    {
                        _loading = true;
                    }
                    else
                    {
                        _loading = false;
                        _newTex = true;
                    }
                }
            }

        // Also true before setup finishes, which keeps this method idle until then.
        if (_loading) return;

        _animator.SetFrame(_frame);

        if (_clip.frames[_frame].triggerEvent)
        {
            if (_animator.AnimationEventTriggered != null)
            {
                Debug.Log("Trigger");
                _animator.AnimationEventTriggered(_animator, _clip, _frame);
            }
        }

        // The slot just shown is marked not ready and _isTex2 moves to the other slot, which
        // Loader fills from _links at the new _step.
        if (_newTex)
        {
            _newTex = false;
            _step++;
            if (!_isTex2)
            {
                _renderer.sharedMaterial.mainTexture = _tex1;
                _isTex2 = true;
                _isTex1Ready = false;
            }
            else
            {
                _renderer.sharedMaterial.mainTexture = _tex2;
                _isTex2 = false;
                _isTex2Ready = false;
            }
        }

        _frame++;

        // _currentLoop is never reset, so completion fires at most once per component, and never
        // when Loop is 0 or less.
        if (_frame >= _framesCount)
        {
            _currentLoop++;
            if (_currentLoop == Loop)
            {
                _animator.OnAnimationCompleted();
                // Stops Loader, so no more atlases are decoded afterward.
                StopAllCoroutines();
                
                if(_onComplete != null) _onComplete();
            }

            _frame = 0;
            _step = 0;
        }
    }

    private IEnumerator Loader()
    {
        yield return new WaitForEndOfFrame();

        while (true)
        {
            // Decodes at most one atlas per frame, and only while _step still points at an atlas.
            if (_step < _keys.Count)
            {
                if (_isTex2)
                {
                    if (!_isTex2Ready)
                    {
                        // Loading and decoding both finish within this frame on the main thread.
                        var r = Resources.Load<TextAsset>(_links[_step]);
                        _tex2.LoadImage(r.bytes);
                        
                        Debug.Log("LoadImage 2:" + this.name);
                        
                        _isTex2Ready = true;
                    }
                }
                else
                {
                    if (!_isTex1Ready)
                    {
                        var r = Resources.Load<TextAsset>(_links[_step]);
                        _tex1.LoadImage(r.bytes);
                        
                        Debug.Log("LoadImage 3:" + this.name);
                        
                        _isTex1Ready = true;
                    }
                }
            }

            yield return null;
        }
    }
}
