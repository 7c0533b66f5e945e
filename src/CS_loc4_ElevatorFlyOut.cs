/*
 * Plays the elevator leaving and loads the next scene. Astral is turned off, the shared cutscene
 * start runs alongside, and the start button plays its press animation. The "open" sprite then
 * fades from alpha 0 to 1 over 1.5 seconds, after which lamps, listed objects, the eye and the
 * interior sprites are hidden and Pip is made inactive. The "out" animation plays, and a callback
 * hides the animator object and plays the departure sound. Two seconds later a screen fade starts
 * whose callback loads NextLocation, and CommonCutsceneEnd runs five seconds after that.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_ElevatorFlyOut : CutsceneBase {
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Fun;
    public MultiObjectAnimation FunCat;
    public MultiObjectAnimation FunCloud;
    public MultiObjectAnimation FunYoba;
    public MultiObjectAnimation Eye1;
    public RadioObjects Button;
    public Transform ElevatorHolder;
    public tk2dSprite[] InsideSprites;
    public GameObject[] LampsGlow;
    public GameObject[] DeactivateObjects;
	public string NextLocation;

	[ContextMenu ("Play")]
	public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
		AstralController.Instance.EnableAstral = false;
		// CommonCutsceneBegin is started but not awaited, so it runs in parallel with the button
		// press below.
		StartCoroutine (CommonCutsceneBegin (-34, -3, Ease.InOutQuad, 1.1f, 7f));

		Elevator.ActivateAdditional ("btnstartapp", false);
		SoundManager.Instance.PlaySound ("lelevator_s03_sound_02_button_down", 1f);
		yield return Elevator.PlayAdditional ("btnstartdis");
		Button.SetActiveAll (false);

		// Alpha is forced to 0 first so DoFade always fades the open sprite in from fully
		// transparent, whatever alpha it had.
		Helpers.SetAlpha (Elevator.GetSprite ("open"), 0f);

		yield return Helpers.DoFade (Elevator.ActivateSprite ("open"), 1f, 1.5f).WaitForCompletion ();

		Helpers.SetActiveObjects (DeactivateObjects, false);
		Helpers.SetActiveObjects (LampsGlow, false);
		
		Eye1.Disable (true, true, true);

		for (int i = 0; i < InsideSprites.Length; i++) {
			InsideSprites [i].gameObject.SetActive (false);
		}

		Elevator.ActivateSprite ("open", false);

		Pip.Instance.isActive = false;


		// The animator is fetched here so the "out" callback can deactivate its GameObject later.
		Animator anim = Elevator.GetObject ("Elevator").GetComponent <Animator> ();

		anim.SetBool ("sleep", true);
		yield return new WaitForSeconds (1f);
		yield return Elevator.Play ("out", null, null, () => {
			anim.gameObject.SetActive (false);
		        SoundManager.Instance.PlaySound("elevator_go_out", 1f);
		});
		Elevator.Disable (true, true, true);
		
		yield return new WaitForSeconds (2f);

		// The scene load happens in the fade's callback. This coroutine keeps running and waits 5
		// seconds before calling CommonCutsceneEnd.
		UIManagerNew.Instance.MakeFade (true, 0.5f, () => {
			Globals.Instance.LoadScene (NextLocation);
		});

		yield return new WaitForSeconds (5f);
		yield return StartCoroutine (CommonCutsceneEnd ());
	}
}
