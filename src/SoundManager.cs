/*
 * Plays the game's sound effects and music through AudioSource "channels" kept on one persistent
 * GameObject. LoadSfx starts the Init coroutine and fills the name-to-clip library. Init then
 * resolves the mixer groups, creates the base "mus" and "sfx" channels and sets SoundManagerReady.
 * Most play methods do nothing until both SoundManagerReady and the loaded flag are true.
 * Positional playback reads each CircleArea's distance curves every update to set a channel's
 * volume and pan. Timed work such as unloading clip data, stopping a channel or removing a
 * temporary channel is scheduled through Delay.Instance or this component's own coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DG.Tweening;


public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Instance fills this lazily, so it is null until the first access.
    /// </summary>
    public static SoundManager _instance;

    public bool SoundManagerReady;

    /// <summary>
    /// Clip library keyed by name; PlaySound and the other name-based methods look clips up here.
    /// </summary>
    Dictionary<string, AudioClip> _soundLib = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Named channels, each an AudioSource component on this GameObject; "sfx" and "mus" are the
    /// base ones.
    /// </summary>
    Dictionary<string, AudioSource> _channels = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Pending one-shot starts per non-preloaded clip; the clip's data is unloaded only when its
    /// count drops back to zero.
    /// </summary>
    Dictionary<AudioClip, int> _clipPlays = new Dictionary<AudioClip, int>();
    /// <summary>
    /// Generation counter for SetMusicArea; only the updater holding the latest id keeps running.
    /// </summary>
    int _musicAreaId = 0;


    AudioSource _sfxAudio;
    AudioSource _musAudio;

    public  float  _musVolume = 0.25f;
    public  float  _sfxVolume = 0.75f;


    /// <summary>
    /// Set true by LoadSfx or LoadSounds once the library is filled; ClearLib sets it back to
    /// false.
    /// </summary>
    bool _sfxLoaded = false;
    bool _mute = false;

	AudioMixer _mixer;
	AudioMixerGroup _loopGroup;
	AudioMixerGroup _sfxGroup;
	AudioMixerGroup _musGroup;

    /// <summary>
    /// Creates a GameObject holding this component on first access and keeps it across scene loads.
    /// It does not load anything; the channels exist only after LoadSfx has started Init.
    /// </summary>
    public static SoundManager Instance {
        get {
            if (_instance == null) {
                GameObject sounds = new GameObject("SoundManager");
                _instance = sounds.AddComponent<SoundManager>();
                DontDestroyOnLoad(sounds);
            }
            return _instance;
        }
    }


    public float MusVolume {
        get {
            return _musVolume;
        }
        // Needs _musAudio, which Init assigns, so setting this before Init has run throws a
        // NullReferenceException.
        set {
            _musVolume = value;
            _musAudio.volume = value;
        }
    }

    public float SfxVolume {
        get {
            return _sfxVolume;
        }
        // Needs _sfxAudio from Init in the same way.
        set {
            _sfxVolume = value;
            _sfxAudio.volume = value;
        }
    }

    public AudioSource SfxAudio {
        get { return _sfxAudio; }
    }

    public AudioSource MusAudio {
        get { return _musAudio; }
    }

    public AudioMixer Mixer {
        get { return _mixer; }
    }

    public Dictionary<string, AudioSource> Channels {
        get { return _channels; }
    }

    /// <summary>
    /// Listed in the component's inspector context menu; it logs every clip name in the library.
    /// </summary>
    [ContextMenu("All sfx clips")]
    void Test() {
        var lib = _soundLib.Keys;
        foreach (var item in lib) {
            UnityEngine.Debug.Log("AUDIO=sfx_clip::" + item);
        }
    }

    IEnumerator Init() {
        UnityEngine.Debug.Log("AUDIO=Start Sound Manager");

        // Adds a listener only when this object lacks one.
        if (GetComponent<AudioListener>() == null) {
            gameObject.AddComponent<AudioListener>();
        }


        // Each group is the first match for its name in the "Sound/Mixer" resource; AddChannel
        // routes new sources to these groups.
        _mixer = UnityEngine.Resources.Load<AudioMixer>("Sound/Mixer");
		_loopGroup = Mixer.FindMatchingGroups("loop")[0];
		_musGroup = Mixer.FindMatchingGroups("music")[0];
		_sfxGroup = Mixer.FindMatchingGroups("sfx")[0];

        AddChannel("mus", MixerGroups.Music);
        AddChannel("sfx", MixerGroups.Sfx);

        // AddChannel registers the channels synchronously, so the first pass normally finds both;
        // the one-second wait runs before the check is repeated.
        while (_sfxAudio == null || _musAudio == null) {
            _channels.TryGetValue("sfx", out _sfxAudio);
            _channels.TryGetValue("mus", out _musAudio);
            yield return new WaitForSeconds(1.0f);
        }

        // Waits for LoadSfx or LoadSounds to set the flag before applying volumes and reporting
        // ready.
        while (!_sfxLoaded) {
            yield return new WaitForEndOfFrame();
        }

        UnityEngine.Debug.Log("AUDIO=Sfx loaded");

        ApplyVolume();


        // LoadSfx sets this flag to false right after starting Init. That reset happens first,
        // because Init reaches this line only after yielding at least once. Trace: Init runs to
        // its first WaitForSeconds, LoadSfx sets ready to false, fills the library and sets the
        // loaded flag, then Init resumes and sets ready to true.
        SoundManagerReady = true;
    }

    /// <summary>
    /// Logs each channel name with its current clip name from the inspector context menu.
    /// </summary>
    [ContextMenu("Get Channels test")]
    public void GetChannels() {
        var ch = _channels.Keys;

        UnityEngine.Debug.Log("AUDIO= Channels count::" + ch.Count);

        foreach (var item in ch) {
            UnityEngine.Debug.Log("AUDIO=channel::" + item + ", clip::" + GetChannelClipName(item));
        }
    }

    /// <summary>
    /// Destroys every channel's AudioSource except "sfx" and "mus", then drops their entries.
    /// </summary>
    public void RemoveCustomChannels() {

        var ch = _channels.Keys;
        // Keys are gathered first and removed after the loop, because removing from a Dictionary
        // while enumerating its Keys throws an InvalidOperationException.
        var chToRemove = new List<string>();

        foreach (var item in ch) {
            if (item != "sfx" && item != "mus") {
                Destroy(_channels[item]);
                chToRemove.Add(item);
                UnityEngine.Debug.Log("AUDIO=ChannelDeleted::" + item);
            } else {
                UnityEngine.Debug.Log("AUDIO=ChannelPassed::" + item);
            }

        }

        foreach (var item in chToRemove) {
            _channels.Remove(item);
        }
    }

    /// <summary>
    /// Rebuilds the library from the scene's "SoundBank" object and restarts Init. It needs a
    /// GameObject named "SoundBank" with a SoundBank component in the scene.
    /// </summary>
    public void LoadSfx() {
        UnityEngine.Debug.Log("AUDIO=Start loading sounds");

        _sfxLoaded = false;

        // Started first so Init can create the base channels before the library is filled.
        StartCoroutine(Init());

        Resources.UnloadUnusedAssets();
        SoundManagerReady = false;

        RemoveCustomChannels();


        var soundBank = GameObject.Find("SoundBank");
        var soundBankData = soundBank.GetComponent<SoundBank>();

        var lib = new List<AudioClip>();
        // Common sounds go in before location sounds, so on a name clash the common clip stays and
        // the later one is only logged.
        lib.AddRange(soundBankData.CommonSounds);
        lib.AddRange(soundBankData.LocationSounds);



        _soundLib.Clear();

        for (int i = 0; i < lib.Count; i++) {
            if (!_soundLib.ContainsKey(lib[i].name)) {
                _soundLib.Add(lib[i].name, lib[i]);
            } else {
                UnityEngine.Debug.Log("AUDIO=Already have sound::" + lib[i].name);
            }
        }

        Resources.UnloadUnusedAssets();

        _sfxLoaded = true;
    }


    /// <summary>
    /// Loads each path from Resources and stores it under the path's last segment. For example,
    /// "Sound/Sfx/click" is stored as "click". Names already in the library keep their existing
    /// clip.
    /// </summary>
    public void LoadSounds(string[] sfxList) {

        for (int q = 0; q < sfxList.Length; q++) {
            UnityEngine.Debug.Log("AUDIO=UnityC# LoadSFX::" + sfxList[q]);
        }

        for (int i = 0; i < sfxList.Length; i++) {
            var sfxName = sfxList[i];

            UnityEngine.Debug.Log("AUDIO=UnityC# Try load 1::" + sfxList[i]);
            // Null or empty entries are skipped without an error.
            if (String.IsNullOrEmpty(sfxList[i])) {
                continue;
            }

            UnityEngine.Debug.Log("AUDIO=UnityC# Try load 2::" + sfxList[i]);

            AudioClip clip = Resources.Load<AudioClip>(sfxList[i]);

            UnityEngine.Debug.Log("AUDIO=UnityC# Try load 3::" + clip);

            if (clip == null) {
                UnityEngine.Debug.LogError("AUDIO=" + sfxList[i] + "::::Dont finded in resources !");
            } else {

                AudioClip soundClip = null;

                // Takes the last '/' segment; a path with no '/' is used whole.
                var sfxNamePost = sfxList[i].Split('/')[((sfxName.Split('/')).Length - 1)];

                UnityEngine.Debug.Log("AUDIO=UnityC# Try get sound::" + sfxNamePost.Trim() + "::sfxName::" + sfxNamePost + "::sfxItem::" + sfxName);

                _soundLib.TryGetValue(sfxNamePost.Trim(), out soundClip);

                if (soundClip == null) {

                    _soundLib.Add(sfxNamePost, clip);

                    UnityEngine.Debug.Log("AUDIO=Add sfx::" + sfxNamePost + "::" + clip.name);

                }
            }
        }

        // Set after the loop even when some paths failed to load.
        _sfxLoaded = true;
    }

    /// <summary>
    /// Empties the library and clears the loaded flag, so name-based playback stops until the
    /// library is loaded again.
    /// </summary>
    public void ClearLib() {
        _soundLib.Clear();
        _sfxLoaded = false;
    }

    /// <summary>
    /// Destroys every AudioSource except the two base channels and removes the custom entries
    /// from _channels.
    /// </summary>
    public void ResetSoundManager() {
        RemoveCustomChannels();
        // Also removes any AudioSource on this object that is not registered in _channels, keeping
        // only the two base sources.
        var srcs = GetComponents<AudioSource>();

        foreach (var src in srcs) {
            if (src == _sfxAudio || src == _musAudio) {
                continue;
            }

            Destroy(src);
        }

        ClearLib();
        Resources.UnloadUnusedAssets();
    }



    /// <summary>
    /// Sets the mixer's exposed "mainVolume" parameter to fadeStart, then tweens it to fadeTarget
    /// with DOTween. It returns the tween so the caller can chain or kill it.
    /// </summary>
    public Tweener FadeAllSounds(float fadeStart, float fadeTarget, float fadeDuration, Ease ease = Ease.Linear) {
        UnityEngine.Debug.Log("AUDIO=  Try to fade all sounds");

        // Debug.Break pauses the editor, and null is returned, so callers must handle a null
        // tween.
        if (Instance.Mixer == null) {
            UnityEngine.Debug.LogError("AUDIO=  Try to fade all sounds but mixer is NULL");
            UnityEngine.Debug.Break();
            return null;
        }


        Mixer.SetFloat("mainVolume", fadeStart);
        var tw = Mixer.DOSetFloat("mainVolume", fadeTarget, fadeDuration);
        tw.SetEase(ease);

        return tw;
    }

    /// <summary>
    /// Fire-and-forget playback on the "sfx" channel. Its volume scale is SfxVolume times
    /// volumeCoef; for example, 0.75 × 0.5 gives 0.375.
    /// </summary>
    public void PlaySound(string soundName, float volumeCoef = 1f) {
        if (!SoundManagerReady || (!_sfxLoaded)) {
            return;
        }
        AudioClip clip = null;

        if (_soundLib.TryGetValue(soundName, out clip)) {
            if (clip != null) {
                _sfxAudio.PlayOneShot(clip, SfxVolume * volumeCoef);
                UnityEngine.Debug.Log("AUDIO=Play sfx sound::" + soundName);

                // Clips that are not preloaded have their sample data released once one clip
                // length has elapsed after the latest start.
                if (!clip.preloadAudioData) {
                    // Reference count per clip. Example with a 2 s clip started at 0 s and 0.4 s:
                    // the count rises to 2. The first callback at 2.0 s leaves 1 and keeps the
                    // data. The second at 2.4 s reaches 0, removes the entry and unloads the data.
                    int plays;
                    _clipPlays.TryGetValue(clip, out plays);
                    _clipPlays[clip] = plays + 1;
                    Delay.Instance.InvokeWithDelay(() => {
                        int left;
                        _clipPlays.TryGetValue(clip, out left);
                        left--;
                        if (left > 0) {
                            _clipPlays[clip] = left;
                        } else {
                            _clipPlays.Remove(clip);
                            clip.UnloadAudioData();
                        }
                    }, clip.length);
                }
            }
        } else {
            UnityEngine.Debug.LogError("AUDIO=Sound not finded::" + soundName + "::" + _soundLib.ContainsKey(soundName));
        }

    }

    /// <summary>
    /// Bypasses the library and ready flags, and needs _sfxAudio to exist. The clip's data is
    /// unloaded one clip length after this start, with no play count.
    /// </summary>
    public void PlayAudioClip(AudioClip clip, float volumeCoef = 1f) {
        _sfxAudio.PlayOneShot(clip, SfxVolume * volumeCoef);

        Delay.Instance.InvokeWithDelay(() => {
            clip.UnloadAudioData();
        }, clip.length);
    }

    /// <summary>
    /// Uses FollowingCamera.Instance's transform as the listener and always pans.
    /// </summary>
    public AudioSource PlaySound2D(string channel, string soundName, CircleArea sndArea, bool loop = false, float volumeCoef = 1f) {
        return PlaySound2D(channel, soundName, sndArea, FollowingCamera.Instance.transform, loop, true, volumeCoef: volumeCoef);
    }
    /// <summary>
    /// Plays a clip whose loudness depends on obj's distance from the area's centre. Looping,
    /// panned, or longer-than-one-second clips play on the named channel, which is reused or
    /// created. Anything else is a one-shot on "sfx". The returned source is null for one-shots,
    /// missing clips and when muted or not ready.
    /// </summary>
    public AudioSource PlaySound2D(string channel, string soundName, CircleArea sndArea, Transform obj, bool loop = false, bool pan = false, float fade = 0f, float volumeCoef = 1f) {
        UnityEngine.Debug.Log("AUDIO= Try play sound 2d::" + channel + "::" + soundName);
        if (!SoundManagerReady || (!_sfxLoaded) || _mute) {
            return null;
        }
        AudioClip clip = null;
        if (_soundLib.TryGetValue(soundName, out clip)) {
            if (clip != null) {
                // dep is the distance over the radius, clamped to 0..1. With radius 10, distances
                // of 5 and 15 give 0.5 and 1.
                var dep = Mathf.Clamp01((sndArea.transform.position.GetXY() - obj.position.GetXY()).magnitude / sndArea.Radius);
                var volume = sndArea.Dependence.Evaluate(dep);

                if (pan || clip.length > 1f || loop) {
                    var chSrc = GetChannelAudio(channel);
                    if (chSrc == null) {
                        // Looping sounds go to the loop mixer group and the rest to sfx; an
                        // existing channel keeps the group it was created with.
                        chSrc = AddChannel(channel, loop ? MixerGroups.Loop : MixerGroups.Sfx);
                    }


                    chSrc.clip = clip;
                    chSrc.loop = loop;
                    chSrc.Play();

                    // The first lambda recomputes volume and pan from the current positions. The
                    // second is the condition passed to InvokeUntil; it turns false once the
                    // channel's AudioSource is destroyed, because a destroyed Unity object
                    // compares equal to null.
                    Delay.Instance.InvokeUntil(() => {

                        dep = Mathf.Clamp01((sndArea.transform.position.GetXY() - obj.position.GetXY()).magnitude / sndArea.Radius);
                        volume = sndArea.Dependence.Evaluate(dep);
                        // Pan sign: +1 when the area is right of obj, so Dependence2's value pans
                        // toward the source.
                        var dirPan = sndArea.transform.position.x > obj.position.x ? 1 : -1;

                        if (chSrc != null) {
                            chSrc.panStereo = sndArea.Dependence2.Evaluate(dep) * dirPan;
                            chSrc.volume = volume * SfxVolume * volumeCoef;
                        }

                    }, () => {
                        return chSrc != null;
                    });

                    return chSrc;
                } else {
                    // The curve value is the volume scale, and the "sfx" source's own volume, set
                    // to SfxVolume by ApplyVolume, still applies on top.
                    _sfxAudio.PlayOneShot(clip, volume);
                }
            } else {
                return null;
            }

        } else {
            UnityEngine.Debug.LogError("AUDIO=Sound not finded::" + soundName + "::" + _soundLib.ContainsKey(soundName));
        }

        return null;
    }
    /// <summary>
    /// Like the channel overload, but it creates a temporary channel named after the clip plus a
    /// random number from 0 to 999. The channel is removed after loop seconds, or after one clip
    /// length when loop is 0. The channel name is returned so callers can control it meanwhile.
    /// </summary>
    public string PlaySound2D(string soundName, CircleArea sndArea, Transform obj, float loop = 0, bool pan = false, float fade = 0, float volumeCoef = 1f) {
        if (!SoundManagerReady || (!_sfxLoaded) || _mute) {
            return null;
        }
        AudioClip clip = null;


        if (_soundLib.TryGetValue(soundName, out clip)) {
            if (clip != null) {
                var dep = Mathf.Clamp01((sndArea.transform.position.GetXY() - obj.position.GetXY()).magnitude / sndArea.Radius);
                var volume = sndArea.Dependence.Evaluate(dep);

                if (pan || clip.length > 1f || loop > 0) {
                    string chName = clip.name + UnityEngine.Random.Range(0, 1000);

                    // If that random name is already taken, nothing plays and null is returned.
                    if (GetChannelAudio(chName) != null) {
                        return null;
                    }

                    AddChannel(chName, MixerGroups.Sfx);

                    var chSrc = GetChannelAudio(chName);
                    chSrc.clip = clip;

                    if (loop > 0) {
                        chSrc.loop = true;
                    }

                    chSrc.Play();

                    // For example, loop = 5 keeps a looping clip for 5 s, and loop = 0 with a 3 s
                    // clip removes the channel after 3 s.
                    float delay = loop > 0 ? loop : clip.length;

                    Delay.Instance.InvokeUntil(() => {
                        dep = Mathf.Clamp01((sndArea.transform.position.GetXY() - obj.position.GetXY()).magnitude / sndArea.Radius);
                        volume = sndArea.Dependence.Evaluate(dep);
                        var dirPan = sndArea.transform.position.x > obj.position.x ? 1 : -1;

                        if (chSrc != null) {
                            chSrc.panStereo = sndArea.Dependence2.Evaluate(dep) * dirPan;
                            chSrc.volume = volume * SfxVolume * volumeCoef;
                        }

                    }, () => {
                        return chSrc != null;
                    });

                    // RemoveChannel destroys the AudioSource, which also ends the InvokeUntil
                    // updater through its null check.
                    Delay.Instance.InvokeWithDelay(() => {
                        RemoveChannel(chName);
                    }, delay);

                    return chName;
                } else {
                    _sfxAudio.PlayOneShot(clip, volume);
                }
            } else {
                return null;
            }
            return null;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Calls the string-returning PlaySound2D after the delay, with the default volume coefficient.
    /// </summary>
    public void PlaySound2DWithDelay(float delay, string soundName, CircleArea sndArea, Transform obj, float loop = 0f, bool pan = false, float fade = 0) {
        UnityEngine.Debug.Log("AUDIO=play 2d sound with delay::" + soundName + "::pan::" + pan);
        Delay.Instance.InvokeWithDelay(() => {
            PlaySound2D(soundName, sndArea, obj, loop, pan, fade);
        }, delay);
    }

	/// <summary>
	/// Restarts the named channel with the clip, not looping, and applies the current mute state. A
	/// missing channel or clip is only logged.
	/// </summary>
	public void PlaySound(string channelName, string soundName) {
        AudioClip clip = null;
        AudioSource src = GetChannelAudio(channelName);
        if ((src != null) && _soundLib.TryGetValue(soundName, out clip)) {
            src.mute = _mute;
            src.clip = clip;
            src.loop = false;
            src.Play();
        } else {
            UnityEngine.Debug.Log("AUDIO=Sound not finded::" + soundName);
        }
    }

    /// <summary>
    /// A positive duration schedules StopChannel on this channel after that many seconds. Otherwise
    /// the loop runs until stopped. A missing channel or clip does nothing.
    /// </summary>
    public void PlaySoundLoop(string channelName, string soundName, float duration = -1f) {
        AudioClip clip = null;
        AudioSource src = GetChannelAudio(channelName);

        if ((src != null) && _soundLib.TryGetValue(soundName, out clip)) {
            src.mute = _mute;
            if (duration > 0f) {
                src.clip = clip;
                src.loop = true;
                src.Play();

                Delay.Instance.InvokeWithDelay(StopChannel, channelName, duration);
            } else {
                src.clip = clip;
                src.loop = true;
                src.Play();
            }
        }
    }

    public void PlaySoundLoopWithDelay(string channelName, string soundName, float delay, float duration = -1f) {
        Delay.Instance.InvokeWithDelay(() => {
            PlaySoundLoop(channelName, soundName, duration);
        }, delay);
    }

    public void PlayRndSoundLoop(string channelName, string[] soundNames, float duration, float inDelay = 0f) {
        StartCoroutine(RndSoundLoop(channelName, soundNames, duration, inDelay));
    }

    /// <summary>
    /// Picks uniformly from the array through the ready-checked PlaySound; an empty array makes the
    /// index lookup throw.
    /// </summary>
    public void PlayRndSound(string[] soundNames, float volume = 1f) {
        PlaySound(soundNames[UnityEngine.Random.Range(0, soundNames.Length)], volume);
    }

    /// <summary>
    /// Plays random clips one after another on an existing channel, never repeating the previous
    /// pick. Each new clip starts after the previous clip's length plus inDelay.
    /// </summary>
    IEnumerator RndSoundLoop(string channelName, string[] soundNames, float duration, float inDelay) {
        var src = GetChannelAudio(channelName);
        if (src == null) {
            UnityEngine.Debug.LogError("AUDIO=RndSoundLoop not started::" + channelName);
            yield break;
        }
        AudioClip clip = null;
        src.mute = _mute;
        bool stop = false;
        int previousRnd = -1;
        int rndSound = 0;

        // stop is checked only between clips, so the clip already playing runs to its end.
        if (duration > 0) {
            Delay.Instance.InvokeWithDelay(() => {
                stop = true;
            }, duration);
        }

        while (!stop) {
            // rndSound starts at 0 and previousRnd at -1, so the first clip is always
            // soundNames[0]; later picks reroll once per frame until they differ.
            while (rndSound == previousRnd) {
                rndSound = UnityEngine.Random.Range(0, soundNames.Length);
                yield return new WaitForEndOfFrame();
            }
            previousRnd = rndSound;

            if (_soundLib.TryGetValue(soundNames[rndSound], out clip)) {
                // Ends the coroutine if the channel's AudioSource has been destroyed meanwhile.
                if (src == null) {
                    UnityEngine.Debug.Log("AUDIO=RndSoundLoop stoped::" + channelName);
                    yield break;
                }

                src.clip = clip;
                src.Play();
                yield return new WaitForSeconds(clip.length + inDelay);
            } else {
                UnityEngine.Debug.LogError("AUDIO=Sound not finded, RndSoundLoop stoped::" + soundNames[rndSound]);
                yield break;
            }
        }
    }

    /// <summary>
    /// None and any unmatched value route to the sfx group in AddChannel.
    /// </summary>
    public enum MixerGroups {
        None,
        Sfx,
        Loop,
        Music
	}

    /// <summary>
    /// Creates and registers an AudioSource on this GameObject routed to the chosen mixer group. If
    /// the name already exists, the existing source is returned unchanged, keeping its original
    /// group.
    /// </summary>
    public AudioSource AddChannel(string channelName, MixerGroups mixerGroup = MixerGroups.Sfx) {
        AudioSource src = null;

        if (!_channels.ContainsKey(channelName)) {
            src = gameObject.AddComponent<AudioSource>();
            _channels.Add(channelName, src);

            switch (mixerGroup) {

                case MixerGroups.Loop:
					src.outputAudioMixerGroup = _loopGroup;
                    break;
                case MixerGroups.Music:
					src.outputAudioMixerGroup = _musGroup;
                    break;
                case MixerGroups.Sfx:
					src.outputAudioMixerGroup = _sfxGroup;
                    break;
                default:
					src.outputAudioMixerGroup = _sfxGroup;
                    break;
            }

            UnityEngine.Debug.Log("AUDIO=Add channel::" + channelName);
            return src;
        } else {
            UnityEngine.Debug.Log("AUDIO=This channel already exist::" + channelName);
            return GetChannelAudio(channelName);
        }
    }

    public AudioSource AddChannel(string channelName, string mixerGroup) {
        AudioSource src = null;

        if (!_channels.ContainsKey(channelName)) {
            src = gameObject.AddComponent<AudioSource>();
            _channels.Add(channelName, src);

            // Looks the group up by name in the mixer; index 0 of the matches is taken.
            var group = Mixer.FindMatchingGroups(mixerGroup)[0];
            src.outputAudioMixerGroup = group != null ? group : _sfxGroup;
            UnityEngine.Debug.Log("AUDIO=Add channel::" + channelName);
            return src;
        } else {
            UnityEngine.Debug.LogError("AUDIO=This channel already exist::" + channelName);
            return GetChannelAudio(channelName);
        }
    }

    public bool HasChannel(string channelName) {
        return _channels.ContainsKey(channelName);
    }

    /// <summary>
    /// Unregisters the channel, unloads its clip's sample data and destroys the AudioSource.
    /// Unknown names are a no-op apart from the log.
    /// </summary>
    public void RemoveChannel(string channelName) {
        UnityEngine.Debug.Log("AUDIO=Remove channel::" + channelName);

        var ch = GetChannelAudio(channelName);
        _channels.Remove(channelName);
        if (ch != null) {
            if (ch.clip != null) {
                ch.clip.UnloadAudioData();
            }
            Destroy(ch);
        }
    }

    /// <summary>
    /// Takes object so PlaySoundLoop can pass it, with the channel name as the argument, to
    /// Delay.Instance.InvokeWithDelay. Unlike RemoveChannel, it stops the channel and unloads the
    /// clip data but keeps the channel registered.
    /// </summary>
    public void StopChannel(object channelName) {
        var ch = GetChannelAudio(channelName.ToString());

        if (ch != null) {

            if (ch.clip != null) {
                ch.clip.UnloadAudioData();
            }
            ch.Stop();
            ch.loop = false;
        }
    }

    /// <summary>
    /// Replays whatever clip the channel already holds; channels without a clip are left alone.
    /// </summary>
    public void PlayChannel(string channelName, bool loop = true) {
        var ch = GetChannelAudio(channelName.ToString());
        if (ch != null && ch.clip != null) {
            ch.loop = loop;
            ch.mute = _mute;
            ch.Play();
        }
    }


    public void SetChannelPan(string channelName, float pan) {
        var ch = GetChannelAudio(channelName);
        if (ch != null) {
            ch.panStereo = Mathf.Clamp(pan, -1f, 1f);
        }
    }

    public void SetChannelPitch(string channelName, float pitch) {
        var ch = GetChannelAudio(channelName);
        if (ch != null) {
            ch.pitch = pitch;
        }
    }

    /// <summary>
    /// Scaled by SfxVolume and clamped to 0..1. For example, 0.8 with SfxVolume 0.75 gives 0.6, and
    /// 2.0 gives 1.
    /// </summary>
    public void SetChannelVolume(string channelName, float volume) {
        var ch = GetChannelAudio(channelName);
        if (ch != null) {
            ch.volume = Mathf.Clamp(volume * SfxVolume, 0.0f, 1.0f);
        }
    }

    public string GetChannelClipName(string channelName) {
        var ch = GetChannelAudio(channelName);
        if (ch != null && ch.clip != null) {
            return ch.clip.name;
        }

        return null;
    }

    /// <summary>
    /// Returns -1 when the channel doesn't exist, as do the pitch and pan getters below.
    /// </summary>
    public float GetChannelVolume(string channelName) {
        var ch = GetChannelAudio(channelName);
        if (ch != null) {
            return ch.volume;
        }

        return -1f;
    }


    public float GetChannelPitch(string channelName) {
        var ch = GetChannelAudio(channelName);
        if (ch != null) {
            return ch.pitch;
        }

        return -1f;
    }


    public float GetChannelPan(string channelName) {
        var ch = GetChannelAudio(channelName);
        if (ch != null) {
            return ch.panStereo;
        }

        return -1f;
    }


    /// <summary>
    /// Returns null for unknown names; every channel helper in this class goes through here.
    /// </summary>
    public AudioSource GetChannelAudio(string channelName) {
        AudioSource source = null;
        _channels.TryGetValue(channelName, out source);
        return source;
    }

    public void PlaySoundWithDelay(string soundName, float delay = 0f) {
        StartCoroutine(PlaySoundDelay(soundName, delay));
    }

    /// <summary>
    /// Each entry gets its own coroutine, so all delays are measured from this call, not from the
    /// previous sound.
    /// </summary>
    public void PlaySoundsWithDelay(Dictionary<string, float> clips) {

        foreach (var item in clips) {
            PlaySoundWithDelay(item.Key, item.Value);
        }
    }

    /// <summary>
    /// PlaySound still checks the ready and loaded flags when the delay ends.
    /// </summary>
    IEnumerator PlaySoundDelay(string soundName, float delay) {
        yield return new WaitForSeconds(delay);
        PlaySound(soundName);
    }

	public void PlaySoundWithDelay(string channel, string soundName, float delay) {
		StartCoroutine(PlaySoundDelayInChannel(channel, soundName, delay));
	}

	IEnumerator PlaySoundDelayInChannel(string channel, string soundName, float delay) {
		yield return new WaitForSeconds(delay);
		PlaySound(channel, soundName);
	}

	/// <summary>
	/// One step for PlaySequenceWithDelays: the sound to play and the wait before the next step.
	/// </summary>
	public struct SequenceData {
		public string SoundName;
		public float Delay;
	}


    /// <summary>
    /// Returns 0 for unknown names and for null clips; only unknown names log an error.
    /// </summary>
    public float GetSoundLength(string soundName) {
        AudioClip clip = null;
        if (_soundLib.TryGetValue(soundName, out clip)) {
            if (clip != null) {
                return clip.length;
            }
        } else {
            UnityEngine.Debug.LogError("AUDIO=Sound not finded::" + soundName);
        }

        return 0f;
    }


    /// <summary>
    /// Returns the coroutine so callers can yield until the music has started.
    /// </summary>
    public Coroutine PlayMusic(string musicName, float fadeOutTime = 0f, float fadeOutVolume = 1f) {
        return StartCoroutine(LoadAndPlayMusic(musicName, fadeOutTime, fadeOutVolume));
    }


    public void StopMusic() {
        _musAudio.Stop();
    }

    /// <summary>
    /// Keeps updating the music channel's volume and pan from the listener's distance every update.
    /// Each call replaces the updater started by the previous call.
    /// </summary>
    public void SetMusicArea(CircleArea area, Transform listener) {
        // Captured once; the updater keeps writing to this source.
        AudioSource chSrc = GetChannelAudio("mus");
        // Incrementing here makes the condition of any earlier updater false, so it stops. For
        // example, two calls give ids 1 and 2, and only id 2 keeps matching.
        int areaId = ++_musicAreaId;

        Delay.Instance.InvokeUntil(() => {
            var dep = Mathf.Clamp01((area.transform.position.GetXY() - listener.position.GetXY()).magnitude / area.Radius);

            // The curve value is scaled by _musVolume, so the area's attenuation sits on top of
            // the music volume setting.
            var volume = area.Dependence.Evaluate(dep) * _musVolume;
            var dirPan = area.transform.position.x > listener.position.x ? 1 : -1;


            chSrc.panStereo = area.Dependence2.Evaluate(dep) * dirPan;
            chSrc.volume = volume;

        }, () => {
            return areaId == _musicAreaId;
        });
    }


    public void PlaySfxSequence(string[] soundNames) {
        StartCoroutine(PlaySequence(soundNames));
    }
    /// <summary>
    /// Waits for the ready flag, then plays each step and waits that step's Delay before the next.
    /// </summary>
    IEnumerator PlaySequenceWithDelays(SequenceData[] sequenceData) {
        while (!Instance.SoundManagerReady) {
            yield return new WaitForEndOfFrame();
        }
        int id = 0;
        while (id < sequenceData.Length) {
            PlaySound(sequenceData[id].SoundName);
            yield return new WaitForSeconds(sequenceData[id].Delay);
            id++;
        }
    }

    /// <summary>
    /// Each next sound starts after the previous clip's length; an unknown name has length 0, so
    /// the next plays at once.
    /// </summary>
    IEnumerator PlaySequence(string[] soundNames) {
        int id = 0;
        while (id < soundNames.Length) {
            PlaySound(soundNames[id]);
            yield return new WaitForSeconds(GetSoundLength(soundNames[id]));
            id++;
        }
    }

    public void PlayLoopSequence(string channel, string[] soundNames) {
        StartCoroutine(PlaySequenceLoop(channel, soundNames));
    }

    /// <summary>
    /// Repeats the list on the channel with no end. It stops only when the channel's AudioSource is
    /// destroyed or the coroutine is stopped.
    /// </summary>
    IEnumerator PlaySequenceLoop(string channel, string[] soundNames) {
        var chAudio = GetChannelAudio(channel);
        while (true) {
            int id = 0;
            while (id < soundNames.Length) {

                if (chAudio == null) {
                    yield break;
                }

                PlaySound(channel, soundNames[id]);
                yield return new WaitForSeconds(GetSoundLength(soundNames[id]));
                id = id + 1;
            }
        }
    }

    /// <summary>
    /// StopAllCoroutines stops every coroutine on this component, including RndSoundLoop loops,
    /// delayed plays and Init if it is still waiting.
    /// </summary>
    public void StopAllSequences() {
        StopAllCoroutines();
        _sfxAudio.Stop();
    }

    IEnumerator LoadAndPlayMusic(string musicName, float fadeOutTime = 0f, float fadeOutVolume = 1f) {

        // Waits until the end of the current frame before touching the music channel.
        yield return new WaitForEndOfFrame();

        // With Depo.MusicOff true, the music channel is muted and no clip is loaded or started.
        if (Depo.MusicOff) {
            _musAudio.mute = true;
            yield break;
        }

        // Loaded from "Sound/Music/<name>" under Resources. If it is not found, the current music
        // continues untouched.
        AudioClip sfxClip = (AudioClip)Resources.Load("Sound/Music/" + musicName, typeof(AudioClip));


        if (sfxClip != null) {
            _musAudio.loop = true;
            _musAudio.clip = sfxClip;
            _musAudio.panStereo = 0f;
            // A nonzero fade starts at silence and tweens to fadeOutVolume, which also becomes the
            // stored music volume. With no fade, the stored volume is applied at once.
            if (fadeOutTime != 0) {
                _musVolume = fadeOutVolume;
                _musAudio.volume = 0f;
                _musAudio.DOFade(fadeOutVolume, fadeOutTime);
            } else {
                _musAudio.volume = _musVolume;
            }
            _musAudio.Play();
        }
    }

    /// <summary>
    /// Pushes the stored volumes onto the two base sources; Init calls this before setting ready.
    /// </summary>
    public void ApplyVolume() {
        _sfxAudio.volume = SfxVolume;
        _musAudio.volume = MusVolume;

        UnityEngine.Debug.Log("AUDIO=Change Music and Sfx volume");
    }


    public bool isMusicPlayed {
        get {
            return _musAudio.isPlaying;
        }
    }

    /// <summary>
    /// Writes both volumes to PlayerPrefs under "SfxVolume" and "MusVolume".
    /// </summary>
    public void SaveVolume() {
        PlayerPrefs.SetFloat("SfxVolume", SfxVolume);
        PlayerPrefs.SetFloat("MusVolume", MusVolume);

        UnityEngine.Debug.Log("AUDIO=Save Music and Sfx volume");
    }

    /// <summary>
    /// Mutes or unmutes every AudioSource currently on this object. The stored flag also blocks the
    /// positional PlaySound2D calls and is applied to channels when they are played later.
    /// </summary>
    public void Mute(bool mute) {
        _mute = mute;
        var sources = GetComponents<AudioSource>();
        foreach (var item in sources) {
            item.mute = mute;
        }
    }
}
