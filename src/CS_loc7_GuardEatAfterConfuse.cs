/*
 * Lets the guard eat Pip once the guard is confused. The guard's bubbles are disabled even before
 * the camera moves, and the leaf entrance and under-leaf tap zone open. The eatconfuse animation
 * runs with Pip inactive, then the guard is disabled and Pip is placed at a fixed spot facing
 * right. One spike and kill event 9 follow, then save.
 */
using System.Collections;
using UnityEngine;

public class CS_loc7_GuardEatAfterConfuse : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Guard;
	public ClickBubble LeafEnterClickBubble;
	public RadioBubbles GuardClickBubbles;
	public GameObject TapZoneUnderLeaf;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene()
	{
		GuardClickBubbles.DisableAll();
		yield return StartCoroutine(CommonCutsceneBegin(3, 1));

		LeafEnterClickBubble.Enabled = true;
		TapZoneUnderLeaf.SetActive(true);

		yield return Guard.Play("eatconfuse", null, null, () =>
		{
			Pip.Instance.isActive = false;

			SoundManager.Instance.PlaySound("l07_guard5", 1f);

		});
		Guard.Disable();

		Pip.Instance.PlacePip(-0.062f, 1.17f, Directions.RIGHT);
		Pip.Instance.isActive = true;

		SceneEventsManager.Instance.SetState("underleaf", true);
		SceneEventsManager.Instance.SetState("guardeat", true);

		yield return Pip.Instance.AddSpikes(1);

		// Uses the same event id 9 as CS_loc7_GuardEatAfterShock, and the count argument is read
		// before the add.
		WorldEvents.Instance.AddEvent(9, "kill", true,
			WorldEvents.Instance.GetEventsByTag("kill").Length);

		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save();
	}
}
