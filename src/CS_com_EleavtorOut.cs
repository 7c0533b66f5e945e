/*
 * Plays the elevator leaving with Pip aboard and then loads another scene. The common begin runs
 * alongside the sequence, and an optional nested cutscene can hold it up. The elevator door is
 * faded in, scene objects are swapped, and the elevator plays its "out" animation. The screen then
 * fades and NextLocation is loaded.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_com_EleavtorOut : CutsceneBase
{ 
	[Header("Local elements")]

	public MultiObjectAnimation Elevator;
	public MultiObjectAnimation Eye1;

	public RadioObjects Button;

	public Transform ElevatorHolder;

	public tk2dSprite[] InsideSprites;

	public GameObject [] LampsGlow;
	public GameObject EleFx;
	public string NextLocation;
	public CutsceneBase WaitCutscene;
	public GameObject [] DeactivateObects;
	public GameObject [] ActivateObects;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene()
	{
		AstralController.Instance.EnableAstral = false;

		// This call is not yielded on, so the button animation and sound below start in the same
		// frame as the common begin.
		StartCoroutine(CommonCutsceneBegin());

        Elevator.ActivateAdditional("btnstartapp", false);
        SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");

    	Elevator.PlayAdditional("btnstartdis", null, true);

        Button.SetActiveAll(false);

		if (WaitCutscene!=null)
		{
			// The mark is added before WaitCutscene.Play. If the nested cutscene finishes at once,
			// its OnComplete still has a mark to remove.
			AddMark("wait");
			WaitCutscene.OnComplete = ()=> { RemoveMark("wait"); };
			WaitCutscene.Play();
			yield return WaitForMark("wait");
		}

		// Setting alpha to zero makes the following fade to 1 over 1.5 seconds start from an
		// invisible door.
		Elevator.GetSprite("open").color = new Color(0,0,0,0);

		Elevator.GetObject("Elevator").GetComponent<Animator>().SetBool("sleep", true);

		yield return Helpers.DoFade(Elevator.ActivateSprite("open"),1,1.5f, null, false).WaitForCompletion();

		Helpers.SetActiveObjects(LampsGlow, false);
		Helpers.SetActiveObjects(DeactivateObects, false);
		Helpers.SetActiveObjects(ActivateObects, true);
		EleFx.SetActive(false);

        Eye1.Disable(true, true, true);

		for(int i = 0; i < InsideSprites.Length; i++)
		{
			InsideSprites[i].gameObject.SetActive(false);
		}

		Elevator.ActivateSprite("open", false);

		Pip.Instance.isActive = false;

        SoundManager.Instance.PlaySound("elevator_go_out");

		// The callback passed here hides the elevator's objects, and Disable runs again after the
		// wait below.
		Elevator.Play("out", null, null, () => { Elevator.DisableObjects(); });
		yield return StartCoroutine(Elevator.WaitForAnimationCompleted());
		Elevator.Disable(true, true, true);

		yield return new WaitForSeconds(2);

		// LoadScene runs in the callback after the 0.5-second fade. CommonCutsceneEnd is reached
		// only 10 seconds later.
		UIManagerNew.Instance.MakeFade(true, 0.5f, ()=> { Globals.Instance.LoadScene(NextLocation); });

		yield return new WaitForSeconds(10);

		yield return StartCoroutine(CommonCutsceneEnd());
	}

}
