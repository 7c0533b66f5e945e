// Stand-in for EasyMovieTexture's MediaPlayerCtrl: a video player component.
// Video is not rebuilt: a video plays blank. It keeps the player's states and timing: Play reaches
// PLAYING at once, and the clip ends (state END, OnEnd raised) in this component's Update once its
// length has passed. The length of each file is set by the host in Lengths (seconds, keyed by file
// name); a file with no length given ends on the first Update after Play.
using System.Collections.Generic;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    public delegate void VideoEnd();

    /// <summary>Host-facing: seconds each video file lasts, by file name.</summary>
    public static readonly Dictionary<string, float> Lengths = new Dictionary<string, float>();

    /// <summary>The file to play, as set on the component in the scene (host-facing).</summary>
    public string FileName;

    public VideoEnd OnEnd;

    private MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
    private float _playedTime;

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return _state;
    }

    public void Load(string fileName)
    {
        FileName = fileName;
        _playedTime = 0f;
        _state = string.IsNullOrEmpty(fileName) ? MEDIAPLAYER_STATE.ERROR : MEDIAPLAYER_STATE.READY;
        Debug.Log("MediaPlayerCtrl: load " + fileName + " -> " + _state);
    }

    public void Play()
    {
        if (string.IsNullOrEmpty(FileName))
        {
            _state = MEDIAPLAYER_STATE.ERROR;
            Debug.Log("MediaPlayerCtrl: no file to play");
            return;
        }
        if (_state == MEDIAPLAYER_STATE.PLAYING)
        {
            return;
        }
        if (_state != MEDIAPLAYER_STATE.PAUSED)
        {
            _playedTime = 0f;
        }
        _state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Stop()
    {
        if (_state == MEDIAPLAYER_STATE.PLAYING || _state == MEDIAPLAYER_STATE.PAUSED || _state == MEDIAPLAYER_STATE.END)
        {
            _state = MEDIAPLAYER_STATE.STOPPED;
        }
        _playedTime = 0f;
    }

    public void UnLoad()
    {
        FileName = null;
        _playedTime = 0f;
        _state = MEDIAPLAYER_STATE.NOT_READY;
    }

    void Update()
    {
        if (_state != MEDIAPLAYER_STATE.PLAYING)
        {
            return;
        }
        _playedTime += Time.deltaTime;
        float length;
        if (!Lengths.TryGetValue(FileName, out length) || _playedTime >= length)
        {
            _state = MEDIAPLAYER_STATE.END;
            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
