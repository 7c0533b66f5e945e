/*
 * Shocks the guard. The CB_EatShoked radio bubble, leaf entrance and under-leaf tap zone are
 * enabled, and shock plays with Pip toggled by its two callbacks. Afterwards shockloop keeps
 * running with a sound from its frame callback, and the underleaf and shock states are set before
 * saving.
 */
using System.Collections;
using UnityEngine;

public class CS_loc7_GuardShock : CutsceneBase {

	[Header("Local elements")]
	public MultiObjectAnimation Guard;
	public ClickBubble LeafEnterClickBubble;
	public RadioBubbles Bubbles;
	public GameObject TapZoneUnderLeaf;

	public override void Play() {
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene() {       
		yield return StartCoroutine(CommonCutsceneBegin(3, 1));

		Bubbles.EnableRadio("CB_EatShoked");
		LeafEnterClickBubble.Enabled = true;
		TapZoneUnderLeaf.SetActive(true);

		yield return Guard.Play("shock", null, (frame) => {
			Pip.Instance.isActive = true;
		}, () => {
			Pip.Instance.isActive = false;
			SoundManager.Instance.PlaySound("l07_guard6", 1f);
		});

		Guard.Play("shockloop", null, (frame) => {
			SoundManager.Instance.PlaySound("l07_guard7", 1f);
		});

		SceneEventsManager.Instance.SetState("underleaf", true);
		SceneEventsManager.Instance.SetState("shock", true);

		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save();
	}
}
