/*
 * Plays the credits video, then fades to black and loads scene 0. Start keeps the screen awake and
 * runs the coroutine. The coroutine fades the overlay out, starts the video and waits until it
 * reports PLAYING before starting the audio. It then waits for the video's end callback, or an
 * Escape press caught in Update.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Video;

public class Credits : MonoBehaviour {
    public Material MovieMat;
    public RawImage MovieTex;
	public GameObject VideoPlayer;
    public Image Fade;
    public VideoPlayer Player;

	bool _videoFinished = false;
	bool _skip = false;

	MediaPlayerCtrl _videoPlayer;

    IEnumerator Start()
	{
        Screen.sleepTimeout = -1;

        yield return PlayCreditsMp4();
	}

    IEnumerator PlayCreditsMp4()
    {
		yield return new WaitForSeconds(1);
		_videoFinished = false;
		Fade.DOColor(new Color(0,0,0,0), 1).SetEase(Ease.Linear).OnComplete(() =>
			{
				Fade.gameObject.SetActive(false);
			});
		MovieTex.uvRect = new Rect(0,1,1,-1);
		MovieTex.uvRect = new Rect(0,0,1,1);
		_videoPlayer = VideoPlayer.GetComponent<MediaPlayerCtrl>();
		_videoPlayer.Play();
		while (_videoPlayer.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
		{
			yield return new WaitForEndOfFrame();
		}
		GetComponent<AudioSource>().Play();
		// The end callback sets the overlay to opaque black at once; the fade below then restarts
		// from transparent.
		_videoPlayer.OnEnd = ()=> {
			_videoFinished=true;
			Fade.color = Color.black;
			Fade.gameObject.SetActive(true);
			Debug.Log("Finish video");
		};

		while (!_videoFinished && !_skip)
		{
			yield return new WaitForEndOfFrame();
		}

		Fade.gameObject.SetActive(true);
		Fade.color = new Color(0,0,0,0);
		Fade.DOColor(new Color(0,0,0,1), 1).SetEase(Ease.Linear);
		// Waiting 1.1 seconds lets the one-second fade to opaque finish before the level loads.
		yield return new WaitForSeconds(1.1f);
		Debug.Log("Load MM");
		Application.LoadLevel(0);
    }

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			_skip = true;
		}
	}
}
