/*
 * Plays the elevator's arrival and then turns the scene into its "inside" state. Both elevator
 * objects start hidden and the disks are set to state 2. The coroutine then frames the camera,
 * starts the rain and thunder loops and waits for the "arrive" animation to finish. After that it
 * swaps in the static elevator, fades the open sprite, raises the eye and enables the disks,
 * colliders and scene states. It finishes with a save to slot 0, and creates save branch 6 only if
 * that branch does not exist yet.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_2_Arrive : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Misc;

	public MultiObjectAnimation Elevator;

	public MultiObjectAnimation Eye1;

	public GameObject ElePhiz;

	public GameObject EleAstral;

	public ElevatorDisks DisksController;

	public GameObject EleBlock;

	public GameObject ColliderSmall;

	public GameObject ColliderBig;

	public MultiObjectAnimation Outs;

	public GameObject[] ActivateObjects;

	public ClickBubble PlugSpaceLamp;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		// Both elevator views stay hidden while the arrival animation plays; they are shown again
		// only after it completes.
		ElePhiz.SetActive(false);
		EleAstral.SetActive(false);
		DisksController.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(2);
		yield return StartCoroutine(CommonCutsceneBegin(49.5f, -1.5f, Ease.InOutQuad, 1.6f, 1.5f));
		// HasEvent returns an int, and the lamp bubble is enabled only when that value is zero or
		// more and the field is assigned.
		if (WorldEvents.Instance.HasEvent(13) >= 0 && PlugSpaceLamp != null)
		{
			PlugSpaceLamp.Enable();
		}
		// The rain channel is created and its volume set to 0.3 before the loop starts on it, so
		// the loop plays at that level from its first frame.
		SoundManager.Instance.AddChannel("rain", SoundManager.MixerGroups.Loop);
		SoundManager.Instance.SetChannelVolume("rain", 0.3f);
		SoundManager.Instance.PlaySoundLoop("rain", "Dozhd1-loop");
		SoundManager.Instance.AddChannel("thunderdist", SoundManager.MixerGroups.Loop);
		SoundManager.Instance.PlaySoundLoop("thunderdist", "Thunder-distant-1");
		SoundManager.Instance.PlaySound("l05_s20_elevator_appears");
		Elevator.Play("arrive");
		yield return StartCoroutine(Elevator.WaitForAnimationCompleted());
		// Sets Pip active and waits a frame, repeating until the flag reads true; if Pip is
		// already active, no frame is spent here.
		while (!Pip.Instance.isActive)
		{
			Pip.Instance.isActive = true;
			yield return new WaitForEndOfFrame();
		}
		// The one-shot "arrive" animation is switched off and the static elevator objects are
		// switched on in its place.
		Elevator.ActivateAnimation("arrive", false);
		Elevator.ActivateObject("Elevator");
		Elevator.ActivateObject("ElevatorAstral");
		ElePhiz.SetActive(true);
		EleAstral.SetActive(true);
		Helpers.SetActiveObjects(ActivateObjects, true);
		// The coroutine waits for the fade tween on the "open" sprite to complete before it
		// deactivates that sprite.
		yield return Helpers.DoFade(Elevator.ActivateSprite("open", true), 0f, 1.5f).WaitForCompletion();
		Elevator.ActivateSprite("open", false);
		// "up" must run to completion before the looping "idle" replaces it.
		Eye1.Play("up");
		yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
		Eye1.Play("idle");
		SoundManager.Instance.AddChannel("rick", SoundManager.MixerGroups.Sfx);
		Misc.PlayAdditional("clothes", null, false);
		Misc.PlayAdditional("smoke", null, false);
		DisksController.Enabled = true;
		SceneEventsManager.Instance.SetState("inside", true);
		SceneEventsManager.Instance.SetState("outside", false);
		// These changes are made before CommonCutsceneEnd, so the colliders are in place when
		// control returns.
		EleBlock.SetActive(false);
		ColliderSmall.SetActive(true);
		ColliderBig.SetActive(true);
		yield return StartCoroutine(CommonCutsceneEnd());
		// Runs after CommonCutsceneEnd, so it overrides whatever camera settings that call
		// restored; the pursuit target is the camera's own GameObject.
		FollowingCamera.Instance.Zoom = 1.6f;
		FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
		SaveManager.Instance.Save(0, true);
		yield return new WaitForSeconds(0.1f);
		// Branch 6 is written only the first time: once HasSaveBranch(6) is true, later arrivals
		// save to slot 0 only.
		if (!SaveManager.Instance.HasSaveBranch(6))
		{
			SaveManager.Instance.CopyAutoSaveToCard(6);
			SaveManager.Instance.Save(6, true);
		}
	}
}
