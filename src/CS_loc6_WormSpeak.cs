/*
 * Plays the worm's speech: camera framing, Pip's speech, the shaman speech and stomach sounds, and
 * a wait for the worm's "bubble1" to complete. It does not save.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_WormSpeak : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Worm;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(29f, -2f, Ease.InOutQuad, 1.8f, 1.5f));
		yield return StartCoroutine(CommonPipSpeak());
		SoundManager.Instance.PlaySound("l05_s9_left_shaman_speech");
		SoundManager.Instance.PlaySound("l_06.1__09_Worm's_stomack_1");
		// The second stomach sound comes 2.4 s later and is not tied to the bubble, so it can play
		// after the cutscene ends.
		Delay.Instance.InvokeWithDelay(delegate
		{
			SoundManager.Instance.PlaySound("l_06.1__09_Worm's_stomack_2");
		}, 2.4f);
		yield return Worm.PlayAdditional("bubble1", null, true);
		yield return StartCoroutine(CommonCutsceneEnd());
	}
}
