/*
 * Drives a decorative bird that appears after a 45-second wait once loading is done, looping an
 * ambient sound with its sprite clip until HideBird stops both and restarts the wait. Tapping
 * drops a single reused dropping object from the bird's position. A poll running once per second
 * deactivates the dropping after it falls low enough, so it can be dropped again.
 */
using UnityEngine;
using System.Collections;

public class Fun_Bird : MonoBehaviour
{
	public GameObject Shit;
	public CircleArea SfxArea;
	private tk2dSprite _bird;
	private tk2dSpriteAnimator _animatorBird;

	/// <summary>
	/// Seconds BirdController waits before each appearance; HideBird restarts this wait.
	/// </summary>
	private float _birdDelay = 45;

	/// <summary>
	/// Replays the camera-relative bird sound and restarts the clip each time it completes, so
	/// sound and animation loop together until HideBird.
	/// </summary>
	private void AnimationCompletedBird(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		SoundManager.Instance.PlaySound2D("bird", "BirdLoop", SfxArea, FollowingCamera.Instance.transform);
		_animatorBird.Play();
	}

	private IEnumerator Start()
	{
		// Polls once per second until loading is done; components and the sound channel are set up
		// only after that.
		while (!Globals.Instance.AllLoaded)
		{
			yield return new WaitForSeconds(1f);
		}
		_bird = GetComponent<tk2dSprite>();
		_animatorBird = GetComponent<tk2dSpriteAnimator>();
		StartCoroutine(ShitController());
		SoundManager.Instance.AddChannel("bird", SoundManager.MixerGroups.Sfx);
		yield return new WaitForEndOfFrame();
		SoundManager.Instance.SetChannelVolume("bird", 0.3f);
		StartCoroutine(BirdController());
		// The handler is attached after BirdController starts, but the first clip only plays after
		// the 45-second wait, so it is in place in time.
		_animatorBird.AnimationCompleted = AnimationCompletedBird;
	}

	public void FlipBird()
	{
		_bird.FlipX = true;
	}

	public void MakeShit()
	{
		// Only one dropping exists, so a tap while it is still active does nothing.
		if (Shit.activeSelf)
		{
			return;
		}
		Shit.SetActive(true);
		Shit.transform.localPosition = transform.localPosition;
		// Velocity is cleared so the reused object doesn't keep the speed from its last fall.
		Shit.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		SoundManager.Instance.PlaySound("fart_bird");
	}

	public void HideBird()
	{
		SoundManager.Instance.StopChannel("bird");
		_animatorBird.Stop();
		_bird.FlipX = false;
		StartCoroutine(BirdController());
	}

	private IEnumerator BirdController()
	{
		yield return new WaitForSeconds(_birdDelay);
		GetComponent<Animation>().Play();
		_animatorBird.Play();
	}

	private IEnumerator ShitController()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			// Below local y -7 the dropping is deactivated, which lets MakeShit work again.
			if (Shit.transform.localPosition.y < -7f)
			{
				Shit.SetActive(false);
			}
		}
	}

	public void Tap()
	{
		Debug.Log("TapBird");
		MakeShit();
	}
}
