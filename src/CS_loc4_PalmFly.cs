/*
 * Plays Pip being thrown from the palm up to the house. The house enter click area, jump bubble
 * and "HouseOut" floor zones are turned on. Camera free view and drag are turned off, and the
 * borders are moved to 20 and 47.62. The "fly" animation runs with three timed sounds and a camera
 * move. Pip is then placed at a fixed landing point with a tilt, reactivated, and the palm goes to
 * "hurtidle". The house's black sprite fades to zero over two seconds, and 2.2 seconds later
 * Astral is enabled and drag returns. Help "na", the cutscene end, zoom 1.5 and a slot 0 save
 * follow.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_PalmFly : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation Palm;
	public MultiObjectAnimation ShamanHouse;
	public Transform BorderLeft;
	public Transform BorderRight;
	public GameObject HouseEnterCA;
	public GameObject ShamanCntr;
	public ClickBubble JumpClickBubble;
	public RadioObjects FloorTapZones;

	[ContextMenu ("Play")]
	public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
		yield return StartCoroutine (CommonCutsceneBegin (null));

		// This fires 0.25 seconds from now, so it is issued after the MoveTo to (36, 16.5) below,
		// which starts in the same frame.
		Delay.Instance.InvokeWithDelay (() => {
			FollowingCamera.Instance.MoveTo (30, 16, 1.4f, 0.65f, Ease.Linear);
		}, 0.25f);

		HouseEnterCA.SetActive (true);
		JumpClickBubble.Enabled = true;
		FloorTapZones.SetActiveRadio ("HouseOut", true);

		FollowingCamera.Instance.TraectoryHeightOffset = 4f;
		FollowingCamera.Instance.TraectoryHeight = false;
		FollowingCamera.Instance.MaxFreeViewSpeed = 0f;
		FollowingCamera.Instance.DragDropEnabled = false;
		Helpers.MoveToX (BorderRight, 47.62f);
		Helpers.MoveToX (BorderLeft, 20f);

		SoundManager.Instance.PlaySound("l04_sc11-6_palm_rustle_and_throw",
                                        1f);
		SoundManager.Instance.PlaySoundWithDelay("l04_sc11-6_Pip_flight_and_bump", 0.3f);
		SoundManager.Instance.PlaySoundWithDelay("l04_sc11-6_Pip_chpok_slide", 1.25f);

		Palm.ActivateAdditional ("onpalm", false);
		Palm.Play ("fly");

		FollowingCamera.Instance.MoveTo (36f, 16.5f, 1.4f, 1.5f, Ease.InOutQuad);
		yield return StartCoroutine (Palm.WaitForAnimationCompleted ());
		Pip.Instance.PlacePip (27.88168f, 13.37316f, Directions.RIGHT);
		// Rotation is set after PlacePip and gives the landing pose a 17.38 degree tilt about Z.
		Pip.Instance.transform.localRotation = Quaternion.Euler (0, 0, 17.38334f);
        Pip.Instance.isActive = true;
		Palm.Play ("hurtidle");

		ShamanCntr.SetActive (true);
		yield return new WaitForSeconds (0.2f);

		yield return Helpers.DoFade (ShamanHouse.GetSprite ("black"), 0f, 2f, null, true);

		yield return new WaitForSeconds (2.2f);
		AbilityManager.Instance.EnableAbility (AbilityManager.Abilities.Astral);

		FollowingCamera.Instance.DragDropEnabled = true;

		// Zoom is set to 1.5 only after CommonCutsceneEnd has returned.
		HelpManager.Instance.WaitForHelp ("na");
		yield return StartCoroutine (CommonCutsceneEnd ());

		FollowingCamera.Instance.Zoom = 1.5f;

		yield return new WaitForEndOfFrame();

		SaveManager.Instance.Save(0);
	}
}
