/*
 * Plays a failed jump from the palm. After the cutscene start the "jump" animation plays, and its
 * callback freezes Pip and schedules three delayed sounds. Pip is reactivated at the animation's
 * first trigger, and after completion the palm loops "idle2loop" before the cutscene ends; nothing
 * is saved.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_PalmJumpFail : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation Palm;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene() {
		yield return StartCoroutine(CommonCutsceneBegin(5, -5, Ease.InOutQuad, 0.7f, 2));

		Palm.Play("jump", null, null, () =>
		{
            Pip.Instance.isActive = false;
            Debug.Break();
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-3_Pip_jump", 1);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-3_Pip_bump", 2);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-3_Pip_aap", 1.15f);
		});
		
		// Pip regains control at the trigger, before the rest of the jump animation finishes.
		yield return StartCoroutine(Palm.WaitForAnimationTrigger());
        Pip.Instance.isActive = true;
		yield return StartCoroutine(Palm.WaitForAnimationCompleted());

		Palm.Play ("idle2loop");

		yield return StartCoroutine(CommonCutsceneEnd());
	}
}
