/*
 * Plays a random one of four footstep sounds on each Pip step event, and left of x -3 sometimes an
 * egg-crack sound too.
 */
using UnityEngine;
using System.Collections;

public class PipCreepSfxLoc1 : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return StartCoroutine(Globals.Instance.WaitForLoad());
		Pip.OnStepSfx += PlaySfx;
	}

	void OnDisable()
	{
		Pip.OnStepSfx -= PlaySfx;
	}

	private void PlaySfx()
	{
		int step = Random.Range(0, 4);
		SoundManager.Instance.PlaySound("step" + (step + 1));

		if (Pip.Instance.transform.localPosition.x < -3f)
		{
			// A roll of 0 or 1 plays one of two crack sounds, and a roll of 2 or 3 plays none, a
			// 50% chance.
			int egg = Random.Range(0, 4);
			if (egg > 1)
			{
				return;
			}
			if (egg == 1)
			{
				SoundManager.Instance.PlaySound("crack_egg3");
			}
			else
			{
				SoundManager.Instance.PlaySound("crack_egg1_3");
			}
		}
	}
}
