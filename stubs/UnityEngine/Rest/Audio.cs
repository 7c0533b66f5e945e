// Stand-in for Unity's audio: AudioClip, AudioSource, AudioListener, and UnityEngine.Audio's
// AudioMixer and AudioMixerGroup. Nothing is heard: a clip is a blank placeholder with a length,
// and a source "plays" it on the simulated clock (isPlaying until the clip's length has passed,
// scaled by pitch, unless it loops). A mixer has named groups and exposed float parameters that
// the host declares, as the mixer asset would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private static float _defaultLength = 1f;

        private float _length;
        private bool _preloadAudioData = true;

        /// <summary>
        /// Host-facing: the length in seconds of blank clips made from here on (Resources'
        /// placeholders); 1 s unless the host sets it.
        /// </summary>
        public static float DefaultLength
        {
            get
            {
                return _defaultLength;
            }
            set
            {
                _defaultLength = value;
            }
        }

        /// <summary>A blank placeholder clip of DefaultLength seconds (for Resources and the host).</summary>
        public AudioClip()
        {
            _length = _defaultLength;
        }

        /// <summary>Host-facing, as Unity's AudioClip.Create: a blank clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (frequency <= 0)
            {
                throw new ArgumentException("frequency must be above 0");
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip._length = (float)lengthSamples / frequency;
            return clip;
        }

        public float length
        {
            get
            {
                return _length;
            }
        }

        /// <summary>As the clip's import setting (true unless the host sets it).</summary>
        public bool preloadAudioData
        {
            get
            {
                return _preloadAudioData;
            }
            set
            {
                _preloadAudioData = value;
            }
        }

        public bool UnloadAudioData()
        {
            // A blank clip holds no sample data: unloading always succeeds.
            return true;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip _clip;
        private bool _loop;
        private float _volume = 1f;
        private float _pitch = 1f;
        private float _panStereo;
        private bool _mute;
        private Audio.AudioMixerGroup _outputAudioMixerGroup;

        private bool _playing;
        private float _playStart;

        public AudioClip clip
        {
            get
            {
                return _clip;
            }
            set
            {
                _clip = value;
            }
        }

        public bool loop
        {
            get
            {
                return _loop;
            }
            set
            {
                _loop = value;
            }
        }

        public float volume
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = Mathf.Clamp01(value);
            }
        }

        public float pitch
        {
            get
            {
                return _pitch;
            }
            set
            {
                _pitch = Mathf.Clamp(value, -3f, 3f);
            }
        }

        public float panStereo
        {
            get
            {
                return _panStereo;
            }
            set
            {
                _panStereo = Mathf.Clamp(value, -1f, 1f);
            }
        }

        public bool mute
        {
            get
            {
                return _mute;
            }
            set
            {
                _mute = value;
            }
        }

        public Audio.AudioMixerGroup outputAudioMixerGroup
        {
            get
            {
                return _outputAudioMixerGroup;
            }
            set
            {
                _outputAudioMixerGroup = value;
            }
        }

        /// <summary>
        /// True from Play until the clip's length (divided by the pitch) has passed on the
        /// simulated clock; always while it loops; false once stopped or disabled.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!_playing || _clip == null)
                {
                    return false;
                }
                if (_loop)
                {
                    return true;
                }
                float speed = Mathf.Abs(_pitch);
                if (speed == 0f)
                {
                    return true;
                }
                return Time.time - _playStart < _clip.length / speed;
            }
        }

        public void Play()
        {
            if (!IsActiveAndEnabled())
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            _playing = true;
            _playStart = Time.time;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!IsActiveAndEnabled())
            {
                Debug.LogWarning("Can not play a disabled audio source");
            }
            // A one-shot is heard over the source's clip and leaves its state (and isPlaying) as is.
        }

        public void Stop()
        {
            _playing = false;
        }

        private void OnDisable()
        {
            _playing = false;
        }

        private bool IsActiveAndEnabled()
        {
            return enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        /// <summary>
        /// Host-facing: adds a group by its path from the root group, e.g. "Master" or
        /// "Master/sfx"; the group's name is the path's last part.
        /// </summary>
        public AudioMixerGroup AddGroup(string path)
        {
            AudioMixerGroup group = new AudioMixerGroup();
            group.Path = path;
            int slash = path.LastIndexOf('/');
            group.name = slash < 0 ? path : path.Substring(slash + 1);
            group.Mixer = this;
            _groups.Add(group);
            return group;
        }

        /// <summary>Host-facing: exposes a float parameter with its starting value.</summary>
        public void ExposeParameter(string name, float value)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// The groups whose path starts with subPath, either from the root ("Master/sfx") or
        /// below it ("sfx"), in the order they were added.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            List<AudioMixerGroup> found = new List<AudioMixerGroup>();
            foreach (AudioMixerGroup group in _groups)
            {
                string path = group.Path;
                int slash = path.IndexOf('/');
                string belowRoot = slash < 0 ? "" : path.Substring(slash + 1);
                if (path.StartsWith(subPath, StringComparison.Ordinal)
                    || (slash >= 0 && belowRoot.StartsWith(subPath, StringComparison.Ordinal)))
                {
                    found.Add(group);
                }
            }
            return found.ToArray();
        }

        /// <summary>Sets an exposed parameter; false (and nothing kept) if it is not exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!_parameters.ContainsKey(name))
            {
                return false;
            }
            _parameters[name] = value;
            return true;
        }

        /// <summary>Reads an exposed parameter; false if it is not exposed.</summary>
        public bool GetFloat(string name, out float value)
        {
            return _parameters.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        internal string Path;
        internal AudioMixer Mixer;

        internal AudioMixerGroup()
        {
        }
    }
}
