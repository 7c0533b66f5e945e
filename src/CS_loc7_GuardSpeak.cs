/*
 * Pip speaks to the guard, then one of two branches runs depending on guardspeak. When the state
 * is set, the guard plays angry and Pip is placed at a fixed spot. Otherwise the guard says nope
 * and the speak bubble is replaced by the roar bubble. The guard then returns to idle and the game
 * saves.
 */
using System.Collections;
using UnityEngine;

public class CS_loc7_GuardSpeak : CutsceneBase
{

	[Header("Local elements")]
	public MultiObjectAnimation Guard;
	public ClickBubble GuardSpeakClickBubble;
	public ClickBubble GuardRoarClickBubble;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(3, 1));

		yield return StartCoroutine(CommonPipSpeak());

		// Among these cutscenes, only CS_loc7_GuardRoar sets guardspeak, so this branch needs a
		// roar first.
		if (SceneEventsManager.Instance.GetState("guardspeak"))
		{
			yield return Guard.Play("angry", null, null, () =>
			{
				Pip.Instance.isActive = false;
				Pip.Instance.PlacePip(-0.88f, 1.3f, Directions.RIGHT);

				SoundManager.Instance.PlaySound("l07_guard2", 1f);
			});

			Pip.Instance.isActive = true;
		}
		else
		{
			SoundManager.Instance.PlaySound("l07_guard1", 1f);
			yield return Guard.Play("nope");

			GuardSpeakClickBubble.Enabled = false;
			GuardRoarClickBubble.Enabled = true;
		}

		Guard.Play("idle");

		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save();
	}
}
