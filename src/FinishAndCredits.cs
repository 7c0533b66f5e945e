/*
 * Plays the ending. After a one-second pause, the black Fade image fades out while the finish
 * video plays with FinishClip. The credits video is then loaded and played with CreditsClip, and
 * build index 0 is loaded. Update sets _skip on Escape, and each waiting loop ends on either that
 * flag or the local videoFinished flag, which the player's OnEnd callback sets.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Video;

public class FinishAndCredits : MonoBehaviour 
{
	public Material MovieMat;
	public RawImage MovieTex;
	public GameObject VideoPlayer;
	public Image Fade;
	public AudioClip FinishClip;
	public AudioClip CreditsClip;

	public VideoPlayer Player;
	public VideoClip FinishVideo;
	public VideoClip CreditsVideo;

	private MediaPlayerCtrl _videoPlayer;
	/// <summary>
	/// Reset after the first video, so one Escape press skips only that video.
	/// </summary>
	private bool _skip;


	private IEnumerator Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		yield return PlayFinishMp4();
	}
	
	private IEnumerator PlayFinishMp4()
	{		
		yield return new WaitForSeconds (1f);
		Fade.DOColor (new Color (0, 0, 0, 0), 1.0f).SetEase (Ease.Linear).OnComplete (() => {Fade.gameObject.SetActive (false);});

		MovieTex.uvRect = new Rect(0, 1, 1, -1);
		MovieTex.uvRect = new Rect(0, 0, 1, 1);

		_videoPlayer = VideoPlayer.GetComponent<MediaPlayerCtrl>();
		_videoPlayer.Play();
		bool videoFinished = false;
		float timer = 0;

		// The same callback stays attached for the credits video, which is why videoFinished is
		// reset to false before the second wait. It also turns the Fade image black so the swap
		// happens behind it.
		_videoPlayer.OnEnd = () => 
		{
			videoFinished = true;
			Fade.color = Color.black;
			Fade.gameObject.SetActive (true);
			Debug.Log ("Finish video");
		};

		while (_videoPlayer.GetCurrentState () != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
			yield return new WaitForEndOfFrame ();

		AudioSource audio = GetComponent<AudioSource> ();
		audio.clip = FinishClip;
		audio.Play ();

		while (!videoFinished && !_skip) 
			yield return new WaitForEndOfFrame();

		_skip = false;
		Debug.Log ("State1::" + _videoPlayer.GetCurrentState ());
		_videoPlayer.Stop ();
		Debug.Log ("State2::" + _videoPlayer.GetCurrentState ());

        // Each of the three 0.5 s waits around UnLoad and Load means at least 1.5 s pass between
        // Stop and the credits play loop.
        yield return new WaitForSeconds(0.5f);
        _videoPlayer.UnLoad();
        yield return new WaitForSeconds(0.5f);

        _videoPlayer.Load("credits_FHD.mp4");
		Debug.Log ("State3::" + _videoPlayer.GetCurrentState ());
		yield return new WaitForSeconds (0.5f);

		// Play and the credits clip are issued again on each pass of this loop until the player
		// reports PLAYING.
		while (_videoPlayer.GetCurrentState () != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) 
		{
			yield return new WaitForEndOfFrame ();
            _videoPlayer.Play();
            audio.clip = CreditsClip;
            audio.Play();           
		}
		yield return new WaitForSeconds (0.5f);
		Debug.Log ("State4::" + _videoPlayer.GetCurrentState ());

		Fade.DOColor (new Color (0, 0, 0, 0), 0.5f).SetEase (Ease.Linear).OnComplete (() => {Fade.gameObject.SetActive (false);});
		
		videoFinished = false;
		timer = 0; 

		while (!videoFinished && !_skip) 
			yield return new WaitForEndOfFrame();


		Debug.Log ("Load MM");
		// Build index 0 is loaded whether the credits ended or were skipped.
		Application.LoadLevel (0);
	}

	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			_skip = true;
		}
	}
}
