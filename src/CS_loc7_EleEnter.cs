/*
 * Moves Pip into the elevator and switches the scene to its inside mode. After the camera reaches
 * (-36.5, -27.5), it swaps the block objects, narrows the camera borders to fixed x values, turns
 * off free camera movement and flips the inside and outside states. It then walks Pip to
 * PlayPosition and waits on the move mark before waking both elevator animators and enabling the
 * disks. CS_loc7_EleExit reverses these same settings.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc7_EleEnter : CutsceneBase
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
	public ClickBubble PlugSpaceLamp;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-36.5f, -27.5f, Ease.InOutQuad, 1.5f));

		// HasEvent returns an int, and a value of zero or more enables the lamp bubble.
		if (WorldEvents.Instance.HasEvent(13) >= 0)
		{
			PlugSpaceLamp.Enable();
		}

		EleBlock.SetActive(false);
		EleBlockOut.SetActive(true);
		Helpers.MoveToX(BorderRight, -27.1f);
		Helpers.MoveToX(BorderLeft, -46);
		TapZoneWhole.SetActive(false);
		FollowingCamera.Instance.DragDropEnabled = false;
		FollowingCamera.Instance.MaxFreeViewSpeed = 0;
		FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
		SceneEventsManager.Instance.SetState("inside", true);
		SceneEventsManager.Instance.SetState("outside", false);

		ColliderSmall.SetActive(true);
		ColliderBig.SetActive(true);

		Pip.Instance.ClearPreCommands();
		AddMark("move");

		// The command callback removes the move mark, so WaitForAllMarks below returns once Pip
		// arrives. The lines in between run in the same frame.
		Pip.Instance.AddCommand(PlayPosition, PlayDirection, () =>
		{
			RemoveMark("move");

		});
		Pip.Instance.ExecuteCommands();

		EnterElevatorClickArea.gameObject.SetActive(false);

		Vector3 pos = Pip.Instance.transform.localPosition;
		Pip.Instance.transform.localPosition = new Vector3(pos.x, pos.y, 0f);

		yield return StartCoroutine(WaitForAllMarks());

		Animator anim_p = Elevator.GetObject("Elevator").GetComponent<Animator>();
		Animator anim_a = Elevator.GetObject("ElevatorAstral").GetComponent<Animator>();
		anim_p.SetBool("sleep", false);
		anim_a.SetBool("sleep", false);
		AstralController.Instance.SetSettings(2, 1.5f, 0.05f, false, false, true);
		DisksController.Enabled = true;

		yield return StartCoroutine(CommonCutsceneEnd());
		// Set after CommonCutsceneEnd, so this is the last zoom written here; EleExit puts it back
		// to 1.
		FollowingCamera.Instance.Zoom = CameraZoom;
		SaveManager.Instance.Save();
	}
}
