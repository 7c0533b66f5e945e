/*
 * Cycles a spider through three jump clips on tap, ignoring taps while a jump plays. Each tap
 * hides both idle objects and shows the jump animator. When a jump completes, the handler hides
 * the jump object and shows the matching idle: Jump1 and Jump3 end on idle 1, Jump2 on idle 2.
 */
using UnityEngine;

public class Fun_Spider : MonoBehaviour
{
	public tk2dSpriteAnimator AnimatorSpiderIdle1;
	public tk2dSpriteAnimator AnimatorSpiderIdle2;
	public tk2dSpriteAnimator AnimatorSpiderJump;

	private int _state;

	private void AnimationCompletedSpiderJump(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// These clip names must match the ones played in Tap; any other name leaves the jump
		// object shown and both idles hidden.
		switch (clip.name)
		{
			case "Jump1":
				AnimatorSpiderIdle1.gameObject.SetActive(true);
				AnimatorSpiderIdle1.Play();
				AnimatorSpiderJump.Stop();
				AnimatorSpiderJump.gameObject.SetActive(false);
				break;
			case "Jump2":
				AnimatorSpiderIdle2.gameObject.SetActive(true);
				AnimatorSpiderIdle2.Play();
				AnimatorSpiderJump.Stop();
				AnimatorSpiderJump.gameObject.SetActive(false);
				break;
			case "Jump3":
				AnimatorSpiderIdle1.gameObject.SetActive(true);
				AnimatorSpiderIdle1.Play();
				AnimatorSpiderJump.Stop();
				AnimatorSpiderJump.gameObject.SetActive(false);
				break;
		}
	}

	private void Start()
	{
		AnimatorSpiderJump.AnimationCompleted = AnimationCompletedSpiderJump;
	}

	public void Tap()
	{
		if (AnimatorSpiderJump.Playing)
		{
			return;
		}
		AnimatorSpiderIdle1.gameObject.SetActive(false);
		AnimatorSpiderIdle2.gameObject.SetActive(false);
		AnimatorSpiderJump.gameObject.SetActive(true);
		// _state cycles 0, 1, 2 to pick Jump1, Jump2 and Jump3 in turn, and each sound plays after
		// its own delay.
		switch (_state)
		{
			case 0:
			{
				_state = 1;
				AnimatorSpiderJump.Play("Jump1");
				SoundManager.Instance.PlaySoundWithDelay("egg1", 0.35f);
				break;
			}
			case 1:
			{
				_state = 2;
				AnimatorSpiderJump.Play("Jump2");
				SoundManager.Instance.PlaySoundWithDelay("egg2", 0.1f);
				break;
			}
			case 2:
			{
				_state = 0;
				AnimatorSpiderJump.Play("Jump3");
				SoundManager.Instance.PlaySoundWithDelay("egg2", 0.3f);
				break;
			}
		}
	}
}
