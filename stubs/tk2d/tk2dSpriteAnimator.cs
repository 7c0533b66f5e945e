// Stand-in for 2D Toolkit's sprite animator (tk2dSpriteAnimator): plays its library's clips at
// the clip's fps on the simulated clock (Update advances by Time.deltaTime), Loop and Once wrap
// modes. Each frame shown sets the sprite on the same object and, when the frame has
// triggerEvent, calls AnimationEventTriggered; a Once clip calls AnimationCompleted at its end.
// Missing art: a clip that no library holds plays as one blank frame (the sprite is left as it
// is) and completes.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>Plays the default clip on Start, as 2D Toolkit's option of that name (scene data).</summary>
    public bool playAutomatically;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
    /// <summary>Name of the asset bundle entry holding this animator's library.</summary>
    public string flAssetName;
    /// <summary>Default clip id to use once the bundle's library is set.</summary>
    public int flClipId;

    private tk2dSpriteAnimation _library;
    private int _defaultClipId;
    private tk2dSpriteAnimationClip _clip;
    private float _fps;
    /// <summary>Clip time in frames.</summary>
    private float _clipTime;
    private bool _playing;
    private int _previousFrame = -1;
    /// <summary>Counts plays and stops, so a callback that plays or stops ends the work under way.</summary>
    private int _generation;

    public tk2dSpriteAnimation Library
    {
        set
        {
            _library = value;
        }
    }

    public int DefaultClipId
    {
        set
        {
            _defaultClipId = value;
        }
    }

    public tk2dSpriteAnimationClip DefaultClip
    {
        get
        {
            return GetClipById(_defaultClipId);
        }
    }

    public tk2dSpriteAnimationClip CurrentClip
    {
        get
        {
            return _clip;
        }
    }

    /// <summary>The frame the clip time is at (0 with no clip).</summary>
    public int CurrentFrame
    {
        get
        {
            if (_clip == null)
            {
                return 0;
            }
            return FrameIndex(_clip, (int)_clipTime);
        }
    }

    /// <summary>The frame last shown, -1 before any.</summary>
    public int PreviousFrame
    {
        get
        {
            return _previousFrame;
        }
    }

    public bool Playing
    {
        get
        {
            return _playing;
        }
    }

    /// <summary>Overrides the fps of the clip playing; 0 or less goes back to the clip's own fps.</summary>
    public float ClipFps
    {
        set
        {
            if (_clip != null)
            {
                _fps = value > 0f ? value : _clip.fps;
            }
        }
    }

    public tk2dBaseSprite Sprite
    {
        get
        {
            return GetComponent<tk2dBaseSprite>();
        }
    }

    public MeshRenderer AnimMeshRenderer
    {
        get
        {
            return GetComponent<MeshRenderer>();
        }
    }

    public tk2dSpriteAnimationClip GetClipById(int id)
    {
        if (_library == null || id < 0 || id >= _library.clips.Length)
        {
            return null;
        }
        return _library.clips[id];
    }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        return GetClipById(GetClipIdByName(name));
    }

    public int GetClipIdByName(string name)
    {
        if (_library == null)
        {
            return -1;
        }
        return _library.GetClipIdByName(name);
    }

    /// <summary>Id of the first clip with a frame showing that sprite (id, and name as the frame's
    /// collection calls it; null for a frame with no collection), or -1.</summary>
    public int GetClipIdBySpriteNameAndId(string spriteName, int spriteId)
    {
        if (_library == null)
        {
            return -1;
        }
        for (int i = 0; i < _library.clips.Length; i++)
        {
            tk2dSpriteAnimationClip clip = _library.clips[i];
            if (clip == null)
            {
                continue;
            }
            for (int j = 0; j < clip.frames.Length; j++)
            {
                tk2dSpriteAnimationFrame frame = clip.frames[j];
                if (frame.spriteId == spriteId && SpriteName(frame) == spriteName)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>Plays the current clip again from its start, or the default clip if none has played.</summary>
    public void Play()
    {
        Play(_clip != null ? _clip : DefaultClip);
    }

    public void Play(string name)
    {
        Play(ClipOrBlank(name));
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        Play(clip, 0f, 0f);
    }

    /// <summary>Plays from clipStartTime seconds into the clip, at overrideFps if above 0, else the
    /// clip's fps. A null clip is missing art: one blank frame that completes.</summary>
    public void Play(tk2dSpriteAnimationClip clip, float clipStartTime, float overrideFps)
    {
        if (clip == null)
        {
            clip = Blank(null);
        }
        float fps = overrideFps > 0f ? overrideFps : clip.fps;
        StartClip(clip, fps, clipStartTime * fps);
    }

    public void PlayFromFrame(string name, int frame)
    {
        tk2dSpriteAnimationClip clip = ClipOrBlank(name);
        StartClip(clip, clip.fps, frame);
    }

    public void Stop()
    {
        _playing = false;
        _generation++;
    }

    /// <summary>Shows that frame of the current clip (the default clip if none) and calls
    /// AnimationEventTriggered if it has triggerEvent; playing goes on from there.</summary>
    public void SetFrame(int frame)
    {
        if (_clip == null)
        {
            _clip = DefaultClip != null ? DefaultClip : Blank(null);
            _fps = _clip.fps;
        }
        int index = FrameIndex(_clip, frame);
        _clipTime = index;
        ShowFrame(index);
    }

    /// <summary>Ends the clip: stops and calls AnimationCompleted (the atlas movies call it when
    /// they finish playing by hand).</summary>
    public void OnAnimationCompleted()
    {
        _playing = false;
        _generation++;
        if (AnimationCompleted != null)
        {
            AnimationCompleted(this, _clip);
        }
    }

    private void Start()
    {
        if (playAutomatically)
        {
            Play(DefaultClip);
        }
    }

    private void Update()
    {
        if (!_playing || _clip == null)
        {
            return;
        }
        int generation = _generation;
        tk2dSpriteAnimationClip clip = _clip;
        int count = FrameCount(clip);
        int before = (int)_clipTime;
        _clipTime += Time.deltaTime * _fps;
        int after = (int)_clipTime;

        if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
        {
            int last = Math.Min(after, count - 1);
            for (int frame = before + 1; frame <= last; frame++)
            {
                ShowFrame(frame);
                if (generation != _generation)
                {
                    return;
                }
            }
            if (after >= count)
            {
                _clipTime = count;
                OnAnimationCompleted();
            }
        }
        else
        {
            for (int frame = before + 1; frame <= after; frame++)
            {
                ShowFrame(frame % count);
                if (generation != _generation)
                {
                    return;
                }
            }
            _clipTime -= count * (float)Math.Floor(_clipTime / count);
        }
    }

    private void StartClip(tk2dSpriteAnimationClip clip, float fps, float startFrame)
    {
        _clip = clip;
        _fps = fps;
        _playing = true;
        _generation++;
        int index = FrameIndex(clip, (int)startFrame);
        _clipTime = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop ? index + (startFrame - (int)startFrame) : startFrame;
        ShowFrame(index);
    }

    /// <summary>Sets the sprite to the frame and runs its event; a blank frame shows nothing.</summary>
    private void ShowFrame(int index)
    {
        _previousFrame = index;
        if (index >= _clip.frames.Length)
        {
            return;
        }
        tk2dSpriteAnimationFrame frame = _clip.frames[index];
        tk2dBaseSprite sprite = Sprite;
        if (sprite != null)
        {
            if (frame.spriteCollection != null)
            {
                sprite.SetSprite(frame.spriteCollection, frame.spriteId);
            }
            else
            {
                sprite.spriteId = frame.spriteId;
            }
        }
        if (frame.triggerEvent && AnimationEventTriggered != null)
        {
            AnimationEventTriggered(this, _clip, index);
        }
    }

    private tk2dSpriteAnimationClip ClipOrBlank(string name)
    {
        tk2dSpriteAnimationClip clip = GetClipByName(name);
        return clip != null ? clip : Blank(name);
    }

    /// <summary>Missing art: a clip of that name with one blank frame, played once.</summary>
    private static tk2dSpriteAnimationClip Blank(string name)
    {
        tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
        clip.name = name;
        clip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
        return clip;
    }

    /// <summary>A clip with no frames still takes one (blank) frame of time.</summary>
    private static int FrameCount(tk2dSpriteAnimationClip clip)
    {
        return Math.Max(1, clip.frames.Length);
    }

    private static int FrameIndex(tk2dSpriteAnimationClip clip, int frame)
    {
        int count = FrameCount(clip);
        if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
        {
            return ((frame % count) + count) % count;
        }
        return Math.Min(Math.Max(frame, 0), count - 1);
    }

    private static string SpriteName(tk2dSpriteAnimationFrame frame)
    {
        tk2dSpriteCollectionData collection = frame.spriteCollection;
        if (collection == null || frame.spriteId < 0 || frame.spriteId >= collection.spriteDefinitions.Length)
        {
            return null;
        }
        return collection.spriteDefinitions[frame.spriteId].name;
    }
}
