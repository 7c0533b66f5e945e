/*
 * Plays the elevator departing toward the haven and then loads NextLocation. It follows the same
 * door-fade, hide-interior and "out" animation path as the other exit cutscene. It does not wait
 * for a nested cutscene and does not swap extra object lists.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_com_ElevatorOutHaven : CutsceneBase
{ 
	[Header("Local elements")]

	public MultiObjectAnimation Elevator;
	public MultiObjectAnimation Eye1;

	public RadioObjects Button;

	public Transform ElevatorHolder;

	public tk2dSprite[] InsideSprites;

	public GameObject [] LampsGlow;

	public string NextLocation;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene()
	{
		AstralController.Instance.EnableAstral = false;

		// Started without yielding, so the common begin overlaps the button press below.
		StartCoroutine(CommonCutsceneBegin());

        Elevator.ActivateAdditional("btnstartapp", false);
        SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");

    	Elevator.PlayAdditional("btnstartdis", null, true);

        Button.SetActiveAll(false);

		// The sequence holds here for the 1.5-second fade that brings the "open" sprite up to full
		// opacity.
		yield return Helpers.DoFade(Elevator.ActivateSprite("open"),1,1.5f, null, false).WaitForCompletion();

		Helpers.SetActiveObjects(LampsGlow, false);

        Eye1.Disable(true, true, true);

		for(int i = 0; i < InsideSprites.Length; i++)
		{
			InsideSprites[i].gameObject.SetActive(false);
		}

		Elevator.ActivateSprite("open", false);

		Pip.Instance.isActive = false;

		Elevator.Play("out");
		yield return StartCoroutine(Elevator.WaitForAnimationCompleted());
		Elevator.Disable(true, true, true);

		yield return new WaitForSeconds(2);

		// The scene load happens inside the fade callback, and the 10-second wait keeps
		// CommonCutsceneEnd after it.
		UIManagerNew.Instance.MakeFade(true, 0.5f, ()=> { Globals.Instance.LoadScene(NextLocation); });

		yield return new WaitForSeconds(10);

		yield return StartCoroutine(CommonCutsceneEnd());
	}

}
