/*
 * Plays the guru's appearance and speech. Pip is stopped where he stands, and the guru slides in,
 * waves and lets Pip speak first. The guru's speech audio starts on its animation trigger, and a
 * "Speak" mark holds the coroutine until the speech bubble completes. The speech channel then
 * fades out and is removed, the guru disappears, and the guru and its click bubble are disabled
 * before the usual end and a save to slot 0.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_2_GuruSpeak : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Guru;

	public ClickBubble GuruSpeakCB;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		// Stopping at Pip's own current x keeps him in place instead of walking him elsewhere.
		Pip.Instance.StopPip(Pip.Instance.transform.position.x, 0.1f);
		yield return StartCoroutine(CommonCutsceneBegin());
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.PlaySound("132593__ceebfrack__the-portal");
		SoundManager.Instance.PlaySoundWithDelay("25714__wolfsinger__weirdbreath", 0.7f);
		Guru.Play("GuruAppear");
		// The current animation's transform tweens to local origin over 1 s while the appear clip
		// plays.
		Guru.CurrentAnimation.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f).SetEase(Ease.InQuad);
		yield return Guru.WaitForAnimationCompleted();
		Guru.Play("GuruWave");
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(CommonPipSpeak());
		Guru.Play("GuruSpeak");
		// The looping speech sound starts only when the "GuruSpeak" clip fires its trigger frame,
		// not when the clip starts.
		yield return StartCoroutine(Guru.WaitForAnimationTrigger());
		SoundManager.Instance.AddChannel("guruSpeach", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlayRndSoundLoop("guruSpeach", new string[5] { "guru_speach1", "guru_speach2", "guru_speach3", "guru_speach4", "guru_speach5" }, -1f, 0f);
		// WaitForAllMarks blocks until the bubble's completion callback removes "Speak".
		AddMark("Speak");
		Guru.PlayAdditional("Bubble", delegate
		{
			RemoveMark("Speak");
		}, true);
		yield return StartCoroutine(WaitForAllMarks());
		// The channel is removed only in OnComplete, so the loop fades over 2 s instead of cutting
		// off.
		SoundManager.Instance.GetChannelAudio("guruSpeach").DOFade(0f, 2f).OnComplete(delegate
		{
			SoundManager.Instance.RemoveChannel("guruSpeach");
		});
		SoundManager.Instance.PlaySound("132593__ceebfrack__the-portal");
		SoundManager.Instance.PlaySoundWithDelay("25714__wolfsinger__weirdbreath", 0.7f);
		yield return Guru.Play("GuruDisappear");
		Guru.Disable();
		GuruSpeakCB.Disable();
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save(0, true);
	}
}
