/*
 * Roars at the guard, opening a timed chance to eat it. The first time, while guardspeak is unset,
 * it sets that state and plays Pip's speech and the angry guard. Pip then roars, the guard reacts,
 * and confuse plays with a timer overlay while the eat bubble stays enabled.
 */
using System.Collections;
using UnityEngine;

public class CS_loc7_GuardRoar : CutsceneBase
{

	[Header("Local elements")]
	public MultiObjectAnimation Guard;
	public ClickBubble RoarClickBubble;
	public ClickBubble EatClickBubble;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(3, 1));

		RoarClickBubble.Enabled = false;
		EatClickBubble.Enabled = true;

		if (!SceneEventsManager.Instance.GetState("guardspeak"))
		{
			SceneEventsManager.Instance.SetState("guardspeak", true);
			yield return StartCoroutine(CommonPipSpeak());
			yield return Guard.Play("angry", null, null, () =>
			{
				Pip.Instance.isActive = false;
				Pip.Instance.PlacePip(-0.88f, 1.3f, Directions.RIGHT);
				SoundManager.Instance.PlaySound("l07_guard2", 1f);
			});
			Pip.Instance.isActive = true;

			Guard.Play("idle");
			yield return new WaitForSeconds(1f);
		}

		Pip.Instance.PlayAnimation("Roar", Directions.RIGHT);
		SoundManager.Instance.PlaySoundWithDelay("pip_roar2", 0.25f);
		SoundManager.Instance.PlaySound("l07_guard3", 1f);
		yield return Guard.Play("piproar");

		Guard.PlayAdditional("timer");

		SoundManager.Instance.PlaySound("l07_guard4", 1f);
		// Not yielded, so the cutscene ends while confuse is still playing. If the callback finds
		// the eat bubble still enabled because nothing disabled it meanwhile, it hides the timer,
		// disables eating and re-enables roaring 1 s later.
		Guard.Play("confuse", () =>
		{
			Guard.Play("idle");
			if (EatClickBubble.Enabled)
			{
				Guard.ActivateAdditional("timer", false);
				EatClickBubble.Enabled = false;
				Delay.Instance.InvokeWithDelay(() =>
				{
					RoarClickBubble.Enabled = true;
				}, 1);
			}
		});

		yield return StartCoroutine(CommonCutsceneEnd());
	}
}
