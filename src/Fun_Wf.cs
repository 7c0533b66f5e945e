/*
 * Every 13 seconds shows and plays one of two animators in turn, and each hides itself again when
 * its clip completes.
 */
using UnityEngine;
using System.Collections;

public class Fun_Wf : MonoBehaviour
{
	public tk2dSpriteAnimator AnimatorWf1;
	public tk2dSpriteAnimator AnimatorWf2;

	private bool _isWf1;
	private float _delay = 13f;

	private void AnimationCompletedWf1(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		AnimatorWf1.gameObject.SetActive(false);
	}

	private void AnimationCompletedWf2(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		AnimatorWf2.gameObject.SetActive(false);
	}

	private void Start()
	{
		AnimatorWf1.AnimationCompleted = AnimationCompletedWf1;
		AnimatorWf2.AnimationCompleted = AnimationCompletedWf2;
		StartCoroutine(FunWfController());
	}

	private IEnumerator FunWfController()
	{
		while (true)
		{
			yield return new WaitForSeconds(_delay);
			// _isWf1 starts false and flips every pass, so the order is Wf2, Wf1, Wf2, with 13
			// seconds between starts.
			if (_isWf1)
			{
				AnimatorWf1.gameObject.SetActive(true);
				AnimatorWf1.Play();
				_isWf1 = false;
				continue;
			}
			_isWf1 = true;
			AnimatorWf2.gameObject.SetActive(true);
			AnimatorWf2.Play();
		}
	}
}
