/*
 * Plays a tk2d sprite clip whose frames span several atlases, streaming each atlas texture from
 * Resources just before its frames are needed rather than holding all of them at once. InitAndPlay
 * maps every atlas to a resource path and its first frame, loads the first atlas, then starts
 * Loader. LateUpdate advances one frame per clip interval. At each atlas boundary it waits until
 * Loader has filled the next of two texture slots, then swaps that slot onto the shared material
 * so Loader can refill the other one. OnDisable releases the textures and resets the state so the
 * next Play rebuilds everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class AtlasMovie : MonoBehaviour, IAtlasMovie
{
    public string Link;
    public int Loop = 1;
    public bool SeparatedAlpha;
    public bool Enabled;

    /// <summary>
    /// First clip frame of each atlas, in order; parallel to _links.
    /// </summary>
    private List<int> _keys = new List<int>();
    /// <summary>
    /// Resource path of each atlas, built as Link plus "_atlas" and the atlas index.
    /// </summary>
    private List<string> _links = new List<string>();
    private tk2dSpriteAnimator _animator;
    /// <summary>
    /// Two texture slots used in turn: one is on the material while Loader fills the other.
    /// </summary>
    private Texture2D _tex1;
    private Texture2D _tex2;
    private int _frame;
    private bool _start;
    private Renderer _renderer;
    private bool _isTex1Ready;
    private bool _isTex2Ready;
    /// <summary>
    /// Slot that the next atlas boundary will swap in; Loader fills this slot while it is not
    /// ready.
    /// </summary>
    private bool _isTex2;
    /// <summary>
    /// Index into _keys and _links of the next atlas to show, which is also the one Loader loads.
    /// </summary>
    private int _step;
    /// <summary>
    /// While true, LateUpdate holds the current frame instead of advancing; it starts true so
    /// nothing plays before setup.
    /// </summary>
    private bool _loading = true;
    private float _fpsDelay;
    private float _frameTime;
    private int _framesCount;
    /// <summary>
    /// Set when the current tick reaches an atlas boundary with its slot ready, so the slot is
    /// swapped in before advancing.
    /// </summary>
    private bool _newTex;
    private int _currentLoop;
    private tk2dSpriteAnimationClip _clip;
    private Action _onComplete;
    /// <summary>
    /// Seconds after completion before the object is deactivated; a negative value keeps it active.
    /// </summary>
    private float _hideAfterPlay = -1;

    private List<tk2dSpriteCollectionData> _spriteCollections;

    public bool AtlasMovieEnabled
    {
        get { return Enabled; }
    }

    private IEnumerator InitAndPlay(Action onStart)
    {
        // Setup runs only while _animator is null, that is before the first play or after
        // OnDisable; a Play in between only replaces the callbacks and hide delay.
        if (_animator == null)
        {
            _currentLoop = 0;
            _animator = GetComponent<tk2dSpriteAnimator>();
            _clip = _animator.DefaultClip;
            _framesCount = _clip.frames.Length;
            var sc = _clip.frames[0].spriteCollection;
            _spriteCollections = new List<tk2dSpriteCollectionData> {sc};
            var atlasCount = 0;
            // k advances by the counted sprites of each collection to find where the next atlas
            // starts. Example: 30 frames over collections of 12, 12 and 6 sprites give keys 0, 12,
            // 24 and links _atlas0 to _atlas2, and the break fires when k reaches 30.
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
                _spriteCollections.Add(sc);
                atlasCount++;
            }

            // 1x1 placeholders keep both slots non-null until real atlases arrive.
            _tex1 = new Texture2D(1, 1, TextureFormat.ARGB32, false, true);
            _tex2 = new Texture2D(1, 1, TextureFormat.ARGB32, false, true);
            _renderer = GetComponent<Renderer>();
            _renderer.sharedMaterial.mainTexture = _tex1;
            // Seconds per frame, used by LateUpdate as its step interval; a 25 fps clip steps
            // every 0.04 s.
            _fpsDelay = 1f / _clip.fps;

            // The first atlas must be in _tex1 before onStart runs and before Loader starts
            // refilling slots.
            yield return StartCoroutine(LoadFirstAtlas());


            gameObject.SetActive(true);

            if (onStart != null)
            {
                onStart();
            }

            yield return new WaitForEndOfFrame();

            StartCoroutine(Loader());
        }
    }

    private IEnumerator LoadFirstAtlas()
    {
        _renderer.sharedMaterial.mainTexture = Globals.Instance.Alpha;

        var r = Resources.LoadAsync<Texture2D>(_links[_step]);
        while (!r.isDone)
        {
            yield return null;
        }

        _tex1 = (Texture2D) r.asset;
        _renderer.sharedMaterial.mainTexture = _tex1;
        _isTex1Ready = true;
        // Makes the first LateUpdate tick put _tex1 on the material and move _step to 1, which
        // sends Loader after the second atlas.
        _newTex = true;
        _loading = false;
    }
    
    private int SpritesCount(tk2dSpriteCollectionData sc)
    {
        var c = 0;
        for (var i = 0; i < sc.spriteDefinitions.Length; i++)
        {
            // Definitions with an empty sourceTextureGUID do not count toward the atlas's frame
            // span.
            if (string.IsNullOrEmpty(sc.spriteDefinitions[i].sourceTextureGUID)) continue;
            c += 1;
        }
        return c;
    }

    /// <summary>
    /// Loads nothing; a coroutine yielding the null result resumes on the next frame.
    /// </summary>
    public YieldInstruction Preload(Action onComplete)
    {
        Debug.Log("Preload for preload atlas animation");
        return null;
    }

    [ContextMenu("Play")]
    public void Play()
    {
        _hideAfterPlay = -1;
        _onComplete = null;
        StartCoroutine(InitAndPlay(null));
    }

    public void Play(Action onComplete)
    {
        _hideAfterPlay = -1;
        _onComplete = onComplete;
        StartCoroutine(InitAndPlay(null));
    }

    public void Play(Action onComplete, Action onStart)
    {
        _hideAfterPlay = -1;
        _onComplete = onComplete;
        StartCoroutine(InitAndPlay(onStart));
    }

    public void Play(Action onComplete, float hideDelay)
    {
        _hideAfterPlay = hideDelay;
        _onComplete = onComplete;
        StartCoroutine(InitAndPlay(null));
    }

    void OnDisable()
    {
        // Stops Loader before the textures it writes are destroyed.
        StopAllCoroutines();

        // Nothing was set up if InitAndPlay never ran.
        if (_animator == null) return;

        _renderer.sharedMaterial.mainTexture = null;

        // Destroys the main texture of every material of every collection the clip used.
        for (var i = 0; i < _spriteCollections.Count; i++)
        {
            for (var j = 0; j < _spriteCollections[i].materials.Length; j++)
            {
                if (_spriteCollections[i].materials[j] != null)
                    if (_spriteCollections[i].materials[j].mainTexture != null)
                        Destroy(_spriteCollections[i].materials[j].mainTexture);
            }
        }

        if (_tex1 != null) Destroy(_tex1);
        if (_tex2 != null) Destroy(_tex2);

        _spriteCollections.Clear();
        _links.Clear();
        _keys.Clear();
        Resources.UnloadUnusedAssets();
        _onComplete = null;
        // A null _animator makes the next InitAndPlay rebuild the atlas map; _currentLoop is reset
        // there.
        _animator = null;
        _loading = true;
        _frame = 0;
        _step = 0;
        _isTex2 = false;
        _isTex1Ready = false;
        _isTex2Ready = false;
        _newTex = false;
    }

    void LateUpdate()
    {
        // The next step time is scheduled even when this tick stalls below, so a stalled boundary
        // is retried one interval later.
        if (Time.time < _frameTime) return;
        _frameTime = Time.time + _fpsDelay;

        // At an atlas's first frame, the slot that should hold it decides whether to advance or
        // stall.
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

        // The slot just put on the material is marked not ready and _isTex2 points at the other
        // slot, which Loader fills from _links at the new _step. In the example, the first tick
        // shows _tex1 and sets _step to 1, so _atlas1 loads into _tex2 for frame 12.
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

        // With Loop 1 the first pass completes; a Loop of 0 or less never equals the count, so the
        // clip repeats without completing.
        if (_frame >= _framesCount)
        {
            _currentLoop++;
            if (_currentLoop == Loop)
            {
                _animator.OnAnimationCompleted();
                // Stops Loader so no further atlases stream in.
                StopAllCoroutines();

                if (_onComplete != null) _onComplete();

                if (_hideAfterPlay >= 0)
                {
                    // Deactivating the object triggers OnDisable, which releases all textures.
                    Delay.Instance.InvokeWithDelay(() => { gameObject.SetActive(false); }, _hideAfterPlay);
                }
            }

            // Resetting _step to 0 restarts streaming from the first atlas for the next pass.
            _frame = 0;
            _step = 0;
        }
    }

    private IEnumerator Loader()
    {
        Debug.Log("Start loader:" + this.name);
        
        yield return new WaitForEndOfFrame();
        
        while (true)
        {
            // Once _step is past the last atlas, Loader idles until a new pass resets _step.
            if (_step < _keys.Count)
            {
                if (_isTex2)
                {
                    if (!_isTex2Ready)
                    {
                        // Releases the atlas previously held in this slot before the next one is
                        // loaded into it.
                        if (_tex2 != null) Resources.UnloadAsset(_tex2);

                        var r = Resources.LoadAsync<Texture2D>(_links[_step]);
                        while (!r.isDone)
                        {
                            yield return null;
                        }
                        _tex2 = (Texture2D) r.asset;

                        _isTex2Ready = true;
                    }
                }
                else
                {
                    if (!_isTex1Ready)
                    {
                        if (_tex1 != null) Resources.UnloadAsset(_tex1);
                        var r = Resources.LoadAsync<Texture2D>(_links[_step]);
                        while (!r.isDone)
                        {
                            yield return null;
                        }
                        _tex1 = (Texture2D) r.asset;

                        _isTex1Ready = true;
                    }
                }
            }
    
            // Checks once per frame and starts at most one load per check.
            yield return null;
        }
    }

    public void Unload(Action onComplete)
    {
    }
}
