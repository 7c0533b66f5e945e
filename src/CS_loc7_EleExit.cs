/*
 * Reverses CS_loc7_EleEnter without CommonCutsceneBegin or CommonCutsceneEnd. Camera zoom,
 * dragging and free view are restored, and the borders move to the serialized BorderRightX and
 * BorderLeftX. The blocks, tap zone, colliders and inside/outside states flip back, the disks
 * stop, astral settings are reset and reapplied, and both elevator animators are put to sleep
 * again.
 */
using System.Collections;
using UnityEngine;

public class CS_loc7_EleExit : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Elevator;
	public ClickArea EnterElevatorClickArea;
	public GameObject EleBlock;
	public GameObject ColliderSmall;
	public GameObject ColliderBig;
	public ElevatorDisks DisksController;
	public Transform BorderRight;
	public Transform BorderLeft;
	public GameObject EleBlockOut;
	public GameObject TapZoneWhole;
	public float BorderRightX;
	public float BorderLeftX;
	public ClickBubble PlugSpaceLamp;

	/// <summary>
	/// Guards Play against re-entry. Everything before the final yield runs inside the
	/// StartCoroutine call, so the flag is cleared again before Play returns.
	/// </summary>
	bool _playing = false;

	[ContextMenu("Play")]
	public override void Play()
	{
		if (_playing)
			return;
		_playing = true;
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene()
	{
		PlugSpaceLamp.Disable();

		FollowingCamera.Instance.Zoom = 1;
		FollowingCamera.Instance.DragDropEnabled = true;
		FollowingCamera.Instance.MaxFreeViewSpeed = 10f;
		FollowingCamera.Instance.PursuitObject = null;
		EleBlock.SetActive(true);
		EleBlockOut.SetActive(false);
		TapZoneWhole.SetActive(true);
		Helpers.MoveToX(BorderRight, BorderRightX);
		Helpers.MoveToX(BorderLeft, BorderLeftX);
		FollowingCamera.Instance.DragDropEnabled = true;

		SceneEventsManager.Instance.SetState("inside", false);
		SceneEventsManager.Instance.SetState("outside", true);

		DisksController.Enabled = false;

		// UseAstral is called only while astral is enabled.
		if (AstralController.Instance.EnableAstral)
			AbilityManager.Instance.UseAstral();

		// ResetSettings runs first, so the values from SetSettings are applied on top of a reset.
		AstralController.Instance.ResetSettings();
		AstralController.Instance.SetSettings(1.5f, 1, 0.2f, true, false, true);

		ColliderSmall.SetActive(false);
		ColliderBig.SetActive(false);
		Animator anim_p = Elevator.GetObject("Elevator").GetComponent<Animator>();
		Animator anim_a = Elevator.GetObject("ElevatorAstral").GetComponent<Animator>();
		anim_p.SetBool("sleep", true);
		anim_a.SetBool("sleep", true);
		EnterElevatorClickArea.gameObject.SetActive(true);

		_playing = false;

		yield return new WaitForEndOfFrame();
	}
}
