/*
 * Shows a walking hint that appears and then loops, while a coroutine watches Pip's x position.
 * Until Pip passes -5, a hand hint reappears after about two seconds hidden. Once Pip passes, the
 * hint disappears, the hand hides, and on completion the walkhelp state is set, the tease bubble
 * enabled and the mouse tutorial played.
 */
using UnityEngine;
using System.Collections;

public class HelpWalkController : MonoBehaviour
{
	public tk2dSpriteAnimator WalkPC;
	public tk2dSpriteAnimator WalkMobile;
	public tk2dSpriteAnimator Hand;
	public ClickBubble TeaseCB;

	public CS_loc1_MouseTutorial MouseTutor;
	
	private tk2dSpriteAnimator _helpWalkAnimator;

	string _clipAppear = "HelpWalkAppear";
	string _clipLoop = "HelpWalkLoop";
	string _clipDisappear = "HelpWalkDisappear";

	private IEnumerator Start()
	{
		yield return StartCoroutine(Globals.Instance.WaitForLoad());
		// Only the mobile animator and its M-suffixed clips are used.
		_helpWalkAnimator = WalkMobile;
		_clipAppear += "M";
		_clipLoop += "M";
		_clipDisappear += "M";

		if (_helpWalkAnimator.gameObject.activeSelf)
		{
			StartCoroutine(WaitPipWalk());
		}
	}

	public void Play()
	{
		_helpWalkAnimator.gameObject.SetActive(true);
		_helpWalkAnimator.Play(_clipAppear);
		// The handler clears itself after switching to the loop clip, so it fires only once.
		_helpWalkAnimator.AnimationCompleted = (animator, clip) =>
		{
			_helpWalkAnimator.Play(_clipLoop);
			_helpWalkAnimator.AnimationCompleted = null;
		};

		StartCoroutine(WaitPipWalk());
	}

	private IEnumerator WaitPipWalk()
	{
		float timer = 0f;
		float freq = 2f;
		while (true)
		{
			yield return new WaitForEndOfFrame();

			if (Pip.Instance.transform.localPosition.x > -5f)
			{
				_helpWalkAnimator.Play(_clipDisappear);
				_helpWalkAnimator.AnimationCompleted = (animator, clip) =>
				{
					_helpWalkAnimator.AnimationCompleted = null;
					_helpWalkAnimator.gameObject.SetActive(false);
					SceneEventsManager.Instance.SetState("walkhelp", true);
					TeaseCB.Enable();
					MouseTutor.Play();
				};
				Hand.Stop();
				Hand.gameObject.SetActive(false);
				break;
			}

			// The timer only runs while the hand is hidden; the hand's animation event hides it
			// and resets the timer, giving a 2-second gap between hints.
			if ( ! Hand.gameObject.activeSelf)
			{
				timer += Time.deltaTime;
			}

			if (timer > freq)
			{
				timer = 0f;
				Hand.gameObject.SetActive(true);
				Hand.AnimationEventTriggered = (animator, clip, num) =>
				{
					animator.gameObject.SetActive(false);
					timer = 0f;
				};
				Hand.Play();
			}
		}
	}
}
