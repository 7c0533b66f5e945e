/*
 * Controls a set of named sprite animators, sprites and objects from one component, where one main
 * animator is meant to be current at a time and additional animators, sprites and objects are
 * toggled separately. Start indexes every serialized array into dictionaries keyed by game object
 * name, and all name-based methods go through those dictionaries, so they rely on Start having
 * run. Play and PlayAdditional attach completion and trigger handlers to the animator and return a
 * yield instruction tied to a flag that the completion handler sets. Animators with an enabled
 * atlas-movie component are played through it, and the previous main animator is hidden only when
 * that path calls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiObjectAnimation : MonoBehaviour
{
    [SerializeField] private tk2dSpriteAnimator[] _animators;
    [SerializeField] private tk2dSpriteAnimator[] _addAnimators;
    [SerializeField] private tk2dSprite[] _sprites;
    [SerializeField] private GameObject[] _objects;

    /// <summary>
    /// Main animator last played or activated. Play, ActivateAnimation, Stop and Disable change it,
    /// and SetAnimFps, DoOnTrigger and the Wait methods act on it.
    /// </summary>
    private tk2dSpriteAnimator _currentAnimation;
    /// <summary>
    /// Set by the completion handler that Play installs, and polled by WaitForAnimationCompleted,
    /// which clears it first.
    /// </summary>
    private EventInfo _completedEvent;
    /// <summary>
    /// Set by AnimationEventTriggerDelegate once WaitForAnimationTrigger has installed it;
    /// TriggerInfo exposes the last value.
    /// </summary>
    private EventInfo _triggerEvent;

    /// <summary>
    /// Lookup tables filled in Start from the serialized arrays; keys are game object names, so
    /// each name must be unique within its array.
    /// </summary>
    private Dictionary<string, tk2dSpriteAnimator> _animations = new Dictionary<string, tk2dSpriteAnimator>();
    private Dictionary<string, tk2dSpriteAnimator> _addAnimations = new Dictionary<string, tk2dSpriteAnimator>();
    private Dictionary<string, tk2dSprite> _spritesDict = new Dictionary<string, tk2dSprite>();
    private Dictionary<string, GameObject> _objectsDict = new Dictionary<string, GameObject>();

    public EventInfo TriggerInfo
    {
        get { return _triggerEvent; }
    }

    public tk2dSpriteAnimator CurrentAnimation
    {
        get { return _currentAnimation; }
    }

    public tk2dSprite[] Sprites
    {
        get
        {
            return _sprites;
        }
        set
        {
            _sprites = value;
        }
    }

    public tk2dSpriteAnimator[] AddAnimators
    {
        get
        {
            return _addAnimators;
        }
        set
        {
            _addAnimators = value;
        }
    }

    public GameObject[] Objects
    {
        get
        {
            return _objects;
        }
        set
        {
            _objects = value;
        }
    }

    public tk2dSpriteAnimator[] Animators
    {
        get
        {
            return _animators;
        }
        set
        {
            _animators = value;
        }
    }

    void Start()
    {
        for (int i = 0; i < _animators.Length; i++)
        {
            // Dictionary.Add throws on a duplicate name, which ends Start before the remaining
            // entries are indexed.
            _animations.Add(_animators[i].gameObject.name, _animators[i]);
            // The first animator whose object is active becomes current, and any later active one
            // is only logged, so with two active objects the earlier one in the array wins.
            if (_animators[i].gameObject.activeSelf)
            {
                if (_currentAnimation == null)
                    _currentAnimation = _animators[i];
                else
                    Debug.LogError("More than one active object finded::" + name);
            }
        }

        for (int i = 0; i < _addAnimators.Length; i++)
        {
            _addAnimations.Add(_addAnimators[i].gameObject.name, _addAnimators[i]);
        }

        for (int i = 0; i < _sprites.Length; i++)
        {
            _spritesDict.Add(_sprites[i].gameObject.name, _sprites[i]);
        }

        for (int i = 0; i < _objects.Length; i++)
        {
            _objectsDict.Add(_objects[i].name, _objects[i]);
        }
    }

    public void SetAnimFps(float fps)
    {
        // Changes the frame rate of the current clip only; with no current animator the call does
        // nothing.
        if (_currentAnimation != null)
            _currentAnimation.ClipFps = fps;
    }

    public void DoOnTrigger(Action onTrigger, bool reset = true)
    {
        if (_currentAnimation != null)
        {
            // anim captures the animator that is current now, so the reset clears the handler on
            // that animator even if _currentAnimation changes before the event fires.
            var anim = _currentAnimation;
            // Assignment replaces any handler already set, including one from Play's onTrigger or
            // from WaitForAnimationTrigger.
            _currentAnimation.AnimationEventTriggered = (aimator, clip, num) =>
            {
                onTrigger();
                // With reset true the callback fires once; with false it runs on every event of
                // the clip.
                if (reset)
                    anim.AnimationEventTriggered = null;
            };
        }
        else
        {
            // Without an animator the callback runs at once, so callers that depend on it still
            // proceed.
            Helpers.InvokeIfNotNull(onTrigger);
            Debug.LogError("Current Animation is NULL");
        }
    }

    #region Unload

    public void UnloadMain(string animObjName, Action onComplete = null)
    {
        UnloadProcess(animObjName, onComplete, ref _animations);
    }

    public void UnloadAdditional(string animObjName, Action onComplete = null)
    {
        UnloadProcess(animObjName, onComplete, ref _addAnimations);
    }

    /// <summary>
    /// Shared by UnloadMain and UnloadAdditional: the name is looked up in the given table and only
    /// an AtlasMoviePreloaded component on that object is unloaded; when the object has no such
    /// component, onComplete is not called.
    /// </summary>
    private void UnloadProcess(string animObjName, Action onComplete, ref Dictionary<string, tk2dSpriteAnimator> animations)
    {
        tk2dSpriteAnimator currentAnimation = null;

        animations.TryGetValue(animObjName, out currentAnimation);

        var preloadedAtlas = currentAnimation.gameObject.GetComponent<AtlasMoviePreloaded>();

        if (preloadedAtlas != null)
            preloadedAtlas.Unload(onComplete);
    }
    #endregion

    #region Preload
    public YieldInstruction PreloadMain(string animObjName)
    {
        return PreloadProcess(animObjName, ref _animations);
    }

    public YieldInstruction PreloadAdditioanl(string animObjName)
    {
        return PreloadProcess(animObjName, ref _addAnimations);
    }

    /// <summary>
    /// Initializes the AtlasMoviePreloaded component on the named animator and runs its load
    /// coroutine on this component; the returned instruction is tied to the local finish flag that
    /// the load callback sets. Because the coroutine belongs to this component, a later Play, which
    /// calls StopAllCoroutines, stops an unfinished load.
    /// </summary>
    private YieldInstruction PreloadProcess(string animObjName, ref Dictionary<string, tk2dSpriteAnimator> animations)
    {
        bool finish = false;
        var yield = Delay.Instance.InvokeWaitUntil(null, () => !finish);

        tk2dSpriteAnimator currentAnimation = null;

        animations.TryGetValue(animObjName, out currentAnimation);

        var preloadedAtlas = currentAnimation.GetComponent<AtlasMoviePreloaded>();

        preloadedAtlas.Init();
        Debug.Log("Preload process::" + name);

        StartCoroutine(preloadedAtlas.LoadProcess(() => {
            finish = true;
        }));

        return yield;
    }
    #endregion

    #region Play
    /// <summary>
    /// Switches the main animation to the named animator and returns an instruction tied to a flag
    /// set when its clip completes; an unknown name logs an error and returns null.
    /// </summary>
    public YieldInstruction Play(string animObjName, Action onComplete = null, Action<tk2dSpriteAnimationFrame> onTrigger = null, Action onStart = null)
    {
        // Stops every coroutine running on this component, including load coroutines started by
        // PreloadProcess.
        StopAllCoroutines();
        tk2dSpriteAnimator currentAnimation = null;

        _animations.TryGetValue(animObjName, out currentAnimation);

        if (currentAnimation != null)
        {
            bool finish = false;
            var yield = Delay.Instance.InvokeWaitUntil(null, () => !finish);
            var atlasMovie = currentAnimation.gameObject.GetComponent(typeof(IAtlasMovie)) as IAtlasMovie;
            // Replaying the animator that is already current gives prevAnim null, so it is not
            // stopped or hidden under the new play.
            var prevAnim = _currentAnimation != currentAnimation ? _currentAnimation : null;
            _currentAnimation = currentAnimation;
            currentAnimation.gameObject.SetActive(true);

            // Replaces any earlier completion handler on this animator; the handler records the
            // event for WaitForAnimationCompleted, runs onComplete and then sets finish.
            currentAnimation.AnimationCompleted = (animator, clip) =>
            {
                _completedEvent = new EventInfo()
                {
                    Animator = animator,
                    Clip = clip
                };
                Helpers.InvokeIfNotNull(onComplete);
                finish = true;
            };

            // Without onTrigger, any event handler already on the animator is left as it was.
            if (onTrigger != null)
            {
                currentAnimation.AnimationEventTriggered = (animator, clip, frame) =>
                {
                    onTrigger(clip.GetFrame(frame));
                };
            }

            // With an enabled atlas movie, onStart and the hiding of the previous animator both
            // wait for the callback passed to atlasMovie.Play, so the old animation stays visible
            // until then.
            if (atlasMovie != null && atlasMovie.AtlasMovieEnabled)
            {
                Debug.Log("ENGINE= play MOA::" + name);
                atlasMovie.Play(null, () =>
                {
                    Helpers.InvokeIfNotNull(onStart);
                    if(prevAnim != null)
                    {
                        prevAnim.Stop();
                        prevAnim.gameObject.SetActive(false);
                    }
                });
            }
            else
            {
                // On this path the previous animator is hidden before the new one plays, and
                // onStart runs immediately after Play.
                if (prevAnim != null)
                {
                    prevAnim.Stop();
                    prevAnim.gameObject.SetActive(false);
                }

                currentAnimation.gameObject.SetActive(true);
                currentAnimation.Play();
                Helpers.InvokeIfNotNull(onStart);
            }

            return yield;
        }
        else
        {
            Debug.LogError("Animation::" + animObjName + ", not finded::" + transform.parent);
            return null;
        }
    }

    /// <summary>
    /// Plays an additional animator alongside the main one without changing _currentAnimation or
    /// stopping coroutines. The returned instruction is tied to finish, which only the completion
    /// handler sets; for an unknown name the error is logged and the same instruction is returned
    /// with no handler installed to set finish.
    /// </summary>
    public YieldInstruction PlayAdditional(string addAnimName, Action onComplete = null, bool disableAfterFinish = false, Action onStart = null, Action<tk2dSpriteAnimationFrame> onTrigger = null)
    {
        tk2dSpriteAnimator anim = null;
        _addAnimations.TryGetValue(addAnimName, out anim);
        bool finish = false;
        var yield = Delay.Instance.InvokeWaitUntil(null, () => !finish);

        if (anim != null)
        {
            anim.AnimationCompleted = delegate (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
            {
                Helpers.InvokeIfNotNull(onComplete);
                if (disableAfterFinish)
                {
                    // Deactivation is deferred to the next frame through Delay instead of
                    // happening inside the completion callback.
                    Delay.Instance.InvokeInNextFrame(() => anim.gameObject.SetActive(false));
                }
                finish = true;
            };

            if (onTrigger != null)
            {
                anim.AnimationEventTriggered = (animator, clip, frame) =>
                {
                    Debug.Log("add anim trigger::" + anim.name + "::" + frame);
                    onTrigger(clip.GetFrame(frame));
                };
            }

            var atlasMovie = anim.gameObject.GetComponent(typeof(IAtlasMovie)) as IAtlasMovie;
            anim.gameObject.SetActive(true);
            if (atlasMovie != null && atlasMovie.AtlasMovieEnabled)
            {
                // onStart is handed to the atlas movie as its callback instead of being invoked
                // here.
                atlasMovie.Play(null, onStart);
            }
            else
            {
                anim.Play();
                Helpers.InvokeIfNotNull(onStart);
            }
        }
        else
        {
            Debug.LogError("Add animation::" + addAnimName + ", not finded");
        }
        return yield;
    }
    #endregion

    /// <summary>
    /// Reads only the first main animator, so an empty _animators array throws; the setter flips
    /// every main animator but not additional animators or sprites.
    /// </summary>
    public bool FlipX {
        get
        {
            return _animators[0].Sprite.FlipX;
        }
        set
        {
            for (int i = 0; i < _animators.Length; i++)
            {
                _animators[i].Sprite.FlipX = value;
            }
        }
    }

    /// <summary>
    /// Logs an error for an unknown name and returns null.
    /// </summary>
    public tk2dSpriteAnimator GetMainAnimator(string animName)
    {
        tk2dSpriteAnimator sAnimator = null;
        _animations.TryGetValue(animName, out sAnimator);
        if (sAnimator != null)
        {
            return sAnimator;
        }
        else
        {
            Debug.LogError("Main animation::" + animName + ", not finded");
            return null;
        }
    }

    public tk2dSpriteAnimator GetAdditional(string animName)
    {
        tk2dSpriteAnimator sAnimator = null;
        _addAnimations.TryGetValue(animName, out sAnimator);
        if (sAnimator != null)
        {
            return sAnimator;
        }
        else
        {
            Debug.LogError("Add animation::" + animName + ", not finded");
            return null;
        }
    }

    /// <summary>
    /// Polls at each frame end until the named additional animator's shared material has a main
    /// texture; if the texture is already set, it finishes without waiting.
    /// </summary>
    public IEnumerator WaitForAdditionalTextureLoading(string animName)
    {
        tk2dSpriteAnimator sAnimator = null;
        _addAnimations.TryGetValue(animName, out sAnimator);
        if (sAnimator != null)
        {
            Material mat = sAnimator.gameObject.GetComponent<Renderer>().sharedMaterial;
            while (mat.mainTexture == null)
                yield return new WaitForEndOfFrame();
        }
        else
        {
            Debug.LogError("Add animation::" + animName + ", not finded");
            yield break;
        }
    }

    /// <summary>
    /// Returns null for an unknown name without logging, as GetObject does.
    /// </summary>
    public tk2dSprite GetSprite(string spriteName)
    {
        tk2dSprite sprite = null;
        _spritesDict.TryGetValue(spriteName, out sprite);
        return sprite;
    }

    public GameObject GetObject(string objectName)
    {
        GameObject gObj = null;
        _objectsDict.TryGetValue(objectName, out gObj);
        return gObj;
    }

    /// <summary>
    /// Activating makes the animator current and hides the other main animators; deactivating only
    /// sets the object inactive and leaves _currentAnimation unchanged.
    /// </summary>
    public void ActivateAnimation(string animName, bool activate)
    {
        tk2dSpriteAnimator sAnimator = null;
        _animations.TryGetValue(animName, out sAnimator);
        if (sAnimator != null)
        {
            if (activate)
            {
                _currentAnimation = sAnimator;
                var atlasMovie = sAnimator.gameObject.GetComponent(typeof(IAtlasMovie)) as IAtlasMovie;
                if(atlasMovie != null)
                {
                    // With an atlas movie, the renderer stays hidden while the object activates
                    // and preloads. Only when Preload calls back are the other main animators
                    // stopped and hidden and the renderer shown, so the previous animation stays
                    // visible until the new one is ready.
                    MeshRenderer renderer = sAnimator.gameObject.GetComponent<MeshRenderer>();
                    renderer.enabled = false;
                    sAnimator.gameObject.SetActive(activate);
                    atlasMovie.Preload(() =>
                    {
                        DisableMainWithException(sAnimator);
                        renderer.enabled = true;
                    });
                }
                else
                {
                    // DisableMain also deactivates the chosen animator, so it has to be
                    // reactivated after that call, not before.
                    DisableMain();
                    sAnimator.gameObject.SetActive(activate);
                }
            }
            else
            {
                sAnimator.gameObject.SetActive(activate);
            }
        }
        else
        {
            Debug.LogError("Animation::" + animName + ", not finded");
        }
    }

    /// <summary>
    /// Deactivating stops the clip before hiding the object, and activating with an atlas movie
    /// keeps the renderer hidden until Preload calls back. Other additional animators are left as
    /// they are, and the animator is returned so the caller can play it.
    /// </summary>
    public tk2dSpriteAnimator ActivateAdditional(string animName, bool activate = true)
    {
        tk2dSpriteAnimator sAnimator = null;
        _addAnimations.TryGetValue(animName, out sAnimator);
        if (sAnimator != null)
        {
            if(!activate)
            {
                sAnimator.Stop();
                sAnimator.gameObject.SetActive(activate);
            }
            else
            {
                var atlasMovie = sAnimator.gameObject.GetComponent(typeof(IAtlasMovie)) as IAtlasMovie;
                if (atlasMovie != null)
                {
                    MeshRenderer renderer = sAnimator.gameObject.GetComponent<MeshRenderer>();
                    renderer.enabled = false;
                    sAnimator.gameObject.SetActive(activate);
                    atlasMovie.Preload(() =>
                    {
                        renderer.enabled = true;
                        sAnimator.gameObject.SetActive(activate);
                    });
                }
                else
                {
                    sAnimator.gameObject.SetActive(activate);
                }
            }
            return sAnimator;
        }
        else
        {
            Debug.LogError("Add animation::" + animName + ", not finded");
            return null;
        }
    }    

    public tk2dSprite ActivateSprite(string spriteName, bool activate = true)
    {
        tk2dSprite sprite = null;
        _spritesDict.TryGetValue(spriteName, out sprite);
        if(sprite != null)
        {
            sprite.gameObject.SetActive(activate);
            return sprite;
        }
        else
        {
            Debug.LogError("Sprite::" + spriteName + " not finded");
            return null;
        }
    }

    public void ActivateObject(string objectName, bool activate = true)
    {
        GameObject gObj = null;
        _objectsDict.TryGetValue(objectName, out gObj);
        if (gObj != null)
        {
            gObj.SetActive(activate);
        }
        else
        {
            Debug.LogError("Object::" + objectName + " not finded");
        }
    }

    /// <summary>
    /// Ends only after the completion handler installed by Play sets _completedEvent; any event
    /// recorded before this call is cleared first, so only a later completion ends the wait.
    /// </summary>
    public IEnumerator WaitForAnimationCompleted()
    {
        if (_currentAnimation == null)
        {
            Debug.LogError("Wait for null animation or not playing::"+_currentAnimation);
            yield break;
        }

        _completedEvent = null;

        while (_completedEvent == null)
            yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Installing AnimationEventTriggerDelegate replaces any other trigger handler on the current
    /// animator, such as one from Play or DoOnTrigger; the wait ends at the next animation event
    /// after the call.
    /// </summary>
    public IEnumerator WaitForAnimationTrigger()
    {
        if (_currentAnimation != null)
            _currentAnimation.AnimationEventTriggered = AnimationEventTriggerDelegate;
        else
        {
            Debug.LogError("Wait for null animation");
            yield break;
        }

        _triggerEvent = null;

        while (_triggerEvent == null)
            yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Stops and hides only the current main animator and clears it, so methods relying on
    /// _currentAnimation find null until Play or ActivateAnimation sets it again.
    /// </summary>
    public void Stop()
    {
        if (_currentAnimation != null)
        {
            _currentAnimation.Stop();
            _currentAnimation.gameObject.SetActive(false);
            _currentAnimation = null;
        }
        else
        {
            Debug.Log("Trying stop deactivated animation");
        }
    }

    /// <summary>
    /// With no current animator, common falls back to stopping and hiding every main animator.
    /// Objects are not touched; DisableObjects handles them.
    /// </summary>
    public void Disable(bool common = true, bool additional = true, bool sprites = true)
    {
        if(common)
        {
            if (_currentAnimation != null)
            {
                _currentAnimation.Stop();
                _currentAnimation.gameObject.SetActive(false);
                _currentAnimation = null;
            }
            else
            {
                DisableMain();
            }
        }

        if(additional)
            DisableAdditional();

        if(sprites)
            DisableSprites();
    }

    /// <summary>
    /// Used after an atlas preload to hide every main animator except the one just activated.
    /// </summary>
    private void DisableMainWithException(tk2dSpriteAnimator exceptionAnim)
    {
        for (int i = 0; i < _animators.Length; i++)
        {
            if (_animators[i] != exceptionAnim)
            {
                _animators[i].Stop();
                _animators[i].gameObject.SetActive(false);
            }
                
        } 
    }

    private void DisableMain()
    {
        for (int i = 0; i < _animators.Length; i++)
        {
            _animators[i].Stop();
            _animators[i].gameObject.SetActive(false);
        }
    }

    private void DisableAdditional()
    {
        for (int i = 0; i < _addAnimators.Length; i++)
        {
            _addAnimators[i].Stop();
            _addAnimators[i].gameObject.SetActive(false);
        }
    }

    private void DisableSprites()
    {
        for (int i = 0; i < _sprites.Length; i++)
        {
            _sprites[i].gameObject.SetActive(false);
        }
    }

    public void DisableObjects()
    {
        for (int i = 0; i < _objects.Length; i++)
        {
            _objects[i].SetActive(false);
        }
    }

    /// <summary>
    /// Collects the distinct non-null main textures of the shared materials of main animators,
    /// sprites and additional animators, in that order; the cast throws if a main texture is not a
    /// Texture2D.
    /// </summary>
    public Texture2D[] GetAllTextures()
    {
        List<Texture2D> textures = new List<Texture2D>();
        for (int i = 0; i < _animators.Length; i++)
        {
            Texture2D tex = (Texture2D)_animators[i].GetComponent<Renderer>().sharedMaterial.mainTexture;
            if (tex != null && !textures.Contains(tex))
                textures.Add(tex);
        }

        for (int i = 0; i < _sprites.Length; i++)
        {
            Texture2D tex = (Texture2D)_sprites[i].GetComponent<Renderer>().sharedMaterial.mainTexture;
            if (tex != null && !textures.Contains(tex))
                textures.Add(tex);
        }

        for (int i = 0; i < _addAnimators.Length; i++)
        {
            Texture2D tex = (Texture2D)_addAnimators[i].GetComponent<Renderer>().sharedMaterial.mainTexture;
            if (tex != null && !textures.Contains(tex))
                textures.Add(tex);
        }

        return textures.ToArray();
    }

    /// <summary>
    /// Reads the wrap mode of the animator's default clip; an unknown name logs an error and
    /// returns Once.
    /// </summary>
    public tk2dSpriteAnimationClip.WrapMode GetMainAnimationWrapMode(string animName)
    {
        tk2dSpriteAnimator sAnimator = null;
        _animations.TryGetValue(animName, out sAnimator);
        if (sAnimator != null)
        {
            return sAnimator.DefaultClip.wrapMode;
        }
        else
        {
            Debug.LogError("Animation::" + animName + ", not finded");
            return tk2dSpriteAnimationClip.WrapMode.Once;
        }
    }

    private void AnimationEventTriggerDelegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int num)
    {
        _triggerEvent = new EventInfo()
        {
            Animator = animator,
            Clip = clip,
            Num = num
        };
    }

    /// <summary>
    /// Checks the objects' active flags instead of _currentAnimation, and returns the first active
    /// main animator in array order, or null.
    /// </summary>
    public tk2dSpriteAnimator GetActiveAnimation()
    {
        for (int i = 0; i < _animators.Length; i++)
        {
            if (_animators[i].gameObject.activeSelf)
                return _animators[i];
        }
        return null;
    }

    /// <summary>
    /// Snapshot of an animator callback; Num holds the event frame passed to the trigger handler
    /// and stays 0 for completion events.
    /// </summary>
    public class EventInfo
    {
        public tk2dSpriteAnimator Animator;
        public tk2dSpriteAnimationClip Clip;
        public int Num;
    }
}
