/*
 * Moves Pip out of the shaman's house, the reverse of entering. KillCB and HandCB are disabled,
 * the exit click area is turned off and the floor zones are set to "HouseOut". The door opens, and
 * Pip walks to x 29 while the coroutine checks every frame until his x is 29.5 or less. The
 * seashore channel rises to 0.4 and the door closes, with its completion awaited. The enter click
 * area and "outside" state return and the camera pans to (32, 16). Slot 0 is saved one frame after
 * the cutscene ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_HouseExit : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation ShamanHouse;
	public GameObject HouseEnterCA;
	public GameObject HouseExitCA;
	public ClickBubble KillCB;
	public ClickBubble HandCB;
	public RadioObjects FloorTapZones;

	public override void Play() {
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene() {
		yield return StartCoroutine(CommonCutsceneBegin(36f, 16f));

		KillCB.Disable();
		HandCB.Disable();

		HouseExitCA.SetActive(false);
		FloorTapZones.SetActiveRadio("HouseOut", true);

        SoundManager.Instance.PlaySound("l04_sc12_door_open", 1f);
		ShamanHouse.Play("open");

		yield return StartCoroutine(ShamanHouse.WaitForAnimationCompleted());
		ShamanHouse.ActivateObject("door");

		Pip.Instance.ClearPreCommands();
		Pip.Instance.MoveToPoint(29f);
		Pip.Instance.ExecuteCommands();
		// Polling is per frame here. Since 29.5 lies half a unit before the 29 target, the door
		// closes while Pip is still finishing his walk.
		while (Pip.Instance.transform.localPosition.x > 29.5f) {
			yield return new WaitForEndOfFrame();
		}

		SoundManager.Instance.SetChannelVolume("seashore", 0.4f);
		
        ShamanHouse.ActivateObject("door", false);
        SoundManager.Instance.PlaySound("l04_sc12_door_close", 1f);
		ShamanHouse.Play("close");

		yield return StartCoroutine(ShamanHouse.WaitForAnimationCompleted());

		HouseEnterCA.SetActive(true);
		SceneEventsManager.Instance.SetState("inside", false);
		SceneEventsManager.Instance.SetState("outside", true);

        yield return FollowingCamera.Instance.MoveTo(32.0f, 16.0f, 1.4f, 1, Ease.InOutQuad).WaitForCompletion();

		yield return StartCoroutine(CommonCutsceneEnd());

		yield return new WaitForEndOfFrame();

		SaveManager.Instance.Save(0);
	}
}
