/*
 * Plays an eye's sprite animation and pop sound on tap, ignoring taps while that animation is
 * still running.
 */
using UnityEngine;

public class Fun_EyeTap : MonoBehaviour
{
	private tk2dSpriteAnimator _animatorEye;

	private void Start()
	{
		_animatorEye = GetComponent<tk2dSpriteAnimator>();
	}

	public void Tap()
	{
		if (_animatorEye.Playing)
		{
			return;
		}
		_animatorEye.Play();
		SoundManager.Instance.PlaySound("popEye");
	}
}
